/*
 * Each test signs in as one login9 user, posts back by picking drop-down values, and compares the
 * document numbers each grid shows with fixed strings. A signed-in client keeps its page between
 * picks, so every pick runs against the list, organisation and status chosen before it, and the
 * order of picks is part of each expectation. MoveUser changes a user's login9 row between picks,
 * so the next postback reads the new department.
 */
using Npgsql;

namespace Register.Tests;

// Each test signs in through the stand-in and posts back from Default.aspx on the data of
// data.sql, which ../test.sh loads. In the organisation list, Бета (nn 1) comes first, so the
// tests pick Альфа (nn 2) to fire its handler.
public class PageTests
{
    [Fact]
    public async Task PageOpensWithItsThreeLists()
    {
        var site = await SiteClient.SignIn("admin");

        // Each of the three lists must render as a select element under its control name, and one
        // option of each must appear on the page.
        foreach (var list in new[] { "DropDownList1", "DropDownList2", "DropDownList3" })
            Assert.Contains($"<select name=\"{list}\"", site.Page);
        Assert.Contains("Внутренние", site.Page);
        Assert.Contains("Альфа", site.Page);
        Assert.Contains("Исполненные", site.Page);
    }

    [Fact]
    public async Task OrganisationPickedShowsOnlyItsDocuments()
    {
        var site = await SiteClient.SignIn("admin");

        await site.Pick("DropDownList2", "Альфа");
        // Numbers come out descending because the incoming query orders by nom DESC. Бета then
        // shows only its single row, so the grid follows the organisation chosen in DropDownList2.
        Assert.Equal("4,3,2,1", site.Numbers("GridView1"));
        await site.Pick("DropDownList2", "Бета");
        Assert.Equal("5", site.Numbers("GridView1"));
    }

    [Fact]
    public async Task ListPickedShowsItsGridAndTable()
    {
        var site = await SiteClient.SignIn("admin");
        await site.Pick("DropDownList2", "Альфа");
        (string, string, string) Grids() => (site.Numbers("GridView1"), site.Numbers("GridView2"), site.Numbers("GridView3"));

        await site.Pick("DropDownList1", "Исходящие");
        Assert.Equal(("", "12,11", ""), Grids());
        await site.Pick("DropDownList1", "Внутренние");
        Assert.Equal(("", "", "23,22,21"), Grids());
        await site.Pick("DropDownList1", "Входящие");
        Assert.Equal(("4,3,2,1", "", ""), Grids());
    }

    [Fact]
    public async Task StatusFiltersEachTableByItsOwnColumns()
    {
        string[] statuses = ["Не исполненные", "На контроле", "Исполненные", "Все"];
        (string List, string Grid, string[] Rows)[] lists =
        [
            ("Входящие", "GridView1", ["3,1", "4,1", "4,2", "4,3,2,1"]),
            ("Исходящие", "GridView2", ["11", "12,11", "12", "12,11"]),
            ("Внутренние", "GridView3", ["23,21", "23", "22", "23,22,21"]),
        ];
        var site = await SiteClient.SignIn("admin");
        await site.Pick("DropDownList2", "Альфа");

        foreach (var (list, grid, rows) in lists)
        {
            // Incoming is what the page already shows after the organisation pick, so only the
            // other two lists are picked here.
            if (list != "Входящие")
                await site.Pick("DropDownList1", list);
            for (var i = 0; i < statuses.Length; i++)
            {
                await site.Pick("DropDownList3", statuses[i]);
                // The list and status sit in the compared tuple, so a failing assert names the
                // pair that failed. The Rows arrays follow the order of statuses.
                Assert.Equal((list, statuses[i], rows[i]), (list, statuses[i], site.Numbers(grid)));
            }
        }
        // Dates are shown through the computed columns, an empty date text as 01.01.1900.
        await site.Pick("DropDownList1", "Входящие");
        // The last row is document 1, which sorts last under the descending order.
        Assert.Equal(["1", "01.02.2024", "01.01.1900", "17"], site.Cells("GridView1").Last());
    }

    [Fact]
    public async Task EachUserSeesTheDocumentsTheirAccessAllows()
    {
        // Incoming, outgoing, internal, then internal not yet done: each through another handler.
        (string User, string Rows)[] users =
        [
            ("admin", "4,3,2,1 | 12,11 | 23,22,21 | 23,21"), // viv false: every document
            ("ivanov", "2,1 | 12,11 | 23,22 | 23"),          // his own and his department's
            ("petrov", "3 |  |  | "),                        // his department has no row
            ("guest", "4 |  |  | "),                         // no login9 row
        ];
        foreach (var (user, rows) in users)
        {
            // A fresh sign-in per user keeps one user's session values from carrying into the next
            // user's checks.
            var site = await SiteClient.SignIn(user);
            await site.Pick("DropDownList2", "Альфа");
            var seen = new List<string> { site.Numbers("GridView1") };
            await site.Pick("DropDownList1", "Исходящие");
            seen.Add(site.Numbers("GridView2"));
            await site.Pick("DropDownList1", "Внутренние");
            seen.Add(site.Numbers("GridView3"));
            await site.Pick("DropDownList3", "Не исполненные");
            seen.Add(site.Numbers("GridView3"));
            Assert.Equal((user, rows), (user, string.Join(" | ", seen)));
        }

        // ivanov, moved while signed in to department d9 (no row), loses his former department's
        // rows at once, through each handler in turn: list, organisation, status.
        (string Department, string List, string Value, string Grid)[] picks =
        [
            ("d1", "DropDownList1", "Исходящие", "GridView2"),
            ("d9", "DropDownList2", "Альфа", "GridView2"),
            ("d1", "DropDownList1", "Внутренние", "GridView3"),
            ("d9", "DropDownList3", "Не исполненные", "GridView3"),
            ("d1", "DropDownList3", "Все", "GridView3"),
            ("d9", "DropDownList1", "Исходящие", "GridView2"),
        ];
        var moved = await SiteClient.SignIn("ivanov");
        var shown = new List<string>();
        try
        {
            foreach (var (department, list, value, grid) in picks)
            {
                // The department changes before each pick, so every handler must read login9 on
                // its own postback instead of relying on what an earlier request found.
                await MoveUser("ivanov", department);
                // The first pick runs while Бета is still the selected organisation, which is why
                // the first expected value is empty. The Альфа pick that follows then shows 11.
                await moved.Pick(list, value);
                shown.Add(moved.Numbers(grid));
            }
        }
        finally
        {
            // Restoring d1 in finally leaves ivanov's row as the other tests expect, even when an
            // assert or a pick throws.
            await MoveUser("ivanov", "d1");
        }
        Assert.Equal(" | 11 | 23,22 |  | 23,22 | 11", string.Join(" | ", shown));
    }

    /// <summary>
    /// Updates login9.parent by the user's text column, the same key the handler uses to find the
    /// session user. A new connection is opened for each call and disposed at the end of the
    /// method.
    /// </summary>
    static async Task MoveUser(string user, string department)
    {
        await using var db = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=register;Username=register;Password=register");
        await db.OpenAsync();
        await using var command = new NpgsqlCommand("UPDATE login9 SET parent = @department WHERE text = @user", db);
        command.Parameters.AddWithValue("department", department);
        command.Parameters.AddWithValue("user", user);
        await command.ExecuteNonQueryAsync();
    }
}
