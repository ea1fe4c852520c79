/*
 * Creates a throwaway SQLite database per instance and runs UID02147AUI against a hand-built
 * HttpContext, returning the rendered HTML. Static regex helpers pull fields, captions,
 * exceptions, list rows and toolbar buttons out of that HTML. The constructor sets DataDirectory,
 * the application paths and, in Open, HttpContext.Current, all of which are process-wide, so test
 * parallelization is turned off to keep tests from overwriting each other's settings.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh database made from the two SQL files, holding A1 "Alpha" and B2 "Beta", and the screen driven
/// through UID02147AUI as the web host drives it.
/// </summary>
public class Screen
{
    /// <summary>
    /// Uses block DEMO and no ZZEventStatus, unlike the posted string in RuleTests.
    /// </summary>
    public const string Posted = "ZZLiveBlock=DEMO&IsPostBack=1&";
    private readonly string _Connection;

    public Screen(string sql = "")
    {
        // A new GUID-named folder gives each Screen its own empty database file.
        string folder = Path.Combine(Path.GetTempPath(), "UID02147A-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        AppDomain.CurrentDomain.SetData("DataDirectory", folder);
        string root = AppDomain.CurrentDomain.BaseDirectory;
        // Walks up from the base directory to the folder holding db/UID02147A.sql; TrimEnd lets
        // GetDirectoryName drop a whole level. If no ancestor has the file, the walk ends in an
        // exception at the root.
        while (!File.Exists(Path.Combine(root, "db/UID02147A.sql")))
            root = Path.GetDirectoryName(root.TrimEnd('/'));
        // Mono's web configuration, which ZZGeneral.DbName reads once HttpContext is in use, needs the application's paths.
        AppDomain.CurrentDomain.SetData(".appPath", Path.Combine(root, "web") + "/");
        AppDomain.CurrentDomain.SetData(".appVPath", "/");
        // This must follow the path settings above, because DbName depends on them.
        _Connection = "Data Source=" + Path.Combine(folder, ZZGeneral.DbName() + ".db");
        // The stub schema comes first and the caller's SQL last, so the caller's inserts can use
        // every table and see A1 and B2.
        Execute(File.ReadAllText(Path.Combine(root, "stubs/ixlelin.sql")) + File.ReadAllText(Path.Combine(root, "db/UID02147A.sql"))
            + "INSERT INTO ZNAPVCDM (APPV_CODE, APPV_NAME01) VALUES ('A1', 'Alpha'), ('B2', 'Beta');" + sql);
    }

    /// <summary>
    /// Opens a new connection on each call; callers pass several semicolon-separated statements in
    /// one string.
    /// </summary>
    public void Execute(string sql)
    {
        using (SqliteConnection connection = new SqliteConnection(_Connection))
        {
            connection.Open();
            using (SqliteCommand command = new SqliteCommand(sql, connection))
                command.ExecuteNonQuery();
        }
    }

    /// <summary>The first column of each row, joined by ','.</summary>
    public string Query(string sql)
    {
        using (SqliteConnection connection = new SqliteConnection(_Connection))
        {
            connection.Open();
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                string rows = "";
                // Convert.ToString turns a NULL into ""; no rows yields "".
                while (reader.Read())
                    rows += (rows == "" ? "" : ",") + Convert.ToString(reader.GetValue(0));
                return rows;
            }
        }
    }

    /// <summary>The page UID02147A.aspx answers to the request.</summary>
    public string Open(string query)
    {
        StringWriter writer = new StringWriter();
        // The response writes into writer, so the page's output can be returned as a string.
        HttpContext context = new HttpContext(new HttpRequest("", "http://127.0.0.1/UID02147A.aspx", query), new HttpResponse(writer));
        HttpContext.Current = context;
        new UID02147AUI().ProcessRequest(context);
        return writer.ToString();
    }

    /// <summary>The page's form as the browser posts it back, with the given "name=value" pairs in place of its own.</summary>
    public static string Form(string page, params string[] pairs)
    {
        // The caller's pairs come first, followed by each hidden or text input the pairs do not
        // already name. With pairs "A=1" and inputs A and B, only B is appended, HTML-decoded and
        // then URL-encoded.
        string query = string.Join("&", pairs);
        foreach (Match input in Regex.Matches(page, "<input type=\"(?:hidden|text)\" name=\"([^\"]*)\"(?: id=\"[^\"]*\")? value=\"([^\"]*)\""))
        {
            string name = HttpUtility.HtmlDecode(input.Groups[1].Value);
            if (!query.StartsWith(name + "=") && !query.Contains("&" + name + "="))
                query += "&" + HttpUtility.UrlEncode(name) + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(input.Groups[2].Value));
        }
        return query;
    }

    public static string Field(string page, string name)
    {
        // The attributes must appear in the order name, id, value; a missing field gives "".
        return Regex.Match(page, "name=\"" + Regex.Escape(name) + "\" id=\"[^\"]*\" value=\"([^\"]*)\"").Groups[1].Value;
    }

    public static bool Editable(string page, string name)
    {
        // False only when readonly follows the name inside the same tag.
        return !Regex.IsMatch(page, "name=\"" + Regex.Escape(name) + "\"[^>]*readonly");
    }

    public static string Caption(string page, string name)
    {
        return Regex.Match(page, "<span id=\"" + Regex.Escape(name) + "\">([^<]*)</span>").Groups[1].Value;
    }

    public static string Exceptions(string page)
    {
        // Each item ends in ';', so "<li>X</li><li>Y</li>" gives "X;Y;". Because the pattern has
        // no Singleline option, the list must sit on one line.
        return Regex.Match(page, "<ul id=\"ZZExceptions\">(.*?)</ul>").Groups[1].Value.Replace("<li>", "").Replace("</li>", ";");
    }

    /// <summary>The codes in the list, the current one in brackets.</summary>
    public static string List(string page)
    {
        string rows = "";
        // A row whose tr has class current is bracketed, giving for example "A1,[B2]".
        foreach (Match row in Regex.Matches(page, "<tr( class=\"current\")?><td><a[^>]*>([^<]*)</a>"))
            rows += (rows == "" ? "" : ",") + (row.Groups[1].Success ? "[" + row.Groups[2].Value + "]" : row.Groups[2].Value);
        return rows;
    }

    public static string Toolbar(string page)
    {
        string buttons = "";
        // The lazy match stops at the first </div> after ZZToolbar, so only buttons before it are
        // read.
        foreach (Match button in Regex.Matches(Regex.Match(page, "<div id=\"ZZToolbar\">(.*?)</div>").Groups[1].Value, ">([^<]+)</button>"))
            buttons += (buttons == "" ? "" : ",") + button.Groups[1].Value;
        return buttons;
    }
}
