// Stand-in for the maker's framework (Ixlelin.Framework.UI), which can't be had: only the members that src/ calls.
// The page is plain HTML: one form that posts to itself, with no styling.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>The IHttpHandler of a screen: OnInit, Process, then Render on the response.</summary>
    public abstract class BaseAction : IHttpHandler
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public string ZZEventArgs { get; set; }
        public string ZZVIEW_STATUS_CODE { get; set; }

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            OnInit(context);
            Process();
            HtmlTextWriter writer = new HtmlTextWriter(context.Response.Output);
            Render(writer);
            writer.Flush();
        }

        public abstract void OnInit(HttpContext objHttpContext);
        public abstract void Render(HtmlTextWriter objTextWriter);
        public abstract void OnRetrieve(string cDefined_Code);
        public abstract void OnDefault();
        public abstract void OnAddNew();
        public abstract void OnUpdate();
        public abstract void OnDelete();
        public abstract void OnUserDef(string cAction_Code, string cDefined_Code);

        /// <summary>Dispatches ZZEventArgs "ACTION,DEFINED"; none is the first load.</summary>
        public virtual void Process()
        {
            string[] args = ((ZZEventArgs ?? "") + ",").Split(',');
            switch (args[0])
            {
                case "": OnRetrieve(""); break;
                case "RETRIEVE": OnRetrieve(args[1]); break;
                case "DEFAULT": OnDefault(); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                default: OnUserDef(args[0], args[1]); break;
            }
        }
    }

    /// <summary>The window state, read from the request.</summary>
    public class XStatus : VContexts
    {
        internal static readonly string[] EventKeys = { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts" };

        public void OnInit(HttpContext objHttpContext)
        {
            foreach (string key in new[] { "ZZLiveBlock", "LOGON_LANG", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" }.Concat(EventKeys))
                this[key] = ZZGeneral.XRequest(key);
        }
    }

    /// <summary>Values kept per panel that travel with the page.</summary>
    public class WebPanels : VContexts
    {
        internal const string Prefix = "ZZPanels$";

        public string this[string panel, string key]
        {
            get { return this[panel + "$" + key]; }
            set { this[panel + "$" + key] = value; }
        }

        public void setValue(string panel, string key, VContexts values)
        {
            foreach (string name in values.Keys)
                this[panel, key + "." + name] = values[name];
        }

        public VContexts getVContexts(string panel, string key)
        {
            VContexts values = new VContexts();
            string start = panel + "$" + key + ".";
            foreach (string name in Keys)
                if (name.StartsWith(start))
                    values[name.Substring(start.Length)] = this[name];
            return values;
        }
    }

    /// <summary>Gives the WebPanels as posted back.</summary>
    public class dbTab
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public WebPanels Panels { get; private set; }

        public void Create()
        {
            Panels = new WebPanels();
            HttpRequest request = HttpContext.Current.Request;
            foreach (string name in request.QueryString.AllKeys.Concat(request.Form.AllKeys))
                if (name != null && name.StartsWith(WebPanels.Prefix))
                    Panels[name.Substring(WebPanels.Prefix.Length)] = ZZGeneral.XRequest(name);
        }
    }

    /// <summary>A form control.</summary>
    public abstract class AComponent
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string Text { get; set; }
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public string STATUS_CODE { get; set; }
        public bool Compulsory { get; set; }
        public int COLSPAN { get; set; }
        public int ROWSPAN { get; set; }
        public int Index { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }

        protected static string Encode(string text)
        {
            return HttpUtility.HtmlEncode(text ?? "");
        }

        /// <summary>An input of the given type carrying the control's name and text.</summary>
        protected string Input(string type, string extra)
        {
            return "<input type=\"" + type + "\" name=\"" + Encode(Name) + "\" id=\"" + Encode(Name) + "\" value=\"" + Encode(Text) + "\"" + extra + " />";
        }

        internal virtual string Control(bool editable)
        {
            return Input("text", (Length > 0 ? " maxlength=\"" + Length + "\"" : "") + (editable ? "" : " readonly"));
        }
    }

    public class WebTextBox : AComponent
    {
        public string OnBlurEvents { get; set; }
    }

    public class WebDateBox : AComponent
    {
        internal override string Control(bool editable)
        {
            return Input("date", editable ? "" : " readonly");
        }
    }

    public class WebFloatBox : AComponent
    {
        internal override string Control(bool editable)
        {
            return Input("number", " step=\"any\"" + (editable ? "" : " readonly"));
        }
    }

    public class WebCheckBox : AComponent
    {
        internal override string Control(bool editable)
        {
            return "<input type=\"checkbox\" name=\"" + Encode(Name) + "\" id=\"" + Encode(Name) + "\" value=\"YES\""
                + (Text == "" || Text == null ? "" : " checked") + (editable ? "" : " disabled") + " />";
        }
    }

    public class WebHideBox : AComponent
    {
        internal override string Control(bool editable)
        {
            return Input("hidden", "");
        }
    }

    /// <summary>Display only.</summary>
    public class WebCaption : AComponent
    {
        internal override string Control(bool editable)
        {
            return "<span id=\"" + Encode(Name) + "\">" + Encode(Text) + "</span>";
        }
    }

    public class XForm
    {
        internal List<AComponent> Objects = new List<AComponent>();
        internal List<AComponent> AuthObjects = new List<AComponent>();

        public string UID_CODE { get; set; }
        public string DbName { get; set; }

        public void AddObject(AComponent component)
        {
            Objects.Add(component);
        }

        public void AuthObject(AComponent component)
        {
            AuthObjects.Add(component);
        }

        public void AddXDepend(List<VContexts> depends)
        {
        }
    }

    public class WebOption
    {
        internal List<KeyValuePair<string, string>> Options = new List<KeyValuePair<string, string>>();

        public string Name { get; set; }
        public string Text { get; set; }
        public string STATUS_CODE { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }

        public void Add(string key, string caption)
        {
            Options.Add(new KeyValuePair<string, string>(key, caption));
        }
    }

    public class WebLookup
    {
        internal const string Name = "Txt_Quick_Text";

        public string UGET_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public WebOption XWebOption { get; set; }
        public string Text { get; set; }
    }

    /// <summary>A toolbar button: the event it posts, and the view statuses it shows in.</summary>
    internal class WebBTN
    {
        internal string Caption, ZZEventArgs, ZZEventStatus, ShownIn;
        internal bool Empties;
    }

    public class WebBTNS
    {
        internal List<WebBTN> Buttons = new List<WebBTN>();

        internal void Add(string caption, string eventArgs, string eventStatus, string shownIn, bool empties = false)
        {
            Buttons.Add(new WebBTN { Caption = caption, ZZEventArgs = eventArgs, ZZEventStatus = eventStatus, ShownIn = shownIn, Empties = empties });
        }
    }

    /// <summary>The "BASIC;" toolbar.</summary>
    public class dbToolbar
    {
        public string BTNS_CODE { get; set; }
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public string DATA_STATUS_CODE { get; set; }
        public WebBTNS XWebBTNS { get; private set; }

        public void Process()
        {
            XWebBTNS = new WebBTNS();
            XWebBTNS.Add("New", "DEFAULT,", "ADDNEW", "VIEW", true);
            if (DATA_STATUS_CODE == "Verified")
            {
                XWebBTNS.Add("Edit", "RETRIEVE,", "UPDATE", "VIEW");
                XWebBTNS.Add("Delete", "DELETE,", "VIEW", "VIEW");
            }
            XWebBTNS.Add("Save", "ADDNEW,", "VIEW", "ADDNEW");
            XWebBTNS.Add("Save", "UPDATE,", "VIEW", "UPDATE");
            XWebBTNS.Add("Cancel", "RETRIEVE,CANCEL", "VIEW", "ADDNEW,UPDATE");
            XWebBTNS.Add("First", "RETRIEVE,FIRST", "VIEW", "VIEW");
            XWebBTNS.Add("Previous", "RETRIEVE,PREV", "VIEW", "VIEW");
            XWebBTNS.Add("Next", "RETRIEVE,NEXT", "VIEW", "VIEW");
            XWebBTNS.Add("Last", "RETRIEVE,LAST", "VIEW", "VIEW");
        }
    }

    /// <summary>The list: runs its query with its filters and keeps up to PageSize rows.</summary>
    public class WebCellsPanel
    {
        private List<string[]> _Clauses = new List<string[]>();

        public string ZZMUKI_EDITION { get; set; }
        public string Name { get; set; }
        public string UID_CODE { get; set; }
        public string USQL_CODE { get; set; }
        public string STATUS_CODE { get; set; }
        public bool IsRender { get; set; }
        public string DbName { get; set; }
        public int PageSize { get; set; }
        public bool WxfLook_Up { get; set; }
        public VContexts VIEW_STATUS { get; set; } = new VContexts();
        public StreamContext Trans { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public string ZZEventArgs { get; set; }
        public string Pointer_Value { get; set; }
        internal Wxf Wxf { get; private set; }

        public void OnInit(HttpContext objHttpContext)
        {
        }

        public void AddXWhereClause(string kind, string columns, string text)
        {
            _Clauses.Add(new[] { kind, columns, text });
        }

        public void Process()
        {
            ZZSQLStatement statement = new ZZSQLStatement();
            statement.Trans = Trans;
            statement.UID_CODE = UID_CODE;
            statement.Restrict = PageSize;
            statement.Process(USQL_CODE);
            ZZQLite query = statement.oZZQLite;
            foreach (string[] clause in _Clauses)
                query.AddXWhereClause(clause[0], clause[1], clause[2]);
            query.Make();

            QueryRows rows = new QueryRows(Trans);
            rows.CommandText = query.SQLStatement;
            rows.Open();
            Wxf = new Wxf();
            Wxf.XDeclareStart();
            foreach (AttributeMapping map in query.AttributeMappings)
                Wxf.XDeclare(map);
            Wxf.XDeclareFinal();
            ZZCOLUMN column = new ZZCOLUMN();
            column.Trans = Trans;
            bool[] isKey = new bool[query.AttributeMappings.Count];
            for (int i = 0; i < isKey.Length; i++)
            {
                column.getDefault(query.AttributeMappings[i].TableName, query.AttributeMappings[i].ColumnName);
                isKey[i] = column.PK_COLUMN_BIT;
            }
            while (!rows.EOF)
            {
                Wxf.AddNew();
                List<string> keys = new List<string>();
                for (int i = 0; i < isKey.Length; i++)
                {
                    AttributeMapping map = query.AttributeMappings[i];
                    Wxf[map.Name] = rows[i];
                    if (isKey[i])
                        keys.Add(ZZGeneral.Base64Encoder(map.ColumnName + "=" + rows[i]));
                }
                Wxf.PK_DATA = string.Join("|", keys);
                Wxf.Update();
                rows.MoveNext();
            }
            rows.Close();
        }
    }

    /// <summary>The page: one form posting to itself.</summary>
    public class Window
    {
        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private XForm _Form;
        private WebCellsPanel _List;
        private WebBTNS _Toolbar = new WebBTNS();

        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string LOGON_LANG { get; set; }
        public string DbName { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public XStatus WindowsStatus { get; set; }
        public string UID_CODE { get; set; }
        public string Template { get; set; }
        public List<LogisticException> Exceptions { get; set; }

        public void AddPanels(WebPanels panels) { _Panels = panels; }
        public void AddLookUp(WebLookup lookup) { _Lookup = lookup; }
        public void AddWebForm(XForm form) { _Form = form; }
        public void AddWxfPanel(WebCellsPanel list) { _List = list; }
        public void AddToolBar(WebBTNS toolbar) { _Toolbar = toolbar; }

        /// <summary>Loads each posted control value: the form fields, the lookup text and the option.</summary>
        public void OnInit(HttpContext objHttpContext)
        {
            foreach (AComponent component in _Form.Objects)
                component.Text = ZZGeneral.XRequest(component.Name);
            _Lookup.Text = ZZGeneral.XRequest(WebLookup.Name);
            _Lookup.XWebOption.Text = ZZGeneral.XRequest(_Lookup.XWebOption.Name);
        }

        private static string Encode(string text)
        {
            return HttpUtility.HtmlEncode(text ?? "");
        }

        private static string Hidden(string name, string value)
        {
            return "<input type=\"hidden\" name=\"" + Encode(name) + "\" value=\"" + Encode(value) + "\" />\n";
        }

        private static string Button(string caption, string eventArgs, string eventStatus, bool empties, string opts)
        {
            return "<button type=\"button\" onclick=\"zz('" + eventArgs + "','" + eventStatus + "'," + (empties ? "1" : "0")
                + ",'" + opts + "')\">" + Encode(caption) + "</button>";
        }

        public void Render(HtmlTextWriter writer)
        {
            string status = string.IsNullOrEmpty(VIEW_STATUS_CODE) ? "VIEW" : VIEW_STATUS_CODE;
            writer.Write("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\" /><title>" + Encode(UID_CODE) + "</title>\n"
                + "<script>function zz(a,s,e,o){var f=document.forms[0];if(e){var c=document.querySelectorAll('#ZZFields input');"
                + "for(var i=0;i<c.length;i++){c[i].value='';c[i].checked=false;}}"
                + "f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}</script></head>\n"
                + "<body><form method=\"post\">\n");
            foreach (string key in WindowsStatus.Keys)
                writer.Write(Hidden(key, key == "IsPostBack" ? "1" : XStatus.EventKeys.Contains(key) ? "" : WindowsStatus[key]));
            foreach (string key in _Panels.Keys)
                writer.Write(Hidden(WebPanels.Prefix + key, _Panels[key]));

            writer.Write("<ul id=\"ZZExceptions\">");
            foreach (LogisticException exception in Exceptions)
                writer.Write("<li>" + Encode(exception.Name + " " + exception.Logistic + " " + exception.Refx) + "</li>");
            writer.Write("</ul>\n<div id=\"ZZToolbar\">");
            foreach (WebBTN button in _Toolbar.Buttons)
                if (button.ShownIn.Split(',').Contains(status))
                    writer.Write(Button(button.Caption, button.ZZEventArgs, button.ZZEventStatus, button.Empties, ""));

            WebOption option = _Lookup.XWebOption;
            writer.Write("</div>\n<div id=\"ZZLookup\"><input type=\"text\" name=\"" + WebLookup.Name + "\" value=\"" + Encode(_Lookup.Text) + "\" />");
            if (option.STATUS_CODE == "HIDDEN")
            {
                writer.Write(Hidden(option.Name, option.Options[0].Key));
            }
            else
            {
                writer.Write("<select name=\"" + Encode(option.Name) + "\">");
                foreach (KeyValuePair<string, string> item in option.Options)
                    writer.Write("<option value=\"" + Encode(item.Key) + "\"" + (item.Key == option.Text ? " selected" : "") + ">" + Encode(item.Value) + "</option>");
                writer.Write("</select>");
            }
            writer.Write(Button("Find", "RETRIEVE,LOOKUP", "VIEW", false, "") + "</div>\n<table id=\"ZZFields\">\n");

            foreach (AComponent component in _Form.Objects.OrderBy(c => c.Index))
            {
                if (component.STATUS_CODE == "HIDDEN" || component is WebHideBox)
                    writer.Write(Hidden(component.Name, component.Text));
                else
                    writer.Write("<tr><td><label for=\"" + Encode(component.Name) + "\">" + Encode(component.Caption) + (component.Compulsory ? " *" : "")
                        + "</label></td><td>" + component.Control((component.STATUS_CODE ?? "").Split(',').Contains(status)) + "</td></tr>\n");
            }
            writer.Write("</table>\n<table id=\"ZZAuth\">\n");
            foreach (AComponent component in _Form.AuthObjects)
                writer.Write("<tr><td>" + Encode(component.Caption) + "</td><td>" + component.Control(false) + "</td></tr>\n");
            writer.Write("</table>\n");

            if (_List != null && _List.Wxf != null)
            {
                Wxf rows = _List.Wxf;
                writer.Write("<table id=\"" + Encode(_List.Name) + "\"><tr>");
                foreach (string name in rows.Names)
                    writer.Write("<th>" + Encode(name) + "</th>");
                writer.Write("</tr>\n");
                for (int i = 0; i < rows.Rows.Count; i++)
                {
                    writer.Write(rows.Keys[i] == _List.Pointer_Value ? "<tr class=\"current\">" : "<tr>");
                    foreach (string name in rows.Names)
                        writer.Write("<td><a href=\"#\" onclick=\"zz('RETRIEVE,PICKUP','VIEW',0,'" + rows.Keys[i] + "');return false;\">"
                            + Encode(Convert.ToString(rows.Rows[i][name])) + "</a></td>");
                    writer.Write("</tr>\n");
                }
                writer.Write("</table>\n");
            }
            writer.Write("</form></body></html>\n");
        }
    }
}
