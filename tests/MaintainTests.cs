/*
 * Checks the add, edit, delete, move and user events of the approval screen, posting each as a
 * fresh postback through Post. It reads the outcome both from the rendered page and straight from
 * the database with Screen.Query. ZZEventArgs names the event, ZZVIEW_STATUS_CODE the current view
 * status and ZZEventStatus the status the page is expected to carry next, as the toolbar buttons
 * of dbToolbar post them. The last test calls Verify and Default of UID02147AM directly on lists
 * of entities.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

public class MaintainTests
{
    /// <summary>
    /// Form field names of the code and name columns of ZNAPVCDM.
    /// </summary>
    private const string Code = "Txt_ZNAPVCDM_APPV_CODE", Name = "Txt_ZNAPVCDM_APPV_NAME01";

    /// <summary>
    /// Values go into the query unescaped, and the tests rely on a + arriving as a space. +C3+ is
    /// expected stored trimmed as C3, and Alpha+2 is expected as Alpha 2.
    /// </summary>
    private static string Post(Screen screen, string eventArgs, string eventStatus, string viewStatus, string code, string name)
    {
        return screen.Open(Screen.Posted + "ZZEventArgs=" + eventArgs + "&ZZEventStatus=" + eventStatus + "&ZZVIEW_STATUS_CODE=" + viewStatus
            + "&" + Code + "=" + code + "&" + Name + "=" + name);
    }

    [Fact]
    public void NewEmptiesTheFieldsAndGoesToAddNew()
    {
        string page = Post(new Screen(), "DEFAULT,", "ADDNEW", "VIEW", "", "");
        Assert.Equal("", Screen.Field(page, Code) + Screen.Field(page, Name));
        Assert.True(Screen.Editable(page, Code) && Screen.Editable(page, Name));
        // In ADDNEW, dbToolbar shows only the Save whose ShownIn is ADDNEW and the Cancel shown in
        // ADDNEW,UPDATE.
        Assert.Equal("Save,Cancel", Screen.Toolbar(page));
        Assert.Contains("name=\"ZZVIEW_STATUS_CODE\" value=\"ADDNEW\"", page);
    }

    [Fact]
    public void AddStoresTheTrimmedCodeWithTheAddStamp()
    {
        Screen screen = new Screen();
        string page = Post(screen, "ADDNEW,", "VIEW", "ADDNEW", "+C3+", "Gamma");
        // SQLite's || gives NULL if any part is NULL. The expected string therefore also requires
        // ZSECURITY_CODE1 to be stored as an empty string, with ZADD_USER as ADMIN and
        // ZSECURITY_RIGHT as 50.
        Assert.Equal("Gamma|ADMIN|50|", screen.Query("SELECT APPV_NAME01 || '|' || ZADD_USER || '|' || ZSECURITY_RIGHT || '|' || ZSECURITY_CODE1 FROM ZNAPVCDM WHERE APPV_CODE = 'C3' AND ZADD_DATE IS NOT NULL"));
        Assert.Equal("C3", Screen.Field(page, Code));
        Assert.False(Screen.Editable(page, Code));
        Assert.Equal("ADMIN", Screen.Caption(page, "Txt_ZNAPVCDM_UZADD_USER"));
        Assert.NotEqual("", Screen.Caption(page, "Txt_ZNAPVCDM_UZADD_DATE"));
        Assert.Equal("", Screen.Exceptions(page));
    }

    [Fact]
    public void AddRefusesAMissingNameOrCodeAndAStoredCode()
    {
        Screen screen = new Screen();
        string page = Post(screen, "ADDNEW,", "VIEW", "ADDNEW", "C3", "");
        // Each expected exception reads as the Name, Logistic and Refx that Window.Render writes
        // per item. Refx is empty here and holds A1 for DataExist below.
        Assert.Equal("APPV_NAME01 DataMiss ;", Screen.Exceptions(page));
        Assert.Equal("C3", Screen.Field(page, Code));
        // A refused add keeps the page in ADDNEW and keeps the typed values, such as the name
        // Other below.
        Assert.Contains("name=\"ZZVIEW_STATUS_CODE\" value=\"ADDNEW\"", page);
        Assert.Equal("APPV_CODE DataMiss ;", Screen.Exceptions(Post(screen, "ADDNEW,", "VIEW", "ADDNEW", "", "Gamma")));
        page = Post(screen, "ADDNEW,", "VIEW", "ADDNEW", "A1", "Other");
        Assert.Equal("APPV_CODE DataExist A1;", Screen.Exceptions(page));
        Assert.Equal("Other", Screen.Field(page, Name));
        // A trigger that aborts every insert forces a database error. The page must list a
        // SqliteException for UID02147A, and the queries after it show no row added and A1
        // unchanged.
        screen.Execute("CREATE TRIGGER Refuse BEFORE INSERT ON ZNAPVCDM BEGIN SELECT RAISE(ABORT, 'refused'); END;");
        Assert.Contains("<li>UID02147A SqliteException", Post(screen, "ADDNEW,", "VIEW", "ADDNEW", "C3", "Gamma"));
        Assert.Equal("A1,B2", screen.Query("SELECT APPV_CODE FROM ZNAPVCDM ORDER BY 1"));
        Assert.Equal("Alpha", screen.Query("SELECT APPV_NAME01 FROM ZNAPVCDM WHERE APPV_CODE = 'A1'"));
    }

    [Fact]
    public void EditThenSaveStoresTheNameWithTheChangeStamp()
    {
        // Sets a known add stamp on A1, so the update can be checked to keep ZADD_USER and
        // ZADD_DATE while setting ZCHG_USER.
        Screen screen = new Screen("UPDATE ZNAPVCDM SET ZADD_USER = 'SEED', ZADD_DATE = '2026-01-02 03:04:05' WHERE APPV_CODE = 'A1';");
        // RETRIEVE with status UPDATE is the Edit button. It opens the name for editing and leaves
        // the code read-only.
        string page = Post(screen, "RETRIEVE,", "UPDATE", "VIEW", "A1", "Alpha");
        Assert.True(Screen.Editable(page, Name));
        Assert.False(Screen.Editable(page, Code));
        page = Post(screen, "UPDATE,", "VIEW", "UPDATE", "A1", "Alpha+2");
        Assert.Equal("Alpha 2|SEED|ADMIN", screen.Query("SELECT APPV_NAME01 || '|' || ZADD_USER || '|' || ZCHG_USER FROM ZNAPVCDM WHERE APPV_CODE = 'A1' AND ZCHG_DATE IS NOT NULL"));
        Assert.Equal("SEED", Screen.Caption(page, "Txt_ZNAPVCDM_UZADD_USER"));
        Assert.Equal("2026-01-02 03:04:05", Screen.Caption(page, "Txt_ZNAPVCDM_UZADD_DATE"));
        Assert.Equal("ADMIN", Screen.Caption(page, "Txt_ZNAPVCDM_UZCHG_USER"));
        Assert.Equal("Alpha 2", Screen.Field(page, Name));
    }

    [Fact]
    public void SaveRefusesACodeNotStoredAndAnEmptyName()
    {
        Screen screen = new Screen();
        Assert.Equal("APPV_CODE DataNotFd ;", Screen.Exceptions(Post(screen, "UPDATE,", "VIEW", "UPDATE", "Z9", "Zeta")));
        Assert.Equal("APPV_NAME01 DataMiss ;", Screen.Exceptions(Post(screen, "UPDATE,", "VIEW", "UPDATE", "A1", "")));
        // Neither refused save may stamp a change, so both rows still have ZCHG_USER null.
        Assert.Equal("Alpha,Beta", screen.Query("SELECT APPV_NAME01 FROM ZNAPVCDM WHERE ZCHG_USER IS NULL ORDER BY 1"));
    }

    [Fact]
    public void DeleteRemovesTheRowAndShowsTheNext()
    {
        Screen screen = new Screen();
        // Deleting A1 is expected to show the next record, B2 Beta.
        string page = Post(screen, "DELETE,", "VIEW", "VIEW", "A1", "Alpha");
        Assert.Equal("B2", screen.Query("SELECT APPV_CODE FROM ZNAPVCDM"));
        Assert.Equal("Beta", Screen.Field(page, Name));
        Assert.Equal("", Screen.Exceptions(page));
    }

    [Fact]
    public void DeleteOfTheLastRecordGivesDataEOFAndOfACodeNotStoredDataNotFd()
    {
        Screen screen = new Screen();
        // B2 is the last code. Deleting it removes the row, since only A1 is left afterwards, yet
        // it reports DataEOF because no record follows.
        Assert.Equal("APPV_CODE DataEOF DataEOF;", Screen.Exceptions(Post(screen, "DELETE,", "VIEW", "VIEW", "B2", "Beta")));
        Assert.Equal("APPV_CODE DataNotFd ;", Screen.Exceptions(Post(screen, "DELETE,", "VIEW", "VIEW", "Z9", "")));
        Assert.Equal("A1", screen.Query("SELECT APPV_CODE FROM ZNAPVCDM"));
    }

    [Fact]
    public void MovesShowTheRecordTheRulePicks()
    {
        Screen screen = new Screen("INSERT INTO ZNAPVCDM (APPV_CODE, APPV_NAME01) VALUES ('C3', 'Gamma');");
        string moves = "";
        // Each pair is the move and the code posted. The expected results are: FIRST from B2 gives
        // A1, LAST from A1 gives C3, NEXT from A1 gives B2, PREV from C3 gives B2, CANCEL from C3
        // gives A1, and a plain RETRIEVE of B2 gives B2.
        foreach (string[] move in new[] { new[] { "FIRST", "B2" }, new[] { "LAST", "A1" }, new[] { "NEXT", "A1" }, new[] { "PREV", "C3" }, new[] { "CANCEL", "C3" }, new[] { "", "B2" } })
            moves += Screen.Field(Post(screen, "RETRIEVE," + move[0], "VIEW", "VIEW", move[1], ""), Code) + " ";
        Assert.Equal("A1 C3 B2 B2 A1 B2 ", moves);
    }

    [Fact]
    public void MovesPastTheEndsGiveDataEOFAndDataBOFAndAnEmptyTableDataBlank()
    {
        Screen screen = new Screen();
        // NEXT past the last code gives DataEOF and keeps Beta shown. PREV before the first gives
        // DataBOF, and on an emptied table both FIRST and LAST give DataBlank.
        string page = Post(screen, "RETRIEVE,NEXT", "VIEW", "VIEW", "B2", "Beta");
        Assert.Equal("APPV_CODE DataEOF DataEOF;", Screen.Exceptions(page));
        Assert.Equal("Beta", Screen.Field(page, Name));
        Assert.Equal("APPV_CODE DataBOF DataBOF;", Screen.Exceptions(Post(screen, "RETRIEVE,PREV", "VIEW", "VIEW", "A1", "Alpha")));
        screen.Execute("DELETE FROM ZNAPVCDM");
        Assert.Equal("APPV_CODE DataBlank DataBlank;", Screen.Exceptions(Post(screen, "RETRIEVE,FIRST", "VIEW", "VIEW", "", "")));
        Assert.Equal("APPV_CODE DataBlank DataBlank;", Screen.Exceptions(Post(screen, "RETRIEVE,LAST", "VIEW", "VIEW", "", "")));
    }

    [Fact]
    public void AUserActionKeepsTheRecordAndMovesTheViewStatus()
    {
        // APPROVE is not a built-in event, so BaseAction.Process hands it to OnUserDef with X as
        // the defined code. The record stays B2 and the view status moves from UPDATE to VIEW.
        string page = Post(new Screen(), "APPROVE,X", "VIEW", "UPDATE", "B2", "Beta");
        Assert.Equal("B2", Screen.Field(page, Code));
        Assert.Contains("name=\"ZZVIEW_STATUS_CODE\" value=\"VIEW\"", page);
        Assert.Equal("", Screen.Exceptions(page));
    }

    [Fact]
    public void VerifyAndDefaultOfSeveralEntitiesGiveEachItsOwnResultInOrder()
    {
        // Only the database setup is used here: a ZZDEFAULT row giving APPV_NAME01 the value
        // Preset for UID02147A.
        new Screen("INSERT INTO ZZDEFAULT VALUES ('UID02147A', 'APPV_NAME01', 'Preset');");
        UID02147AM logic = new UID02147AM();
        logic.Trans = new StreamContext(ZZGeneral.DbName());
        logic.ZZLOGON_ID = "ADMIN";
        logic.Initialize();
        // The code " X1 " is expected trimmed to X1 with no exception, while the empty entity
        // collects two. Results come back in input order.
        List<UID02147AE> verified = logic.Verify(new List<UID02147AE> { new UID02147AE { APPV_CODE = " X1 ", APPV_NAME01 = "One" }, new UID02147AE() });
        Assert.Equal("X1 0,2", verified[0].APPV_CODE + " " + verified[0].Exceptions.Count + "," + verified[1].Exceptions.Count);
        // Default is expected to fill Preset into each entity's name and keep each code.
        List<UID02147AE> defaulted = logic.Default(new List<UID02147AE> { new UID02147AE { APPV_CODE = "X1" }, new UID02147AE { APPV_CODE = "X2" } });
        Assert.Equal("X1 Preset,X2 Preset", defaulted[0].APPV_CODE + " " + defaulted[0].APPV_NAME01 + "," + defaulted[1].APPV_CODE + " " + defaulted[1].APPV_NAME01);
        logic.Trans.Close();
    }
}
