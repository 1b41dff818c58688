using System.Net;
using System.Text.RegularExpressions;

namespace Register.Tests;

// One browser session on the running site: a cookie jar, and each form posted back with the
// hidden fields and selected list values of the page last read.
sealed class SiteClient
{
    readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri($"http://127.0.0.1:{Environment.GetEnvironmentVariable("SITE_PORT") ?? "8080"}/")
    };

    public string Page { get; private set; } = "";

    // Signs in through the stand-in sign-in page, which then opens Default.aspx.
    public static async Task<SiteClient> SignIn(string user)
    {
        var site = new SiteClient();
        site.Page = await Read(await site.http.GetAsync("stubs/Login.aspx"));
        await site.Post("stubs/Login.aspx", new() { ["UserName"] = user, ["Enter"] = "Войти" });
        return site;
    }

    // Picks a value of a drop-down list of Default.aspx, as its AutoPostBack does.
    public Task Pick(string list, string value) =>
        Post("Default.aspx", new() { ["__EVENTTARGET"] = list, ["__EVENTARGUMENT"] = "", [list] = value });

    // The cells of the grid's data rows; none when the grid is hidden or empty.
    public List<string[]> Cells(string grid)
    {
        var table = Regex.Match(Page, $"<table[^>]*id=\"{grid}\".*?</table>", RegexOptions.Singleline);
        return Regex.Matches(table.Value, "<tr>(.*?)</tr>", RegexOptions.Singleline)
            .Select(row => Regex.Matches(row.Groups[1].Value, "<td>(.*?)</td>").Select(c => WebUtility.HtmlDecode(c.Groups[1].Value)).ToArray())
            .Where(cells => cells.Length > 0).ToList();
    }

    // The document numbers (first column) of the grid, in the order shown.
    public string Numbers(string grid) => string.Join(",", Cells(grid).Select(cells => cells[0]));

    async Task Post(string path, Dictionary<string, string> fields)
    {
        var form = Regex.Matches(Page, "<input type=\"hidden\" name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        foreach (Match list in Regex.Matches(Page, "<select name=\"([^\"]+)\".*?</select>", RegexOptions.Singleline))
        {
            // A browser sends the first option when none is marked selected.
            var selected = Regex.Match(list.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            if (!selected.Success)
                selected = Regex.Match(list.Value, "<option value=\"([^\"]*)\"");
            form[list.Groups[1].Value] = WebUtility.HtmlDecode(selected.Groups[1].Value);
        }
        foreach (var (name, value) in fields)
            form[name] = value;
        Page = await Read(await http.PostAsync(path, new FormUrlEncodedContent(form)));
    }

    static async Task<string> Read(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsStringAsync();
    }
}
