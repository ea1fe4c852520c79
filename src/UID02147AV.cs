/*
 * Builds and renders one data screen: a form with two editable fields (APPV_CODE and APPV_NAME01),
 * a lookup box, custom-field controls, permission-gated audit captions and a paged grid, all
 * hosted by one Window. OnInit must run first. It reads the request status, opens the shared
 * StreamContext, creates the panels and the form, and registers everything with the window.
 * setValue copies posted control text into the entity, and getValue copies the entity back into
 * the controls. Render then builds the toolbar, writes the view codes back into the status store,
 * applies any lookup filter to the grid and renders the window.
 */
namespace Ixlelin.UserPanel {
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Collections.Generic;
    using Dot.StreamObject;
    using Ixlelin.Framework;
    using Ixlelin.Framework.Business;
    using Ixlelin.Framework.UI;
    using Ixlelin.Framework.Util;

    public class UID02147AV {
        /// <summary>
        /// Starts as an empty WebPanels, but OnInit replaces it with the panels built by dbTab.
        /// getValue and Render only reach the window's panels if they run after OnInit.
        /// </summary>
        private WebPanels objWebPanels = new WebPanels();
        private XEventArgs objXEventArgs = new XEventArgs();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Status store keyed by string. OnInit loads it from the HttpContext and reads the event
        /// and view entries from it. Render writes the view codes back and hands the whole store to
        /// the window.
        /// </summary>
        private XStatus _STATUS_DATA = new XStatus();
        private WebLookup _WebLookup = new WebLookup();
        private WebOption _WebOption = new WebOption();
        /// <summary>
        /// Window that hosts everything: OnInit adds panels, lookup, form and grid to it, Render
        /// adds the toolbar and renders it.
        /// </summary>
        private Window oWindow = new Window();
        /// <summary>
        /// Created in OnInit. It stays null until then, so nothing may add controls to it earlier.
        /// </summary>
        private XForm oXForm;
        private WebBTNS objWebBTNS = new WebBTNS();
        private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
        /// <summary>
        /// These caption fields are added to the form only when the SECURITY_CODE access check in
        /// OnInit passes. getValue fills their Text either way.
        /// </summary>
        private WebCaption objZNAPVCDM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objZNAPVCDM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objZNAPVCDM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objZNAPVCDM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objZNAPVCDM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objZNAPVCDM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objZNAPVCDM_UZADD_DATE = new WebCaption();
        private WebCaption objZNAPVCDM_UZADD_USER = new WebCaption();
        private WebCaption objZNAPVCDM_UZCHG_DATE = new WebCaption();
        private WebCaption objZNAPVCDM_UZCHG_USER = new WebCaption();
        private WebCaption objZNAPVCDM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objZNAPVCDM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// Added to the form in every case with STATUS_CODE HIDDEN, after the security block and
        /// independent of it.
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        private WebCaption objZNAPVCDM_XUID_CODE = new WebCaption();
        /// <summary>
        /// Receives every custom-field control built in OnInit, in the order objZZCDF.ZZCDFS
        /// returns its rows.
        /// </summary>
        private List<AComponent> _ZZCDFElect = new List<AComponent>();
        private const string ZFILE_NAME = "UID02147AV";
        /// <summary>
        /// Public so callers can collect errors; Render hands this same list to the window before
        /// rendering.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private string _ATVT_CODE = "";
        /// <summary>
        /// Key for captions, permissions, panels, toolbars and the grid; OnInit sets it again to
        /// the same value before any of them are built.
        /// </summary>
        private string UID_CODE = "UID02147A";
        private const string IXLELIN_EDITION = "MIN";
        private string _DbName = "";
        /// <summary>
        /// Exposed through DATA_STATUS_CODE; Render passes the entity's DATA_STATUS_CODE to the
        /// toolbars, not this field.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";
        private string _LOGON_LANG = "";
        private string _ZZLiveBlock = "";
        private string _ZZEventOpts = "";
        private string _ZZVIEW_STATUS_CODE = "";
        private string _ZZVIEW_STAGEU_CODE = "";
        private string _ZZEventStatus = "";
        private string _ZZEventStage = "";
        private string _ZZEventArgs = "";
        private string _ZZLOGON_ID = "";
        private XConvert _Convert = new XConvert();
        private ZZCaptions _Captions = new ZZCaptions();
        /// <summary>
        /// Created in OnInit from DbName and shared by the converter, permissions, dbTab, the
        /// window, the lookup, the option builders, the toolbars and the grid.
        /// </summary>
        private StreamContext Trans;
        private UID02147AE _UID02147AEntity = new UID02147AE();
        private WebTextBox objZNAPVCDM_APPV_CODE = new WebTextBox();
        private WebTextBox objZNAPVCDM_APPV_NAME01 = new WebTextBox();
        public UID02147AV(){}

