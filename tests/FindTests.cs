/*
 * Exercises the lookup, the list and the return from a popup by driving the screen through Screen.
 * Each test builds a Screen, sometimes with extra SQL to run first, and opens a page from a query
 * string. It posts fields back from the returned page with Screen.Form and reads the record field,
 * the list and the rendered hidden state. The last test skips the page and calls Search of
 * UID02147AM on its own StreamContext to check rows, keys, the Top value and the access right.
 */
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

public class FindTests
{
    /// <summary>
    /// Adds a third approval row. With it, the first test expects the full list as A1,[B2],C3, so
    /// A1 and B2 are in the data before any extra SQL runs.
    /// </summary>
    private const string Gamma = "INSERT INTO ZNAPVCDM (APPV_CODE, APPV_NAME01) VALUES ('C3', 'Gamma');";
    /// <summary>
    /// Stores ZZLOOKUP_ANY_COLUMN as NO. The tests then expect a select of single columns in place
    /// of the hidden Txt_Quick_Field carrying ZZLOOKUP_ANY_COLUMN.
    /// </summary>
    private const string OneColumn = "INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO');";
    private const string Code = "Txt_ZNAPVCDM_APPV_CODE";

    [Fact]
    public void LookupSeeksTheTextInCodeAndNameAndTheListKeepsToIt()
    {
        Screen screen = new Screen(Gamma);
        string page = screen.Open("ZZLiveBlock=DEMO");
        // Window.Render writes the option as one hidden input holding its first key whenever the
        // option's STATUS_CODE is HIDDEN.
        Assert.Contains("<input type=\"hidden\" name=\"Txt_Quick_Field\" value=\"ZZLOOKUP_ANY_COLUMN\" />", page);
        // Bet is expected to find B2 through its name Beta and to cut the list down to that row.
        page = screen.Open(Screen.Form(page, "ZZEventArgs=RETRIEVE,LOOKUP", "ZZEventStatus=VIEW", "Txt_Quick_Text=Bet"));
        Assert.Equal("B2", Screen.Field(page, Code));
        Assert.Equal("[B2]", Screen.List(page));
        // A repost with no event still keeps the list to [B2]. Posting an empty lookup text then
        // brings back all three rows.
        Assert.Equal("[B2]", Screen.List(screen.Open(Screen.Form(page))));
        Assert.Equal("A1,[B2],C3", Screen.List(screen.Open(Screen.Form(page, "Txt_Quick_Text="))));
    }

    [Fact]
    public void LookupOnOneColumnSeeksOnlyThatColumn()
    {
        Screen screen = new Screen(Gamma + OneColumn);
        string page = screen.Open("ZZLiveBlock=DEMO");
        Assert.Contains("<select name=\"Txt_Quick_Field\"><option value=\"ZNAPVCDM.APPV_CODE\">Approval Code</option><option value=\"ZNAPVCDM.APPV_NAME01\">Approval Name</option></select>", page);
        // Gam occurs only in the name Gamma. Seeking the name column finds C3, while seeking the
        // code column is expected to give an empty list with A1 in the field.
        string byName = screen.Open(Screen.Form(page, "ZZEventArgs=RETRIEVE,LOOKUP", "ZZEventStatus=VIEW", "Txt_Quick_Text=Gam", "Txt_Quick_Field=ZNAPVCDM.APPV_NAME01"));
        Assert.Equal("C3", Screen.Field(byName, Code));
        Assert.Equal("[C3]", Screen.List(byName));
        string byCode = screen.Open(Screen.Form(page, "ZZEventArgs=RETRIEVE,LOOKUP", "ZZEventStatus=VIEW", "Txt_Quick_Text=Gam", "Txt_Quick_Field=ZNAPVCDM.APPV_CODE"));
        Assert.Equal("A1", Screen.Field(byCode, Code));
        Assert.Equal("", Screen.List(byCode));
    }

    [Fact]
    public void LookupOfATextThatMatchesNothingKeepsTheRecord()
    {
        Screen screen = new Screen();
        // lnk_ZNAPVCDM_APPV_CODE opens B2 directly. A lookup for zzz matches nothing, and B2 is
        // expected to stay with no exception listed.
        string page = screen.Open(Screen.Form(screen.Open("ZZLiveBlock=DEMO&lnk_ZNAPVCDM_APPV_CODE=B2"), "ZZEventArgs=RETRIEVE,LOOKUP", "Txt_Quick_Text=zzz"));
        Assert.Equal("B2", Screen.Field(page, Code));
        Assert.Equal("", Screen.Exceptions(page));
    }

