// Stand-in for the maker's framework (Dot.StreamObject), which can't be had: only the members that src/ calls.
// Its data lives in SQLite (<DataDirectory>/<DbName>.db) through Mono.Data.Sqlite; every value goes in as a parameter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Ixlelin.Framework;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        /// <summary>The name a query column goes under.</summary>
        public string Name { get; set; }
    }

    public class StreamContext
    {
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;
        private bool _Writeable;

        /// <summary>The values of the statement last made by a ZZQLite, for the QueryRows that runs it.</summary>
        internal List<object> Parameters = new List<object>();

        public StreamContext(string dbName)
        {
            string folder = (string)AppDomain.CurrentDomain.GetData("DataDirectory");
            _Connection = new SqliteConnection("Data Source=" + Path.Combine(folder, dbName + ".db"));
            _Connection.Open();
        }

        /// <summary>True begins a transaction.</summary>
        public bool Writeable
        {
            get { return _Writeable; }
            set
            {
                _Writeable = value;
                if (value && _Transaction == null)
                    _Transaction = _Connection.BeginTransaction();
            }
        }

        /// <summary>Commits; the context stays usable in a new transaction.</summary>
        public void Commit()
        {
            _Transaction.Commit();
            _Transaction = _Connection.BeginTransaction();
        }

        public void RollBack()
        {
            if (_Transaction != null)
                _Transaction.Rollback();
            _Transaction = null;
        }

        /// <summary>Drops what is uncommitted and closes.</summary>
        public void Close()
        {
            RollBack();
            _Connection.Close();
        }

        internal SqliteCommand Command(string sql, IList<object> values)
        {
            SqliteCommand command = _Connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = _Transaction;
            for (int i = 0; i < values.Count; i++)
                command.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value));
            return command;
        }

        /// <summary>The rows of a query as string bags.</summary>
        internal List<VContexts> Select(string sql, params object[] values)
        {
            List<VContexts> rows = new List<VContexts>();
            using (SqliteCommand command = Command(sql, values))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    VContexts row = new VContexts();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>The primary key columns of a table, from its own schema.</summary>
        internal List<string> KeyColumns(string table)
        {
            List<string> keys = new List<string>();
            foreach (VContexts column in Select("PRAGMA table_info(" + Quote(table) + ")"))
                if (column.getInteger("pk") > 0)
                    keys.Add(column["name"]);
            return keys;
        }

        /// <summary>Quotes a column or TABLE.COLUMN name for SQL.</summary>
        internal static string Quote(string name)
        {
            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = "[" + parts[i].Replace("]", "]]") + "]";
            return string.Join(".", parts);
        }

        private static Dictionary<string, PropertyInfo> Mappings(Type type, out string table)
        {
            Dictionary<string, PropertyInfo> columns = new Dictionary<string, PropertyInfo>();
            table = null;
            foreach (PropertyInfo property in type.GetProperties())
            {
                AttributeMapping map = (AttributeMapping)Attribute.GetCustomAttribute(property, typeof(AttributeMapping));
                if (map == null)
                    continue;
                table = map.TableName;
                columns[map.ColumnName] = property;
            }
            return columns;
        }

        private List<EntityObject> Retrieve(Type type, string where, List<object> values, string tail)
        {
            string table;
            Dictionary<string, PropertyInfo> columns = Mappings(type, out table);
            string sql = "SELECT * FROM " + Quote(table)
                + (where == "" ? "" : " WHERE " + where) + tail;

            List<EntityObject> entitys = new List<EntityObject>();
            using (SqliteCommand command = Command(sql, values))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    EntityObject entity = (EntityObject)Activator.CreateInstance(type);
                    Load(entity, columns, reader);
                    entitys.Add(entity);
                }
            }
            return entitys;
        }

        private static void Load(EntityObject entity, Dictionary<string, PropertyInfo> columns, SqliteDataReader reader)
        {
            foreach (KeyValuePair<string, PropertyInfo> column in columns)
            {
                object value = reader[column.Key];
                if (value != DBNull.Value)
                    column.Value.SetValue(entity, Convert.ChangeType(value, column.Value.PropertyType, CultureInfo.InvariantCulture), null);
            }
            entity.Verified = true;
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
        {
            List<object> values = new List<object>();
            string where = criteria.NewCondition().Make(values);
            List<T> entitys = new List<T>();
            foreach (EntityObject entity in Retrieve(criteria.EntityType, where, values, criteria.Tail()))
                entitys.Add((T)entity);
            return entitys;
        }

        /// <summary>The first match, or null.</summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            List<EntityObject> entitys = RetrieveEntitys<EntityObject>(criteria);
            return entitys.Count == 0 ? null : entitys[0];
        }

        /// <summary>Loads the row of the entity's primary key and sets Verified when it is found.</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            string table;
            Dictionary<string, PropertyInfo> columns = Mappings(entity.GetType(), out table);
            List<object> values = new List<object>();
            string sql = "SELECT * FROM " + Quote(table) + " WHERE " + KeyWhere(entity, table, columns, values);
            using (SqliteCommand command = Command(sql, values))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (reader.Read())
                    Load(entity, columns, reader);
            }
        }

        private string KeyWhere(EntityObject entity, string table, Dictionary<string, PropertyInfo> columns, List<object> values)
        {
            List<string> terms = new List<string>();
            foreach (string key in KeyColumns(table))
            {
                terms.Add(Quote(key) + " = @p" + values.Count);
                values.Add(columns[key].GetValue(entity, null));
            }
            return string.Join(" AND ", terms);
        }

        private static object Value(PropertyInfo property, EntityObject entity)
        {
            object value = property.GetValue(entity, null);
            return value is DateTime && (DateTime)value == DateTime.MinValue ? null : value;
        }

        /// <summary>Updates the row by its key when the entity is Verified, else inserts it.</summary>
        public void SaveChanges(EntityObject entity)
        {
            string table;
            Dictionary<string, PropertyInfo> columns = Mappings(entity.GetType(), out table);
            List<object> values = new List<object>();
            List<string> names = new List<string>();
            string sql;
            if (entity.Verified)
            {
                foreach (KeyValuePair<string, PropertyInfo> column in columns)
                {
                    names.Add(Quote(column.Key) + " = @p" + values.Count);
                    values.Add(Value(column.Value, entity));
                }
                sql = "UPDATE " + Quote(table) + " SET " + string.Join(", ", names) + " WHERE " + KeyWhere(entity, table, columns, values);
            }
            else
            {
                List<string> marks = new List<string>();
                foreach (KeyValuePair<string, PropertyInfo> column in columns)
                {
                    names.Add(Quote(column.Key));
                    marks.Add("@p" + values.Count);
                    values.Add(Value(column.Value, entity));
                }
                sql = "INSERT INTO " + Quote(table) + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", marks) + ")";
            }
            using (SqliteCommand command = Command(sql, values))
                command.ExecuteNonQuery();
            entity.Verified = true;
        }

        public void DeleteEntity(EntityObject entity)
        {
            string table;
            Dictionary<string, PropertyInfo> columns = Mappings(entity.GetType(), out table);
            List<object> values = new List<object>();
            using (SqliteCommand command = Command("DELETE FROM " + Quote(table) + " WHERE " + KeyWhere(entity, table, columns, values), values))
                command.ExecuteNonQuery();
            entity.Verified = false;
        }
    }

    public class CriteriaRetrieve
    {
        private Condition _Condition = new Condition();
        private List<string> _OrderBy = new List<string>();

        public CriteriaRetrieve(Type type)
        {
            EntityType = type;
        }

        internal Type EntityType { get; private set; }

        /// <summary>Rows at most; 0 is all.</summary>
        public int Top { get; set; }

        /// <summary>The root condition.</summary>
        public Condition NewCondition()
        {
            return _Condition;
        }

        public void OrderBy(string column, bool ascending)
        {
            _OrderBy.Add(StreamContext.Quote(column) + (ascending ? " ASC" : " DESC"));
        }

        internal string Tail()
        {
            return (_OrderBy.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _OrderBy))
                + (Top > 0 ? " LIMIT " + Top : "");
        }
    }

    /// <summary>
    /// Its own terms are ANDed; its child groups are ORed with each other and ANDed with the terms.
    /// </summary>
    public class Condition
    {
        private List<string> _Terms = new List<string>();
        private List<object> _Values = new List<object>();
        private List<Condition> _Children = new List<Condition>();

        private void Term(string column, string op, object value)
        {
            _Terms.Add(StreamContext.Quote(column) + op + "{" + _Values.Count + "}");
            _Values.Add(value);
        }

        public void Equals(string column, object value)
        {
            Term(column, " = ", value);
        }

        public void GreaterThan(string column, object value)
        {
            Term(column, " > ", value);
        }

        public void LessThan(string column, object value)
        {
            Term(column, " < ", value);
        }

        /// <summary>The column contains the text; nothing when either is empty.</summary>
        public void Expression(string column, string text)
        {
            if (string.IsNullOrEmpty(column) || string.IsNullOrEmpty(text))
                return;
            string escaped = text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
            _Terms.Add(StreamContext.Quote(column) + " LIKE {" + _Values.Count + "} ESCAPE '\\'");
            _Values.Add("%" + escaped + "%");
        }

        /// <summary>A child group.</summary>
        public Condition NewCondition()
        {
            Condition child = new Condition();
            _Children.Add(child);
            return child;
        }

        /// <summary>The SQL of the condition, "" when it holds nothing; its values go onto values.</summary>
        internal string Make(List<object> values)
        {
            List<string> parts = new List<string>();
            foreach (string term in _Terms)
            {
                string[] marks = new string[_Values.Count];
                for (int i = 0; i < marks.Length; i++)
                    marks[i] = "@p" + (values.Count + i);
                parts.Add(string.Format(term, marks));
            }
            values.AddRange(_Values);
            List<string> groups = new List<string>();
            foreach (Condition child in _Children)
            {
                string group = child.Make(values);
                if (group != "")
                    groups.Add("(" + group + ")");
            }
            if (groups.Count > 0)
                parts.Add("(" + string.Join(" OR ", groups) + ")");
            return string.Join(" AND ", parts);
        }
    }

    /// <summary>Reads the rows of a statement; its values are those the shared StreamContext holds.</summary>
    public class QueryRows
    {
        private StreamContext _Trans;
        private SqliteCommand _Command;
        private SqliteDataReader _Reader;
        private int _Read;

        public QueryRows(StreamContext trans)
        {
            _Trans = trans;
        }

        public string CommandText { get; set; }

        /// <summary>Rows read at most; 0 is all.</summary>
        public int Top { get; set; }

        public bool EOF { get; private set; }

        public void Open()
        {
            _Command = _Trans.Command(CommandText, _Trans.Parameters);
            _Reader = _Command.ExecuteReader();
            _Read = 0;
            MoveNext();
        }

        public object this[int index]
        {
            get { return _Reader.GetValue(index); }
        }

        public void MoveNext()
        {
            EOF = (Top > 0 && _Read >= Top) || !_Reader.Read();
            _Read++;
        }

        public void Close()
        {
            _Reader.Close();
            _Command.Dispose();
        }
    }

    /// <summary>A row set: declared column names, rows of values and each row's PK_DATA.</summary>
    public class Wxf
    {
        private Dictionary<string, object> _Row = new Dictionary<string, object>();

        public List<string> Names = new List<string>();
        public List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
        public List<string> Keys = new List<string>();

        public void XDeclareStart()
        {
            Names.Clear();
            Rows.Clear();
            Keys.Clear();
        }

        public void XDeclare(AttributeMapping map)
        {
            Names.Add(map.Name);
        }

        public void XDeclareFinal()
        {
        }

        public void AddNew()
        {
            _Row = new Dictionary<string, object>();
            PK_DATA = "";
        }

        public object this[string name]
        {
            get { return _Row[name]; }
            set { _Row[name] = value; }
        }

        public string PK_DATA { get; set; }

        public void Update()
        {
            Rows.Add(_Row);
            Keys.Add(PK_DATA);
        }
    }
}
