/*
 * Drives the screen through Screen with rights, security codes and settings seeded as SQL, then
 * checks the exception list, fields, captions and table rows the pages leave behind. Each test
 * builds its own Screen, so each starts from a fresh database holding A1 and B2 plus its own
 * inserts. EachScreenRightGuardsItsJob reuses one Screen and grants ACCESS partway through, so the
 * order of its steps matters.
 */
using Xunit;

public class RuleTests
{
    /// <summary>
    /// The ZZLIVE row U1 is the block that Posted and the plain opens name; USER1's ZZUSER values
    /// S1 and 30 are what a new row is stamped with later.
    /// </summary>
    private const string User = "INSERT INTO ZZLIVE VALUES ('U1', 'USER1', 'EN'); INSERT INTO ZZUSER (LOGON_ID, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('USER1', 'S1', 30);";
    /// <summary>
    /// Ends in '&amp;' so each test can append ZZEventArgs and field values directly.
    /// </summary>
    private const string Posted = "ZZLiveBlock=U1&IsPostBack=1&ZZEventStatus=VIEW&";
    private const string Code = "Txt_ZNAPVCDM_APPV_CODE";

    /// <summary>
    /// Adds one ZZRIGHT row per right for USER1 on UID02147A, and no rows when called with no
    /// arguments; Rights("ACCESS", "ADDNEW") yields two inserts.
    /// </summary>
    private static string Rights(params string[] rights)
    {
        string sql = "";
        foreach (string right in rights)
            sql += "INSERT INTO ZZRIGHT VALUES ('UID02147A', 'USER1', '" + right + "');";
        return sql;
    }

    [Fact]
    public void EachScreenRightGuardsItsJob()
    {
        Screen screen = new Screen(User);
        // With no ZZRIGHT row, both a plain open and a postback retrieve are refused.
        Assert.Equal("UID02147A NotAccessRight ;", Screen.Exceptions(screen.Open("ZZLiveBlock=U1")));
        Assert.Equal("UID02147A NotAccessRight ;", Screen.Exceptions(screen.Open(Posted + "ZZEventArgs=RETRIEVE,FIRST")));
        // With only ACCESS granted, the page renders, but each later add, update and delete
        // reports the right it lacks.
        screen.Execute(Rights("ACCESS"));
        string page = screen.Open("ZZLiveBlock=U1");
        Assert.DoesNotContain("Txt_ZNAPVCDM_UZADD_USER", page);
        Assert.Equal("UID02147A", Screen.Caption(page, "Txt_ZNAPVCDM_XUID_CODE"));
        Assert.Equal("UID02147A NotAddnewRight ;", Screen.Exceptions(screen.Open(Posted + "ZZEventArgs=ADDNEW,&" + Code + "=C3&Txt_ZNAPVCDM_APPV_NAME01=Gamma")));
        Assert.Equal("UID02147A NotUpdateRight ;", Screen.Exceptions(screen.Open(Posted + "ZZEventArgs=UPDATE,&" + Code + "=A1&Txt_ZNAPVCDM_APPV_NAME01=Changed")));
        Assert.Equal("UID02147A NotDeleteRight ;", Screen.Exceptions(screen.Open(Posted + "ZZEventArgs=DELETE,&" + Code + "=A1")));
        // The seeded rows are untouched: C3 was not added, and A1 was neither renamed nor deleted.
        Assert.Equal("A1 Alpha,B2 Beta", screen.Query("SELECT APPV_CODE || ' ' || APPV_NAME01 FROM ZNAPVCDM ORDER BY 1"));
    }

    [Fact]
    public void ANewRowCarriesTheUsersSecurityCodesAndRight()
    {
        Screen screen = new Screen(User + Rights("ACCESS", "ADDNEW", "SECURITY_CODE"));
        string page = screen.Open(Posted + "ZZEventArgs=ADDNEW,&" + Code + "=C3&Txt_ZNAPVCDM_APPV_NAME01=Gamma");
        // The security columns come from USER1's ZZUSER row, because the posted form carries
        // neither value.
        Assert.Equal("S1 30", screen.Query("SELECT ZSECURITY_CODE1 || ' ' || ZSECURITY_RIGHT FROM ZNAPVCDM WHERE APPV_CODE = 'C3'"));
        Assert.Equal("S1", Screen.Caption(page, "Txt_ZNAPVCDM_USECURITY_CODE1"));
    }

