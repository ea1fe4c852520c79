// Stand-in for the maker's framework (Ixlelin.Framework.Business), which can't be had: only the members that src/ calls.
// Rights, settings, defaults, captions, queries and custom fields are read from the tables of stubs/ixlelin.sql.
using System.Collections.Generic;
using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string ZZLOGON_ID { get; set; }
    }

    public class XEventArgs
    {
        private VContexts _Data = new VContexts();

        public string UDEF_CODE { get; set; }
        public string Events { get; set; }
        public string STATUS_CODE { get; set; }
        public string Sender { get; set; }
        public int Top { get; set; }
        public VContexts Data { get { return _Data; } }
    }

    /// <summary>Screen rights: a ZZRIGHT row for the screen, user and right.</summary>
    public class ZZDocsPermission
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        public bool AccessRight(string uid, string logonId, string right)
        {
            return Trans.Select("SELECT 1 FROM ZZRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2",
                uid, logonId, right).Count > 0;
        }
    }

    /// <summary>Row security: the user's security codes from ZZUSER keep rows of other codes out.</summary>
    public class ZZDataPermission
    {
        private VContexts _ACCESS_AUTH = new VContexts();

        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public string TABLE_NAME { get; set; }
        public string ZZLOGON_ID { get; set; }
        public VContexts ACCESS_AUTH { get { return _ACCESS_AUTH; } }

        public void DataAccessRight()
        {
            List<VContexts> rows = Trans.Select("SELECT SECURITY_CODE1, SECURITY_CODE2, SECURITY_CODE3, SECURITY_CODE4, SECURITY_CODE5, SECURITY_CODE6, SECURITY_RIGHT FROM ZZUSER WHERE LOGON_ID = @p0", ZZLOGON_ID);
            _ACCESS_AUTH = rows.Count > 0 ? rows[0] : new VContexts();
        }

        private void CodeCondition(Condition condition)
        {
            for (int i = 1; i <= 6; i++)
            {
                string code = _ACCESS_AUTH.getValue("SECURITY_CODE" + i);
                if (code != "")
                    condition.Equals("ZSECURITY_CODE" + i, code);
            }
        }

        public void AccessCondition(Condition condition)
        {
            CodeCondition(condition);
        }

        public void UpdateCondition(Condition condition)
        {
            CodeCondition(condition);
        }

        public void DeleteCondition(Condition condition)
        {
            CodeCondition(condition);
        }
    }

    public class ZZSetting
    {
        public string ZZLOGON_ID { get; set; }
        public StreamContext Trans { get; set; }

        /// <summary>True when the ZZSETTING value, else the default, is "YES".</summary>
        public bool getBoolean(string code, string defaultValue)
        {
            List<VContexts> rows = Trans.Select("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", code);
            return (rows.Count > 0 ? rows[0]["SETTING_VALUE"] : defaultValue) == "YES";
        }
    }

    public class ZZDefault
    {
        public string UID_CODE { get; set; }
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public string ZZLOGON_ID { get; set; }

        /// <summary>The ZZDEFAULT value of the screen's column, else the value given.</summary>
        public string getDefault(string column, string value)
        {
            List<VContexts> rows = Trans.Select("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column);
            return rows.Count > 0 ? rows[0]["DEFAULT_VALUE"] : value;
        }
    }

    public class ZZCaptions
    {
        private Dictionary<string, string> _Captions = new Dictionary<string, string>();

        public string DbName { get; set; }

        public void LoadCaption()
        {
            StreamContext trans = new StreamContext(DbName);
            foreach (VContexts row in trans.Select("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
                _Captions[row["UID_CODE"] + "|" + row["LABEL_ID"]] = row["CAPTION"];
            trans.Close();
        }

        /// <summary>The caption of the label, else the label id.</summary>
        public string Caption(string uid, string labelId)
        {
            string caption;
            return _Captions.TryGetValue(uid + "|" + labelId, out caption) ? caption : labelId;
        }
    }

    /// <summary>Loads a ZZUSQL query into a ZZQLite.</summary>
    public class ZZSQLStatement
    {
        public StreamContext Trans { get; set; }
        public string UID_CODE { get; set; }
        public string ZZLiveBlock { get; set; }
        /// <summary>Rows at most; 0 is all.</summary>
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        public void Process(string usqlCode)
        {
            List<VContexts> rows = Trans.Select("SELECT SQL_TEXT FROM ZZUSQL WHERE USQL_CODE = @p0", usqlCode);
            oZZQLite = new ZZQLite(Trans, rows[0]["SQL_TEXT"], Restrict);
        }
    }

    public class ZZQLite
    {
        private StreamContext _Trans;
        private string _Statement;
        private int _Restrict;
        private List<Condition> _Clauses = new List<Condition>();

        internal ZZQLite(StreamContext trans, string statement, int restrict)
        {
            _Trans = trans;
            _Statement = statement;
            _Restrict = restrict;
            AttributeMappings = new List<AttributeMapping>();
            int from = statement.IndexOf(" FROM ", System.StringComparison.OrdinalIgnoreCase);
            foreach (string column in statement.Substring(7, from - 7).Split(','))
            {
                string[] parts = column.Trim().Split('.');
                AttributeMappings.Add(new AttributeMapping { TableName = parts[0], ColumnName = parts[1], Name = parts[1] });
            }
        }

        /// <summary>One per TABLE.COLUMN of the select list, in order.</summary>
        public List<AttributeMapping> AttributeMappings { get; private set; }

        public string SQLStatement { get; private set; }

        /// <summary>
        /// Kind "ZZLOOKUP_ANY_COLUMN": any of the ';'-separated columns contains the text; else the one
        /// column does. Nothing when the columns or the text is empty.
        /// </summary>
        public void AddXWhereClause(string kind, string columns, string text)
        {
            Condition clause = new Condition();
            if (kind == "ZZLOOKUP_ANY_COLUMN")
            {
                foreach (string column in (columns ?? "").Split(';'))
                    clause.NewCondition().Expression(column, text);
            }
            else
            {
                clause.Expression(columns, text);
            }
            _Clauses.Add(clause);
        }

        public void Make()
        {
            List<object> values = new List<object>();
            List<string> terms = new List<string>();
            foreach (Condition clause in _Clauses)
            {
                string term = clause.Make(values);
                if (term != "")
                    terms.Add("(" + term + ")");
            }
            SQLStatement = _Statement + (terms.Count == 0 ? "" : " WHERE " + string.Join(" AND ", terms))
                + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
            _Trans.Parameters = values;
        }
    }

    public class ZZCOLUMN
    {
        public StreamContext Trans { get; set; }
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string table, string column)
        {
            PK_COLUMN_BIT = Trans.KeyColumns(table).Contains(column);
        }
    }

    /// <summary>The screen's custom fields, from ZZCDF.</summary>
    public class ZZCDF
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public List<VContexts> ZZCDFS { get; private set; }

        public void Process()
        {
            ZZCDFS = Trans.Select("SELECT CDF_CODE, CDF_TP_CODE, CDF_NAME01, LABEL_ID, CDF_LENGTH, DECIMAL_POINT, STATUS_CODE, COLUMN_NULLABLE, ORDINAL FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

    /// <summary>
    /// Stand-in for the maker's sign-in: the ZZLIVE row (LOGON_ID, LOGON_LANG) of a live block, empty for
    /// an unknown one.
    /// </summary>
    public class XLiveManagement
    {
        private static XLiveManagement _Instance = new XLiveManagement();

        public static XLiveManagement getInstance()
        {
            return _Instance;
        }

        public string DbName { get; set; }

        public VContexts this[string liveBlock]
        {
            get
            {
                StreamContext trans = new StreamContext(DbName);
                List<VContexts> rows = trans.Select("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @p0", liveBlock);
                trans.Close();
                return rows.Count > 0 ? rows[0] : new VContexts();
            }
        }
    }

    /// <summary>Plain: members only.</summary>
    public class XOption
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
    }

    /// <summary>No dependencies are defined for this screen.</summary>
    public class XDepend
    {
        private List<VContexts> _Depends = new List<VContexts>();

        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public List<VContexts> Depends { get { return _Depends; } }

        public void Process()
        {
        }
    }

    /// <summary>Plain: members only.</summary>
    public class ZZHDKeyLib
    {
        public StreamContext Trans { get; set; }
    }

    /// <summary>Plain: members only; its sets are never attached to the window.</summary>
    public class ZZBTNS
    {
        public string BTNS_CODE { get; set; }
        public string UID_CODE { get; set; }
        public string BTN_CLASS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public string DATA_STATUS_CODE { get; set; }

        public void Process()
        {
        }
    }
}