        /// <summary>
        /// Copies control text into the entity. On a request whose IsPostBack status entry is
        /// empty, a non-empty lnk_ZNAPVCDM_APPV_CODE request value replaces the code just taken
        /// from the text box. For example, if the box is empty and that value is A1, the entity
        /// code becomes A1.
        /// </summary>
        public void setValue() {
            _UID02147AEntity.APPV_CODE = _Convert.ToString(objZNAPVCDM_APPV_CODE.Text);
            if (_STATUS_DATA["IsPostBack"] == "") {
                if (ZZGeneral.XRequest("lnk_ZNAPVCDM_APPV_CODE") != "") {
                    _UID02147AEntity.APPV_CODE = ZZGeneral.XRequest("lnk_ZNAPVCDM_APPV_CODE");
                }
            }
            // The name is always taken from its text box; it has no request override.
            _UID02147AEntity.APPV_NAME01 = _Convert.ToString(objZNAPVCDM_APPV_NAME01.Text);
        }

        /// <summary>
        /// Reverse of setValue: writes the entity's fields into the controls so the next Render
        /// shows them.
        /// </summary>
        public void getValue() {
            // Also stores the code in the panel entry XAPPV_CODE, on whichever panels object is
            // current.
            objWebPanels["UID02147A", "XAPPV_CODE"] = _Convert.ToString(_UID02147AEntity.APPV_CODE);
            objZNAPVCDM_APPV_CODE.Text = _Convert.ToString(_UID02147AEntity.APPV_CODE);
            objZNAPVCDM_APPV_NAME01.Text = _Convert.ToString(_UID02147AEntity.APPV_NAME01);
            // The security and audit captions take the entity's values directly, without going
            // through _Convert as the two text boxes do.
            objZNAPVCDM_USECURITY_CODE1.Text = _UID02147AEntity.USECURITY_CODE1;
            objZNAPVCDM_USECURITY_CODE2.Text = _UID02147AEntity.USECURITY_CODE2;
            objZNAPVCDM_USECURITY_CODE3.Text = _UID02147AEntity.USECURITY_CODE3;
            objZNAPVCDM_USECURITY_CODE4.Text = _UID02147AEntity.USECURITY_CODE4;
            objZNAPVCDM_USECURITY_CODE5.Text = _UID02147AEntity.USECURITY_CODE5;
            objZNAPVCDM_USECURITY_CODE6.Text = _UID02147AEntity.USECURITY_CODE6;
            objZNAPVCDM_USECURITY_RIGHT.Text = _UID02147AEntity.USECURITY_RIGHT.ToString();
            objZNAPVCDM_UZADD_DATE.Text = _UID02147AEntity.UZADD_DATE;
            objZNAPVCDM_UZADD_USER.Text = _UID02147AEntity.UZADD_USER;
            objZNAPVCDM_UZCHG_DATE.Text = _UID02147AEntity.UZCHG_DATE;
            objZNAPVCDM_UZCHG_USER.Text = _UID02147AEntity.UZCHG_USER;
        }
        /// <summary>
        /// Builds the whole screen for one request. DbName, the status values and the logon values
        /// are set first because the StreamContext, the live-block lookup and every later builder
        /// depend on them.
        /// </summary>
        public void OnInit(HttpContext objHttpContext) {
            UID_CODE = "UID02147A";
            DbName = ZZGeneral.DbName();
            _STATUS_DATA.OnInit(objHttpContext);
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02147A";
            // Copies the status entries into properties. Render later writes the two view codes
            // back, so they carry over from one request to the next.
            ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
            Trans = new StreamContext(DbName);

            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
            XLiveManagement olm = XLiveManagement.getInstance();
            olm.DbName = DbName;
            ZZLOGON_ID = olm[ZZLiveBlock].getValue("LOGON_ID"); // Logon ID
            // A language already present in the status store takes priority; the live block's
            // language is only a fallback when that entry is empty.
            if (LOGON_LANG == "") {
                LOGON_LANG = olm[ZZLiveBlock].getValue("LOGON_LANG");
            }

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;
            _Captions = new ZZCaptions();
            _Captions.DbName = DbName;
            _DocsPermission.Trans = Trans;
            // dbTab builds the panel set for this UID code, and that set replaces the initial
            // objWebPanels before it is given to the window.
            dbTab objTab = new dbTab();
            objTab.UID_CODE = UID_CODE;
            objTab.Trans = Trans;
            objTab.Create();
            objWebPanels = objTab.Panels;

            oWindow.AddPanels(objWebPanels);
            oWindow.Trans = Trans;

            oWindow.ZZLiveBlock = ZZLiveBlock;
            oWindow.LOGON_LANG = LOGON_LANG;

            ZZSetting objSetting = new ZZSetting();
            objSetting.Trans = Trans;

            // Captions are loaded here, before the first Caption call below, so every label lookup
            // after this line can be resolved.
            _Captions.LoadCaption();       // Create Cation for every objects

            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";
            // Read with "YES" as the second argument. When true, the any-column option is added
            // first and both STATUS_CODE and VIEW_STAGEU_CODE become HIDDEN, overriding the VIEW
            // set above.
            bool ZZLOOKUP_ANY_COLUMN = objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (ZZLOOKUP_ANY_COLUMN) {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }
            // Option values are table.column names. Render passes the selected value straight into
            // the grid's where clause, so these strings must match the query's columns.
            _WebOption.Add("ZNAPVCDM.APPV_CODE", _Captions.Caption(UID_CODE, "lbl_APPV_CODE"));
            _WebOption.Add("ZNAPVCDM.APPV_NAME01", _Captions.Caption(UID_CODE, "lbl_APPV_NAME01"));
            // The lookup runs against query code QDD02147A and shows _WebOption as its column
            // chooser.
            _WebLookup.UGET_CODE = "QDD02147A";
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = DbName;
            _WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);

