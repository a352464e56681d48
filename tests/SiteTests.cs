/*
 * Drives the running site over HTTP with one shared HttpClient and checks the HTML it returns, and
 * also calls the page class's data methods in-process. Post rebuilds the browser's form by
 * scraping each named input with a value from the last page, so every step must be given the page
 * that the step before returned. Pick and Clear chain these postbacks to set or drop a column's
 * filter. A callback is made by posting __CALLBACKID and __CALLBACKPARAM. Records and Value then
 * read results back out of the markup with regular expressions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using SuggestiveFilterColumnDemo;
using Xunit;

// Talks to the site started by test.sh as a browser does: the form posted back with its hidden
// fields, and the client callback that a combo's load on demand makes.
public class SiteTests
{
    /// <summary>
    /// The PORT environment variable picks the port, and 8080 is used when it is unset.
    /// </summary>
    static readonly string Url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080") + "/Default.aspx";
    const string Combo = "RadGrid1$FilterItem$RadComboBox1";
    readonly HttpClient http = new HttpClient();

    string Get() => http.GetStringAsync(Url).Result;

    // Posts the page's form back with the given fields set, as name, value pairs.
    string Post(string page, params string[] fields)
    {
        // Only inputs whose name attribute comes before their value attribute are caught;
        // ToDictionary throws on a repeated name, and an odd count of fields throws in the loop
        // below when it reads fields[i + 1].
        Dictionary<string, string> form = Regex.Matches(page, "<input[^>]*name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\"").Cast<Match>()
            .ToDictionary(m => m.Groups[1].Value, m => HttpUtility.HtmlDecode(m.Groups[2].Value));
        for (int i = 0; i < fields.Length; i += 2)
            form[fields[i]] = fields[i + 1];
        return http.PostAsync(Url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
    }

    /// <summary>
    /// Types value into that field's combo and names the same combo as __EVENTTARGET, as the
    /// combo's onchange postback would.
    /// </summary>
    string Pick(string page, string field, string value) => Post(page, Combo + field, value, "__EVENTTARGET", Combo + field);

    /// <summary>
    /// Takes the postback target from the column's Clear link, whose quote is HTML-encoded as
    /// &amp;#39;; when the page has no such link, the target posted is an empty string.
    /// </summary>
    string Clear(string page, string field) =>
        Post(page, "__EVENTTARGET", Regex.Match(page, "Clear the " + field + " filter\" href=\"javascript:__doPostBack\\(&#39;([^&]*)").Groups[1].Value);

    // The data rows' first three cells, as CustomerName,Country,AccountNumber.
    static List<string> Records(string page) => Regex.Matches(page, "<tr>\\s*<td>([^<]*)</td><td>([^<]*)</td><td>([^<]*)</td><td>[^<]*</td>").Cast<Match>()
        .Select(m => m.Groups[1].Value + "," + m.Groups[2].Value + "," + m.Groups[3].Value).ToList();

    /// <summary>
    /// Gives an empty string when the combo's input is not found, so an empty value and a missing
    /// input look alike.
    /// </summary>
    static string Value(string page, string field) => Regex.Match(page, "name=\"" + Regex.Escape(Combo + field) + "\" value=\"([^\"]*)\"").Groups[1].Value;

    [Fact]
    public void PageListsRecordsUnderFilterRow()
    {
        string page = Get();
        Assert.Equal(new _Default().GetCustomers().Select(s => s.CustomerName + "," + s.Country + "," + s.AccountNumber), Records(page));
        Assert.Contains("<th>CustomerName</th><th>Country</th><th>AccountNumber</th><th>OrderDate</th>", page);
        foreach (string field in new[] { "CustomerName", "Country", "AccountNumber", "OrderDate" })
            Assert.Contains("name=\"" + Combo + field + "\" value=\"\"", page);
        Assert.DoesNotContain(">Clear</a>", page);
    }

    [Fact]
    public void ComboLoadsDistinctValuesOnDemand()
    {
        string page = Get();
        // With an empty callback parameter, all three customer names come back one per line after
        // the last |.
        Assert.EndsWith("|Some Guy\nSome Lady\nRicky Ricardo", Post(page, "__CALLBACKID", Combo + "CustomerName", "__CALLBACKPARAM", ""));
        // Filtering shows fewer rows but the suggestions stay all the values bound.
        page = Pick(page, "Country", "UK");
        Assert.EndsWith("|USA\nUK", Post(page, "__CALLBACKID", Combo + "Country", "__CALLBACKPARAM", "U"));
    }

    [Fact]
    public void PickingValuesFiltersAndNarrows()
    {
        string page = Pick(Get(), "Country", "UK");
        Assert.Equal(4, Records(page).Count);
        Assert.All(Records(page), r => Assert.Contains(",UK,", r));
        Assert.Equal("UK", Value(page, "Country"));
        Assert.Contains("Clear the Country filter", page);
        Assert.DoesNotContain("Clear the CustomerName filter", page);

        page = Pick(page, "CustomerName", "Some Guy");
        Assert.Equal(new[] { "Some Guy,UK,K12343566" }, Records(page));
    }

    [Fact]
    public void ClearRemovesOnlyItsColumnsFilter()
    {
        // Country is cleared after both filters are set, which leaves only the CustomerName filter
        // and six rows.
        string page = Clear(Pick(Pick(Get(), "Country", "UK"), "CustomerName", "Some Guy"), "Country");
        Assert.Equal(6, Records(page).Count);
        Assert.All(Records(page), r => Assert.StartsWith("Some Guy,", r));
        Assert.Equal("", Value(page, "Country"));
        Assert.DoesNotContain("Clear the Country filter", page);
        Assert.Equal("Some Guy", Value(page, "CustomerName"));
        Assert.Contains("Clear the CustomerName filter", page);

        page = Clear(page, "CustomerName");
        Assert.Equal(18, Records(page).Count);
    }

    [Fact]
    public void GetCustomersDTHoldsTheSameRecords()
    {
        _Default page = new _Default();
        DataTable table = page.GetCustomersDT();
        Assert.Equal(new[] { "CustomerName", "Country", "AccountNumber", "OrderDate" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(page.GetCustomers().Select(s => s.CustomerName + s.Country + s.AccountNumber),
            table.Rows.Cast<DataRow>().Select(r => (string)r[0] + r[1] + r[2]));
        Assert.Equal(18, table.Rows.Count);
    }
}
