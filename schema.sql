-- Tables of the document register; only the columns that the page's code names.
-- Dates are text DD.MM.YYYY, '' when not set.
CREATE TABLE IF NOT EXISTS login9 (key text, text text, parent text, viv boolean);
CREATE TABLE IF NOT EXISTS rekv (nn numeric, naim text);
CREATE TABLE IF NOT EXISTS vx (nom numeric, org numeric, datt0 text DEFAULT '', dkk0 text DEFAULT '', dsnk0 text DEFAULT '',
    nmestonah text, ktr boolean, pop1 text, pop2 text, pop3 text, pop4 text, pop5 text);
CREATE TABLE IF NOT EXISTS ish (nomis numeric, org numeric, datt0 text DEFAULT '', dsk0 text DEFAULT '', datisp0 text DEFAULT '',
    nmestonah text, kon boolean, pop1 text, pop2 text, pop3 text, pop4 text, pop5 text);
CREATE TABLE IF NOT EXISTS vnu (nomis numeric, org numeric, datt0 text DEFAULT '', dsk0 text DEFAULT '', datisp0 text DEFAULT '',
    nmestonah text, kon boolean, pop1 text, pop2 text, pop3 text, pop4 text, pop5 text);