            // Foreign keys.

            XOption objXOption = new XOption();
            objXOption.UID_CODE = UID_CODE;
            objXOption.Trans = Trans;
            XDepend objXDepend = new XDepend();
            objXDepend.UID_CODE = UID_CODE;
            objXDepend.Trans = Trans;


            ZZCDF objZZCDF = new ZZCDF();
            objZZCDF.UID_CODE = UID_CODE;
            objZZCDF.Trans = Trans;

            // Controls are added in this order: the two fixed text boxes, then the custom fields,
            // then the permission-gated captions, the hidden box and the XUID caption.
            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;

            objZNAPVCDM_APPV_CODE.Name = "Txt_ZNAPVCDM_APPV_CODE";
            objZNAPVCDM_APPV_CODE.OnBlurEvents = "";
            // Length 12 here and 30 for the name field; Decimal_Point 0 on both.
            objZNAPVCDM_APPV_CODE.Length = 12;
            objZNAPVCDM_APPV_CODE.Height = 0;
            objZNAPVCDM_APPV_CODE.Decimal_Point = 0;
            // The code box lists only ADDNEW in its STATUS_CODE, while the name box lists
            // ADDNEW,UPDATE.
            objZNAPVCDM_APPV_CODE.STATUS_CODE = "ADDNEW";
            objZNAPVCDM_APPV_CODE.Compulsory = true;
            objZNAPVCDM_APPV_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_APPV_CODE");
            objZNAPVCDM_APPV_CODE.COLSPAN = 1;
            objZNAPVCDM_APPV_CODE.ROWSPAN = 1;
            // The fixed fields use Index 102000 and 103000; custom fields take their Index from
            // ORDINAL, so both share one numbering.
            objZNAPVCDM_APPV_CODE.Index = 102000;
            objZNAPVCDM_APPV_CODE.NEW_LINE = true;
            objZNAPVCDM_APPV_CODE.NEW_CELL = true;
            objZNAPVCDM_APPV_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objZNAPVCDM_APPV_CODE);
            objZNAPVCDM_APPV_NAME01.Name = "Txt_ZNAPVCDM_APPV_NAME01";
            objZNAPVCDM_APPV_NAME01.OnBlurEvents = "";
            objZNAPVCDM_APPV_NAME01.Length = 30;
            objZNAPVCDM_APPV_NAME01.Height = 0;
            objZNAPVCDM_APPV_NAME01.Decimal_Point = 0;
            objZNAPVCDM_APPV_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            objZNAPVCDM_APPV_NAME01.Compulsory = true;
            objZNAPVCDM_APPV_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_APPV_NAME01");
            objZNAPVCDM_APPV_NAME01.COLSPAN = 1;
            objZNAPVCDM_APPV_NAME01.ROWSPAN = 1;
            objZNAPVCDM_APPV_NAME01.Index = 103000;
            objZNAPVCDM_APPV_NAME01.NEW_LINE = true;
            objZNAPVCDM_APPV_NAME01.NEW_CELL = true;
            objZNAPVCDM_APPV_NAME01.LINE_REVEAL = false;
            oXForm.AddObject(objZNAPVCDM_APPV_NAME01);
            // Process fills ZZCDFS, which the loop below reads; calling it after the loop would
            // build no custom-field controls.
            objZZCDF.Process();
            AComponent objZZCDF_Txt;
            foreach (VContexts obj in objZZCDF.ZZCDFS) {
                // The control type comes from the custom field row's CDF_TP_CODE: D a date, L a
                // check box, N a number. Anything else becomes a text box.
                if (obj.getValue("CDF_TP_CODE") == "D") {
                    objZZCDF_Txt = new WebDateBox();
                } else if (obj.getValue("CDF_TP_CODE") == "L") {
                    objZZCDF_Txt = new WebCheckBox();
                } else if (obj.getValue("CDF_TP_CODE") == "N") {
                    objZZCDF_Txt = new WebFloatBox();
                } else {
                    objZZCDF_Txt = new WebTextBox();
                }
                // Each control is named after the field's code; a row with CDF_CODE X1 gives
                // Txt_CDF_X1.
                objZZCDF_Txt.Name = "Txt_CDF_" + obj.getValue("CDF_CODE");
                objZZCDF_Txt.Length = obj.getInteger("CDF_LENGTH");
                objZZCDF_Txt.Height = 1;
                objZZCDF_Txt.Decimal_Point = obj.getInteger("DECIMAL_POINT");
                objZZCDF_Txt.STATUS_CODE = obj.getValue("STATUS_CODE");
                // Compulsory is the inverse of COLUMN_NULLABLE: a nullable column gives an
                // optional control.
                objZZCDF_Txt.Compulsory = !obj.getBoolean("COLUMN_NULLABLE");
                // A non-empty LABEL_ID is resolved through the caption table; otherwise the row's
                // CDF_NAME01 is shown as is.
                if (obj.getValue("LABEL_ID") != "") {
                    objZZCDF_Txt.Caption = _Captions.Caption(UID_CODE, obj.getValue("LABEL_ID"));
                } else {
                    objZZCDF_Txt.Caption = obj.getValue("CDF_NAME01");
                }
                objZZCDF_Txt.COLSPAN = 1;
                objZZCDF_Txt.ROWSPAN = 1;
                objZZCDF_Txt.Index = obj.getInteger("ORDINAL");
                objZZCDF_Txt.NEW_LINE = true;
                objZZCDF_Txt.NEW_CELL = true;
                objZZCDF_Txt.LINE_REVEAL = false;
                _ZZCDFElect.Add(objZZCDF_Txt);
                oXForm.AddObject(objZZCDF_Txt);
            }
            // The security and audit captions are added with AuthObject, and only if the logon
            // user has the SECURITY_CODE right on this UID code. Otherwise none of them reach the
            // form.
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE")) {
                // NEW_LINE is set to true only on the first control of each pair (1, 3, 5, RIGHT,
                // UZADD_DATE, UZCHG_DATE). It is left unset on the second, except USTAGE_CODE,
                // which is set to false.
                objZNAPVCDM_USECURITY_CODE1.NEW_LINE = true;
                objZNAPVCDM_USECURITY_CODE1.Name = "Txt_ZNAPVCDM_USECURITY_CODE1";
                objZNAPVCDM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                oXForm.AuthObject(objZNAPVCDM_USECURITY_CODE1);
                objZNAPVCDM_USECURITY_CODE2.Name = "Txt_ZNAPVCDM_USECURITY_CODE2";
                objZNAPVCDM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objZNAPVCDM_USECURITY_CODE2);
                objZNAPVCDM_USECURITY_CODE3.NEW_LINE = true;
                objZNAPVCDM_USECURITY_CODE3.Name = "Txt_ZNAPVCDM_USECURITY_CODE3";
                objZNAPVCDM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objZNAPVCDM_USECURITY_CODE3);
                objZNAPVCDM_USECURITY_CODE4.Name = "Txt_ZNAPVCDM_USECURITY_CODE4";
                objZNAPVCDM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objZNAPVCDM_USECURITY_CODE4);
                objZNAPVCDM_USECURITY_CODE5.NEW_LINE = true;
                objZNAPVCDM_USECURITY_CODE5.Name = "Txt_ZNAPVCDM_USECURITY_CODE5";
                objZNAPVCDM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objZNAPVCDM_USECURITY_CODE5);
                objZNAPVCDM_USECURITY_CODE6.Name = "Txt_ZNAPVCDM_USECURITY_CODE6";
                objZNAPVCDM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objZNAPVCDM_USECURITY_CODE6);
                objZNAPVCDM_USECURITY_RIGHT.NEW_LINE = true;
                objZNAPVCDM_USECURITY_RIGHT.Name = "Txt_ZNAPVCDM_USECURITY_RIGHT";
                objZNAPVCDM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objZNAPVCDM_USECURITY_RIGHT);
                objZNAPVCDM_USTAGE_CODE.NEW_LINE = false;
                objZNAPVCDM_USTAGE_CODE.Name = "Txt_ZNAPVCDM_USTAGE_CODE";
                objZNAPVCDM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objZNAPVCDM_USTAGE_CODE);
                objZNAPVCDM_UZADD_DATE.NEW_LINE = true;
                objZNAPVCDM_UZADD_DATE.Name = "Txt_ZNAPVCDM_UZADD_DATE";
                objZNAPVCDM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objZNAPVCDM_UZADD_DATE);
                objZNAPVCDM_UZADD_USER.Name = "Txt_ZNAPVCDM_UZADD_USER";
                objZNAPVCDM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objZNAPVCDM_UZADD_USER);
                objZNAPVCDM_UZCHG_DATE.NEW_LINE = true;
                objZNAPVCDM_UZCHG_DATE.Name = "Txt_ZNAPVCDM_UZCHG_DATE";
                objZNAPVCDM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objZNAPVCDM_UZCHG_DATE);
                objZNAPVCDM_UZCHG_USER.Name = "Txt_ZNAPVCDM_UZCHG_USER";
                objZNAPVCDM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objZNAPVCDM_UZCHG_USER);
            }
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            // Added outside the permission check with the fixed text UID02147A, so it is present
            // for every user.
            objZNAPVCDM_XUID_CODE.NEW_LINE = true;
            objZNAPVCDM_XUID_CODE.Name = "Txt_ZNAPVCDM_XUID_CODE";
            objZNAPVCDM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            objZNAPVCDM_XUID_CODE.Text = "UID02147A";
            oXForm.AuthObject(objZNAPVCDM_XUID_CODE);
            _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            // Dependencies are processed after all controls exist and then handed to the form for
            // foreign-key lookups.
            objXDepend.Process();
            oXForm.AddXDepend(objXDepend.Depends); // Lookup Foreign Key

            oWindow.AddWebForm(oXForm);

            // OnInit of the grid runs before WxfLook_Up is set, so that flag is not in place
            // during the grid's own initialisation.
            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION; // limitation for MIN edition
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID02147A";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            // The grid shows 15 rows per page and starts in VIEW status; Render adds any filter
            // and then calls Process.
            _WebCellsPanel.PageSize = 15;
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            if (_WebCellsPanel.USQL_CODE != "") {
                oWindow.AddWxfPanel(_WebCellsPanel);
            }

            oWindow.DbName = DbName;
            // Window initialisation comes last, after panels, lookup, form and grid have all been
            // added.
            oWindow.OnInit(objHttpContext);
        }

        /// <summary>
        /// Uses the state built by OnInit, so OnInit must run first; setValue and getValue are
        /// expected before this call.
        /// </summary>
        public void Render(HtmlTextWriter objTextWriter) {
            // The grid's current view status and the stage code are written into the panels before
            // the window renders them.
            objWebPanels.setValue("UID02147A", "view_status", _WebCellsPanel.VIEW_STATUS);
            objWebPanels["UID02147A", "stage"] = ZZVIEW_STAGEU_CODE;

            // Toolbar buttons are chosen by BTNS_CODE and depend on the entity's DATA_STATUS_CODE,
            // so the entity must be set before this point.
            dbToolbar odBtns = new dbToolbar();
            odBtns.BTNS_CODE = "BASIC;";
            odBtns.UID_CODE = UID_CODE;
            odBtns.Trans = Trans;
            odBtns.DATA_STATUS_CODE = _UID02147AEntity.DATA_STATUS_CODE;
            odBtns.Process();
            objWebBTNS = odBtns.XWebBTNS;

            ZZBTNS zBtnsFuns = new ZZBTNS();
            zBtnsFuns.BTNS_CODE = "UID02147A_FUNS;Basic_VFS";
            zBtnsFuns.UID_CODE = UID_CODE;
            zBtnsFuns.BTN_CLASS_CODE = "FUNS";
            zBtnsFuns.Trans = Trans;
            zBtnsFuns.DATA_STATUS_CODE = _UID02147AEntity.DATA_STATUS_CODE;
            zBtnsFuns.Process();
            ZZBTNS zBtnsPrint = new ZZBTNS();
            zBtnsPrint.BTNS_CODE = "ADVANCE;UID02147A";
            zBtnsPrint.UID_CODE = UID_CODE;
            zBtnsPrint.BTN_CLASS_CODE = "PRINT"; // Report Button
            zBtnsPrint.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            zBtnsPrint.Trans = Trans;
            zBtnsPrint.DATA_STATUS_CODE = _UID02147AEntity.DATA_STATUS_CODE;
            zBtnsPrint.Process();
            // Only the BASIC toolbar built by dbToolbar is given to the window here.
            oWindow.AddToolBar(objWebBTNS);

            objZNAPVCDM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
            // Writing the view codes back into the status store lets the next request's OnInit
            // read them again.
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.Trans = Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;
            // The grid receives the entity's PK_DATA as its pointer value.
            _WebCellsPanel.Pointer_Value = _UID02147AEntity.PK_DATA;
            if (_WebCellsPanel.USQL_CODE != "") {
                // A filter is added only when both a column option and a lookup text are present.
                // An empty search box leaves the grid unfiltered.
                if (_WebOption.Text != "" && _WebLookup.Text != "") {
                    string cAnyColumns = "";
                    // The list starts with a semicolon:
                    // ";ZNAPVCDM.APPV_CODE;ZNAPVCDM.APPV_NAME01".
                    cAnyColumns += ";ZNAPVCDM.APPV_CODE";
                    cAnyColumns += ";ZNAPVCDM.APPV_NAME01";
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    // Three cases. An option text containing ";" is already a column list and is
                    // searched as any-column. The value ZZLOOKUP_ANY_COLUMN expands to both
                    // columns. Anything else is one column, e.g. option ZNAPVCDM.APPV_NAME01 with
                    // text abc gives AddXWhereClause("", "ZNAPVCDM.APPV_NAME01", "abc").
                    if (_WebOption.Text.IndexOf(";") >= 0) {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    } else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN") {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", cAnyColumns, _WebLookup.Text);
                    } else {
                        _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                    }
                }
            }
            // Runs after the where clause is added, so the query it runs includes the filter.
            _WebCellsPanel.Process();
            // The window receives the status store after the view codes were written into it
            // above.
            oWindow.WindowsStatus = _STATUS_DATA;
            oWindow.UID_CODE = "UID02147A";
            oWindow.Template = "";
            oWindow.Trans = Trans;
            oWindow.Exceptions = Exceptions;
            oWindow.Render(objTextWriter);
        }

        /// <summary>
        /// Replacing the entity changes what setValue fills, what getValue shows and what Render
        /// uses for toolbar status and grid pointer.
        /// </summary>
        public UID02147AE Entity { get { return _UID02147AEntity; } set { _UID02147AEntity = value; } }
        /// <summary>
        /// Reads and writes the lookup's Text, which Render uses as the search value.
        /// </summary>
        public string ZZLookup { get { return _WebLookup.Text; } set { _WebLookup.Text = value; } }
        /// <summary>
        /// Reads and writes the selected option's Text, which Render uses to pick the filter
        /// columns.
        /// </summary>
        public string ZZWebOption { get { return _WebOption.Text; } set { _WebOption.Text = value; } }
        public WebPanels ZZPanels { get { return objWebPanels; } set { objWebPanels = value; } }
        public string DbName { get { return _DbName; } set { _DbName = value; } }
        public string ZZLiveBlock { get { return _ZZLiveBlock; } set { _ZZLiveBlock = value; } }
        public string ZZLOGON_ID { get { return _ZZLOGON_ID; } set { _ZZLOGON_ID = value; } }
        public string ZZEventOpts { get { return _ZZEventOpts; } set { _ZZEventOpts = value; } }
        public string ZZVIEW_STATUS_CODE {
            get { return _ZZVIEW_STATUS_CODE; }
            set { _ZZVIEW_STATUS_CODE = value; }
        }
        public string ZZVIEW_STAGEU_CODE {
            get { return _ZZVIEW_STAGEU_CODE; }
            set { _ZZVIEW_STAGEU_CODE = value; }
        }
        public string ZZEventStatus { get { return _ZZEventStatus; } set { _ZZEventStatus = value; } }
        public string ZZEventStage { get { return _ZZEventStage; } set { _ZZEventStage = value; } }
        public string ZZEventArgs { get { return _ZZEventArgs; } set { _ZZEventArgs = value; } }

        public string LOGON_LANG { get { return _LOGON_LANG; } set { _LOGON_LANG = value; } }

        public string ATVT_CODE { get { return _ATVT_CODE; } set { _ATVT_CODE = value; } }
        public string DATA_STATUS_CODE { get { return _DATA_STATUS_CODE; } set { _DATA_STATUS_CODE = value; } }
    }
}