    [Fact]
    public void RowsOfAnotherSecurityCodeAreSkippedAndNotSavedOrDeleted()
    {
        // Only C3 carries the user's code S1; the seeded A1 and B2 have none, so they count as
        // another code.
        Screen screen = new Screen(User + Rights("ACCESS", "UPDATE", "DELETE")
            + "INSERT INTO ZNAPVCDM (APPV_CODE, APPV_NAME01, ZSECURITY_CODE1) VALUES ('C3', 'Gamma', 'S1');");
        Assert.Equal("C3", Screen.Field(screen.Open("ZZLiveBlock=U1"), Code));
        // PREV from C3 hits the start, because A1 and B2 are skipped.
        Assert.Equal("APPV_CODE DataBOF DataBOF;", Screen.Exceptions(screen.Open(Posted + "ZZEventArgs=RETRIEVE,PREV&" + Code + "=C3")));
        Assert.Equal("C3", Screen.Field(screen.Open(Posted + "ZZEventArgs=RETRIEVE,LOOKUP&" + Code + "=C3&Txt_Quick_Text=Alpha"), Code));
        Assert.Equal("APPV_CODE DataNotFd ;", Screen.Exceptions(screen.Open(Posted + "ZZEventArgs=UPDATE,&" + Code + "=A1&Txt_ZNAPVCDM_APPV_NAME01=Changed")));
        Assert.Equal("APPV_CODE DataNotFd ;", Screen.Exceptions(screen.Open(Posted + "ZZEventArgs=DELETE,&" + Code + "=A1")));
        Assert.Equal("Alpha", screen.Query("SELECT APPV_NAME01 FROM ZNAPVCDM WHERE APPV_CODE = 'A1'"));
    }

    [Fact]
    public void OrderByAscNoReversesTheMoves()
    {
        Screen screen = new Screen("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO'); INSERT INTO ZNAPVCDM (APPV_CODE, APPV_NAME01) VALUES ('C3', 'Gamma');");
        string moves = "";
        // With ZZOrderByAsc NO, the codes run C3, B2, A1, so FIRST gives C3 and LAST gives A1;
        // NEXT from B2 gives A1 and PREV from B2 gives C3, which is the expected "C3 A1 A1 C3 ".
        foreach (string move in new[] { "FIRST", "LAST", "NEXT", "PREV" })
            moves += Screen.Field(screen.Open(Screen.Posted + "ZZEventArgs=RETRIEVE," + move + "&" + Code + "=B2"), Code) + " ";
        Assert.Equal("C3 A1 A1 C3 ", moves);
    }

    [Fact]
    public void ADefaultFillsTheNameOnNew()
    {
        // A DEFAULT event in ADDNEW status takes APPV_NAME01 from the ZZDEFAULT row.
        string page = new Screen("INSERT INTO ZZDEFAULT VALUES ('UID02147A', 'APPV_NAME01', 'Preset');").Open(Screen.Posted + "ZZEventArgs=DEFAULT,&ZZEventStatus=ADDNEW");
        Assert.Equal("Preset", Screen.Field(page, "Txt_ZNAPVCDM_APPV_NAME01"));
    }

    [Fact]
    public void CustomFieldsShowByTheirTypeOrdinalCaptionAndNullability()
    {
        // Custom fields of types D, L, N and C render as date, checkbox, number and text inputs.
        // COLUMN_NULLABLE NO adds " *" to the caption. A non-empty LABEL_ID replaces CDF_NAME01,
        // so NOTE shows "Screen" rather than "Note".
        string page = new Screen("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, LABEL_ID, CDF_LENGTH, STATUS_CODE, COLUMN_NULLABLE, ORDINAL) VALUES "
            + "('UID02147A', 'DUE', 'D', 'Due', '', 10, 'ADDNEW', 'YES', 104000), ('UID02147A', 'OK', 'L', 'Done', '', 1, 'ADDNEW', 'YES', 105000), "
            + "('UID02147A', 'QTY', 'N', 'Quantity', '', 8, 'ADDNEW', 'NO', 106000), ('UID02147A', 'NOTE', 'C', 'Note', 'lbl_XUID_CODE', 20, 'ADDNEW', 'YES', 102001);")
            .Open(Screen.Posted + "ZZEventArgs=DEFAULT,&ZZEventStatus=ADDNEW");
        Assert.Contains("<label for=\"Txt_CDF_DUE\">Due</label></td><td><input type=\"date\" name=\"Txt_CDF_DUE\"", page);
        Assert.Contains("<label for=\"Txt_CDF_OK\">Done</label></td><td><input type=\"checkbox\" name=\"Txt_CDF_OK\"", page);
        Assert.Contains("<label for=\"Txt_CDF_QTY\">Quantity *</label></td><td><input type=\"number\" name=\"Txt_CDF_QTY\"", page);
        Assert.Contains("<label for=\"Txt_CDF_NOTE\">Screen</label></td><td><input type=\"text\" name=\"Txt_CDF_NOTE\"", page);
        // The ordinals interleave the custom fields with the fixed ones: NOTE (102001) falls
        // between the code and name fields, and DUE (104000) comes after the name.
        Assert.True(page.IndexOf("Txt_ZNAPVCDM_APPV_CODE") < page.IndexOf("Txt_CDF_NOTE") && page.IndexOf("Txt_CDF_NOTE") < page.IndexOf("Txt_ZNAPVCDM_APPV_NAME01")
            && page.IndexOf("Txt_ZNAPVCDM_APPV_NAME01") < page.IndexOf("Txt_CDF_DUE"));
    }
}
