-- The tests' data, loaded after the schema; it replaces what the tables held.
TRUNCATE login9, rekv, vx, ish, vnu;
INSERT INTO rekv VALUES (1, 'Бета'), (2, 'Альфа');
-- admin sees everything; ivanov is restricted to himself and his department d1;
-- petrov's department d9 has no row; guest has no login9 row at all.
INSERT INTO login9 VALUES ('a1', 'admin', 'd1', false), ('d1', 'Канцелярия', '0_', false),
    ('u2', 'ivanov', 'd1', true), ('u3', 'petrov', 'd9', true);
INSERT INTO vx (nom, org, datt0, dkk0, dsnk0, nmestonah, ktr, pop1, pop2, pop3, pop5) VALUES
    (1, 2, '01.02.2024', '', '', '17', true, 'ivanov', NULL, NULL, NULL),
    (2, 2, '', '20.02.2024', '15.02.2024', 'б/н', false, NULL, NULL, 'Канцелярия', NULL),
    (3, 2, '', '', '', '', false, NULL, 'petrov', NULL, NULL),
    (4, 2, '', '', '16.02.2024', '', true, NULL, NULL, NULL, 'guest'),
    (5, 1, '', '', '', '', true, 'ivanov', NULL, NULL, NULL);
INSERT INTO ish (nomis, org, datisp0, kon, pop2, pop4) VALUES
    (11, 2, '', true, NULL, 'ivanov'),
    (12, 2, '01.03.2024', true, 'Канцелярия', NULL),
    (13, 1, '', true, NULL, NULL);
INSERT INTO vnu (nomis, org, datisp0, kon, pop1, pop3, pop5) VALUES
    (21, 2, '', false, 'sidorov', NULL, NULL),
    (22, 2, '05.03.2024', false, NULL, NULL, 'ivanov'),
    (23, 2, '', true, NULL, 'Канцелярия', NULL),
    (24, 1, '05.03.2024', true, NULL, NULL, NULL);