    [Fact]
    public void PickFromTheListShowsThatRecord()
    {
        Screen screen = new Screen(Gamma);
        // ZZEventOpts holds the Base64 of APPV_CODE=C3. WebCellsPanel.Process builds each key in
        // this same form, and the list links post them with RETRIEVE,PICKUP.
        string page = screen.Open(Screen.Posted + "ZZEventArgs=RETRIEVE,PICKUP&ZZEventStatus=VIEW&ZZEventOpts=" + ZZGeneral.Base64Encoder("APPV_CODE=C3"));
        Assert.Equal("Gamma", Screen.Field(page, "Txt_ZNAPVCDM_APPV_NAME01"));
        Assert.Equal("A1,B2,[C3]", Screen.List(page));
    }

    [Fact]
    public void BackFromAPopupRestoresTheLookupTheOptionTheStageAndTheRecord()
    {
        Screen screen = new Screen(Gamma + OneColumn);
        // dbTab.Create strips the ZZPanels$ prefix from these names. The values under panel
        // UID02147A are then expected to restore the lookup text, the selected column, the stage
        // hidden field and the record B2.
        string page = screen.Open(Screen.Posted + "ZZEventArgs=RETRIEVE,ACTIVETAB&ZZEventStatus=VIEW&ZZPanels$UID02147A$lookup=Al"
            + "&ZZPanels$UID02147A$column=ZNAPVCDM.APPV_CODE&ZZPanels$UID02147A$stage=S2&ZZPanels$UID02147A$XAPPV_CODE=B2");
        Assert.Equal("B2", Screen.Field(page, Code));
        Assert.Contains("<input type=\"text\" name=\"Txt_Quick_Text\" value=\"Al\" />", page);
        Assert.Contains("<option value=\"ZNAPVCDM.APPV_CODE\" selected>", page);
        Assert.Contains("<input type=\"hidden\" name=\"ZZVIEW_STAGEU_CODE\" value=\"S2\" />", page);
        // With the code column chosen, Al is expected to match no row, so the list is empty.
        Assert.Equal("", Screen.List(page));
    }

    [Fact]
    public void BackFromAPopupAfterALookupWithNoOptionStillListsTheRows()
    {
        Screen screen = new Screen();
        // This lookup is posted with no Txt_Quick_Field at all. The return through ACTIVETAB must
        // still show B2 and a list.
        string page = screen.Open(Screen.Posted + "ZZEventArgs=RETRIEVE,LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Text=B");
        Assert.Equal("B2", Screen.Field(page, Code));
        page = screen.Open(Screen.Form(page, "ZZEventArgs=RETRIEVE,ACTIVETAB", "ZZEventStatus=VIEW"));
        Assert.Equal("B2", Screen.Field(page, Code));
        Assert.Equal("A1,[B2]", Screen.List(page));
    }

    [Fact]
    public void SearchReturnsTheMatchingRowsWithTheirKeysOnlyWithTheAccessRight()
    {
        Screen screen = new Screen(Gamma);
        // Logs on as ADMIN and is initialized on a StreamContext opened on ZZGeneral.DbName, which
        // reads the DbName app setting.
        UID02147AM logic = new UID02147AM();
        logic.Trans = new StreamContext(ZZGeneral.DbName());
        logic.ZZLOGON_ID = "ADMIN";
        logic.Initialize();
        XEventArgs args = new XEventArgs();
        args.Top = 5;
        // Filters come as T and V pairs of column and text. An a in the name and a 3 in the code
        // leave only C3 Gamma.
        args.Data["T1"] = "ZNAPVCDM.APPV_NAME01";
        args.Data["V1"] = "a";
        args.Data["T2"] = "ZNAPVCDM.APPV_CODE";
        args.Data["V2"] = "3";
        Wxf rows = logic.Search(args, new UID02147AE()).Wxf;
        Assert.Equal("C3 Gamma", rows.Rows[0]["APPV_CODE"] + " " + rows.Rows[0]["APPV_NAME01"]);
        Assert.Equal(new[] { ZZGeneral.Base64Encoder("APPV_CODE=C3") }, rows.Keys);
        // Adds D1 to D10 with a recursive query, making 13 rows. With the filters cleared and Top
        // 11, the search is expected to give 12.
        screen.Execute("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 10) INSERT INTO ZNAPVCDM (APPV_CODE, APPV_NAME01) SELECT 'D' || i, 'Delta' FROM n;");
        args.Top = 11;
        args.Data["T1"] = args.Data["V1"] = args.Data["T2"] = args.Data["V2"] = "";
        Assert.Equal(12, logic.Search(args, new UID02147AE()).Wxf.Rows.Count);
        // A logon without the right is expected to get a NotAccessRight exception and no rows.
        logic.ZZLOGON_ID = "NOBODY";
        UID02147AE refused = logic.Search(args, new UID02147AE());
        Assert.Equal("NotAccessRight", refused.Exceptions[0].Logistic);
        Assert.Empty(refused.Wxf.Rows);
        logic.Trans.Close();
    }
}
