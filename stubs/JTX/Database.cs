// Stand-in for the host's job library (not the product): a job database is one SQLite file in the
// data folder, and its alias is the file's name without the extension.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Mono.Data.Sqlite;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.JTX
{
    /// <summary>
    /// Jobs and configuration live in one SQLite file here and are read with SQL on each call; the
    /// real library works through a geodatabase connection.
    /// </summary>
    public class JTXDatabase : IJTXDatabase2, IJTXSpatialNotificationManager
    {
        /// <summary>The error a database that can't be written gives for a store.</summary>
        public const int E_INSUFFICIENT_PERMISSIONS = unchecked((int)0x8004151C);

        private List<IJTXWorkspaceConfiguration> m_dataWorkspaces;

        public JTXDatabase(string path)
        {
            FilePath = path;
            Alias = Path.GetFileNameWithoutExtension(path);
        }

        public string FilePath { get; private set; }
        public string Alias { get; private set; }

        #region SQL helpers: every value is bound as a parameter @p0, @p1, ...
        private SqliteConnection Open()
        {
            // A file marked read-only is opened read-only, so every write to it is refused.
            string cs = "Data Source=" + FilePath + ";Version=3;";
            if (File.Exists(FilePath) && new FileInfo(FilePath).IsReadOnly)
                cs += "Read Only=True;";
            SqliteConnection con = new SqliteConnection(cs);
            con.Open();
            return con;
        }

        private static SqliteCommand Command(SqliteConnection con, string sql, object[] args)
        {
            SqliteCommand cmd = con.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        internal DataTable Select(string sql, params object[] args)
        {
            return Select(sql, args.Select((a, i) => new KeyValuePair<string, object>("@p" + i, a)));
        }

        internal DataTable Select(string sql, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            using (SqliteConnection con = Open())
            using (SqliteCommand cmd = con.CreateCommand())
            {
                cmd.CommandText = sql;
                foreach (KeyValuePair<string, object> p in parameters)
                    cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                DataTable table = new DataTable();
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    // Columns are added by position, so a field that is named twice keeps both.
                    for (int i = 0; i < reader.FieldCount; i++)
                        table.Columns.Add("c" + i, typeof(object)).Caption = reader.GetName(i);
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                }
                return table;
            }
        }

        internal object Scalar(string sql, params object[] args)
        {
            using (SqliteConnection con = Open())
            using (SqliteCommand cmd = Command(con, sql, args))
                return cmd.ExecuteScalar();
        }

        /// <summary>Runs each statement in one transaction; a statement is SQL and its values.</summary>
        internal void Execute(params object[][] statements)
        {
            try
            {
                using (SqliteConnection con = Open())
                using (SqliteTransaction tx = con.BeginTransaction())
                {
                    foreach (object[] st in statements)
                        using (SqliteCommand cmd = Command(con, (string)st[0], st.Skip(1).ToArray()))
                            cmd.ExecuteNonQuery();
                    tx.Commit();
                }
            }
            catch (SqliteException e)
            {
                if (e.Message.IndexOf("readonly", StringComparison.OrdinalIgnoreCase) >= 0)
                    throw new COMException("Insufficient permissions: the database " + Alias + " can't be written.", E_INSUFFICIENT_PERMISSIONS);
                throw;
            }
        }

        internal void Execute(string sql, params object[] args)
        {
            Execute(new object[][] { new object[] { sql }.Concat(args).ToArray() });
        }

        /// <summary>Runs a script of statements, each ending a line with ';', binding @user.</summary>
        internal void RunScript(string script, string user)
        {
            string[] lines = script.Split('\n').Where(l => !l.TrimStart().StartsWith("--")).ToArray();
            string[] statements = string.Join("\n", lines).Split(new[] { ";\n" }, StringSplitOptions.RemoveEmptyEntries);
            using (SqliteConnection con = Open())
                foreach (string st in statements.Where(st => st.Trim() != ""))
                    using (SqliteCommand cmd = con.CreateCommand())
                    {
                        cmd.CommandText = st;
                        cmd.Parameters.AddWithValue("@user", user);
                        cmd.ExecuteNonQuery();
                    }
        }

        internal long LastId(string table)
        {
            return Convert.ToInt64(Scalar("SELECT MAX(rowid) FROM " + table));
        }
        #endregion

        public IJTXJobManager JobManager { get { return new JTXJobManager(this); } }
        public IJTXQuery CreateQuery() { return new JTXQuery(this); }
        /// <summary>
        /// The name comes back unchanged in this stub; the real library qualifies a dataset name
        /// with the database and owner where the workspace needs it.
        /// </summary>
        public string QualifyDatasetName(string name) { return name; }
        public object JTXWorkspace { get { return new SqliteWorkspace(this); } }
        public IJTXConfiguration ConfigurationManager { get { return new JTXConfiguration(this); } }
        public IJTXTransactionManager TransactionManager { get { return new JTXTransactionManager(this); } }
        public IJTXSpatialNotificationManager SpatialNotificationManager { get { return this; } }

        public void LogMessage(int level, int code, string message)
        {
            Execute("INSERT INTO JTX_LOG (LEVEL, CODE, MESSAGE) VALUES (@p0, @p1, @p2)", level, code, message);
        }

        /// <summary>The data workspaces, read once until InvalidateDataWorkspaceNames.</summary>
        public List<IJTXWorkspaceConfiguration> DataWorkspaces
        {
            get
            {
                if (m_dataWorkspaces == null)
                {
                    m_dataWorkspaces = new List<IJTXWorkspaceConfiguration>();
                    foreach (DataRow row in Select("SELECT DATABASE_ID, NAME, INDIVIDUAL_LOGINS FROM JTX_DATA_WORKSPACES ORDER BY NAME").Rows)
                        m_dataWorkspaces.Add(new JTXWorkspaceConfiguration(this, (string)row[0], (string)row[1], Convert.ToInt32(row[2]) != 0));
                }
                return m_dataWorkspaces;
            }
        }

        public void InvalidateDataWorkspaceNames()
        {
            m_dataWorkspaces = null;
        }

        public IJTXChangeRuleSet ChangeRules
        {
            get
            {
                return new JTXSet<IJTXChangeRule>(Select("SELECT NAME, DESCRIPTION, NOTIFIER FROM JTX_CHANGE_RULES ORDER BY NAME").Rows
                    .Cast<DataRow>().Select(r => (IJTXChangeRule)new JTXChangeRule(this, (string)r[0], (string)r[1], (string)r[2])));
            }
        }

        /// <summary>Rows as results XML: the fields with their descriptions, then each row's values.</summary>
        internal static string ResultsXML(DataTable table, string fieldNames, string fieldDescriptions)
        {
            string[] names = (fieldNames ?? "").Split(',').Select(s => s.Trim()).ToArray();
            string[] descs = (fieldDescriptions ?? "").Split(',').Select(s => s.Trim()).ToArray();
            XElement fields = new XElement("Fields");
            for (int i = 0; i < table.Columns.Count; i++)
            {
                string name = i < names.Length && names.Length == table.Columns.Count ? names[i] : table.Columns[i].Caption;
                string desc = i < descs.Length && descs[i] != "" ? descs[i] : name;
                fields.Add(new XElement("Field", new XAttribute("Name", name), new XAttribute("Description", desc)));
            }
            XElement rows = new XElement("Rows", table.Rows.Cast<DataRow>().Select(r =>
                new XElement("Row", r.ItemArray.Select(v => new XElement("Value", Convert.ToString(v))))));
            return new XElement("Results", fields, rows).ToString();
        }
    }

    /// <summary>A list that the job library hands out as a set with Count and an indexer.</summary>
    internal class JTXSet<T> : List<T>, IJTXJobSet, IJTXNotificationTypeSet, IJTXChangeRuleSet
    {
        internal JTXSet(IEnumerable<T> items) : base(items) { }
        IJTXJob IJTXJobSet.this[int index] { get { return (IJTXJob)this[index]; } }
        IJTXNotificationType IJTXNotificationTypeSet.this[int index] { get { return (IJTXNotificationType)this[index]; } }
        IJTXChangeRule IJTXChangeRuleSet.this[int index] { get { return (IJTXChangeRule)this[index]; } }
    }

    internal class JTXQuery : IJTXQuery
    {
        private readonly JTXDatabase m_db;
        /// <summary>Values that the where clause names as @parameters.</summary>
        internal readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        internal JTXQuery(JTXDatabase db) { m_db = db; }

        public string Tables { get; set; }
        public string FieldNames { get; set; }
        public string FieldDescriptions { get; set; }
        public string WhereClause { get; set; }

        /// <summary>Runs SELECT fields FROM tables WHERE clause; a clause the database rejects throws.</summary>
        public string EvaluateXML()
        {
            string sql = "SELECT " + FieldNames + " FROM " + Tables;
            if (!string.IsNullOrEmpty(WhereClause))
                sql += " WHERE " + WhereClause;
            return JTXDatabase.ResultsXML(m_db.Select(sql, Parameters), FieldNames, FieldDescriptions);
        }
    }

    /// <summary>
    /// Databases here are the .db files of DataFolder, and the active one is named in active.txt;
    /// the real manager keeps a list of registered database connections instead.
    /// </summary>
    public class JTXDatabaseConnectionManagerClass : IJTXDatabaseConnectionManager
    {
        /// <summary>The data folder that holds the job databases; the host sets it at start.</summary>
        public static string DataFolder = "data";

        private static string ActiveFile { get { return Path.Combine(DataFolder, "active.txt"); } }

        internal static string PathOf(string alias)
        {
            return Path.Combine(DataFolder, alias + ".db");
        }

        public string[] DatabaseNames
        {
            get
            {
                return Directory.GetFiles(DataFolder, "*.db").Select(Path.GetFileNameWithoutExtension).OrderBy(s => s).ToArray();
            }
        }

        public string ActiveDatabaseName
        {
            get
            {
                string name = File.Exists(ActiveFile) ? File.ReadAllText(ActiveFile).Trim() : "";
                return File.Exists(PathOf(name)) ? name : DatabaseNames.FirstOrDefault();
            }
        }

        public void SetActiveDatabase(string alias)
        {
            if (string.IsNullOrEmpty(alias) || !File.Exists(PathOf(alias)))
                throw new ArgumentException("No job database has the alias " + alias);
            File.WriteAllText(ActiveFile, alias);
        }

        public IJTXDatabaseConnection GetConnection(string alias)
        {
            return new JTXDatabaseConnection(new JTXDatabase(PathOf(alias)));
        }
    }

    public class JTXDatabaseManagerClass : IJTXDatabaseManager
    {
        public IJTXDatabase GetActiveDatabase(bool refresh)
        {
            return new JTXDatabase(JTXDatabaseConnectionManagerClass.PathOf(new JTXDatabaseConnectionManagerClass().ActiveDatabaseName));
        }
    }

    internal class JTXDatabaseConnection : IJTXDatabaseConnection
    {
        private readonly JTXDatabase m_db;
        internal JTXDatabaseConnection(JTXDatabase db) { m_db = db; }
        public int DataWorkspaceCount { get { return m_db.DataWorkspaces.Count; } }
        public IJTXWorkspaceConfiguration get_DataWorkspace(int index) { return m_db.DataWorkspaces[index]; }
    }

    internal class JTXWorkspaceConfiguration : IJTXWorkspaceConfiguration, IJTXDataWorkspaceName
    {
        private readonly JTXDatabase m_db;
        private readonly List<IJTXWorkspaceLogin> m_logins = new List<IJTXWorkspaceLogin>();

        internal JTXWorkspaceConfiguration(JTXDatabase db, string id, string name, bool individualLogins)
        {
            m_db = db;
            DatabaseID = id;
            Name = name;
            IndividualLogins = individualLogins;
            foreach (DataRow row in db.Select("SELECT JTX_USER, DB_USER, DB_PASSWORD FROM JTX_WORKSPACE_LOGINS WHERE DATABASE_ID = @p0", id).Rows)
                m_logins.Add(new JTXWorkspaceLogin((string)row[0]) { UserName = (string)row[1], Password = (string)row[2] });
        }

        public string DatabaseID { get; private set; }
        public string Name { get; private set; }
        public bool IndividualLogins { get; private set; }
        public int LoginCount { get { return m_logins.Count; } }
        public IJTXWorkspaceLogin get_Login(int index) { return m_logins[index]; }

        public IJTXWorkspaceLogin AddLogin(string jtxUserName, string userName, string password)
        {
            JTXWorkspaceLogin login = new JTXWorkspaceLogin(jtxUserName) { UserName = userName, Password = password };
            m_logins.Add(login);
            return login;
        }

        /// <summary>Writes the logins; a database that can't be written throws a COMException.</summary>
        public void Store()
        {
            List<object[]> statements = new List<object[]>();
            statements.Add(new object[] { "DELETE FROM JTX_WORKSPACE_LOGINS WHERE DATABASE_ID = @p0", DatabaseID });
            foreach (IJTXWorkspaceLogin l in m_logins)
                statements.Add(new object[] { "INSERT INTO JTX_WORKSPACE_LOGINS (DATABASE_ID, JTX_USER, DB_USER, DB_PASSWORD) VALUES (@p0, @p1, @p2, @p3)", DatabaseID, l.JTXUserName, l.UserName, l.Password });
            m_db.Execute(statements.ToArray());
        }
    }

    internal class JTXWorkspaceLogin : IJTXWorkspaceLogin
    {
        internal JTXWorkspaceLogin(string jtxUserName) { JTXUserName = jtxUserName; }
        public string JTXUserName { get; private set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    internal class JTXConfiguration : IJTXConfiguration, IJTXNotificationConfiguration
    {
        private readonly JTXDatabase m_db;
        internal JTXConfiguration(JTXDatabase db) { m_db = db; }

        /// <summary>Null for a user that the database doesn't register.</summary>
        public IJTXUser GetUser(string userName)
        {
            DataTable t = m_db.Select("SELECT USERNAME, FULL_NAME, EMAIL FROM JTX_USERS WHERE UPPER(USERNAME) = UPPER(@p0)", userName);
            if (t.Rows.Count == 0)
                return null;
            return new JTXUser(m_db, (string)t.Rows[0][0]) { FullName = Convert.ToString(t.Rows[0][1]), Email = Convert.ToString(t.Rows[0][2]) };
        }

        internal List<string> GetPrivileges(string userName)
        {
            return m_db.Select("SELECT PRIVILEGE FROM JTX_PRIVILEGES WHERE UPPER(USERNAME) = UPPER(@p0)", userName)
                .Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
        }

        internal List<string> GetNames(string table)
        {
            return m_db.Select("SELECT NAME FROM " + table + " ORDER BY NAME").Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
        }

        internal IJTXActivityType GetActivityType(string name)
        {
            DataTable t = m_db.Select("SELECT NAME, MESSAGE FROM JTX_ACTIVITY_TYPES WHERE NAME = @p0", name);
            return t.Rows.Count == 0 ? null : new JTXActivityType((string)t.Rows[0][0], Convert.ToString(t.Rows[0][1]));
        }

        public IJTXNotificationTypeSet NotificationTypes
        {
            get
            {
                return new JTXSet<IJTXNotificationType>(m_db.Select("SELECT TYPE, SUBJECT FROM JTX_NOTIFICATION_TYPES ORDER BY TYPE").Rows
                    .Cast<DataRow>().Select(r => (IJTXNotificationType)new JTXNotificationType(m_db, (string)r[0], (string)r[1])));
            }
        }
    }

    internal class JTXUser : IJTXUser
    {
        private readonly JTXDatabase m_db;
        internal JTXUser(JTXDatabase db, string userName) { m_db = db; UserName = userName; }
        public string UserName { get; private set; }
        public string FullName { get; set; }
        public string Email { get; set; }

        internal void Store()
        {
            m_db.Execute("UPDATE JTX_USERS SET FULL_NAME = @p0, EMAIL = @p1 WHERE USERNAME = @p2", FullName, Email, UserName);
        }
    }

    internal class JTXActivityType : IJTXActivityType
    {
        internal JTXActivityType(string name, string message) { Name = name; Message = message; }
        public string Name { get; private set; }
        public string Message { get; private set; }
    }

    internal class JTXNotificationType : IJTXNotificationType
    {
        private readonly JTXDatabase m_db;
        private readonly List<string> m_subscribers;

        internal JTXNotificationType(JTXDatabase db, string type, string subject)
        {
            m_db = db;
            Type = type;
            SubjectTemplate = subject;
            m_subscribers = db.Select("SELECT EMAIL FROM JTX_NOTIFICATION_SUBSCRIBERS WHERE TYPE = @p0", type).Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
        }

        public string Type { get; private set; }
        public string SubjectTemplate { get; private set; }
        public string[] Subscribers { get { return m_subscribers.ToArray(); } }

        public void Subscribe(string email)
        {
            if (!m_subscribers.Contains(email, StringComparer.OrdinalIgnoreCase))
                m_subscribers.Add(email);
        }

        public void UnSubscribe(string email)
        {
            m_subscribers.RemoveAll(s => string.Equals(s, email, StringComparison.OrdinalIgnoreCase));
        }

        public void Store()
        {
            m_db.Execute(SubscriberStatements("JTX_NOTIFICATION_SUBSCRIBERS", "TYPE", Type, m_subscribers));
        }

        internal static object[][] SubscriberStatements(string table, string keyColumn, string key, IEnumerable<string> emails)
        {
            List<object[]> statements = new List<object[]>();
            statements.Add(new object[] { "DELETE FROM " + table + " WHERE " + keyColumn + " = @p0", key });
            foreach (string email in emails)
                statements.Add(new object[] { "INSERT INTO " + table + " (" + keyColumn + ", EMAIL) VALUES (@p0, @p1)", key, email });
            return statements.ToArray();
        }
    }

    internal class JTXChangeRule : IJTXChangeRule, IJTXEmailSpatialNotifier
    {
        private readonly JTXDatabase m_db;
        private readonly StrArrayClass m_subscribers = new StrArrayClass();
        private readonly bool m_emailNotifier;

        internal JTXChangeRule(JTXDatabase db, string name, string description, string notifier)
        {
            m_db = db;
            Name = name;
            Description = description;
            m_emailNotifier = notifier == "EMAIL";
            foreach (DataRow r in db.Select("SELECT EMAIL FROM JTX_RULE_SUBSCRIBERS WHERE RULE_NAME = @p0", name).Rows)
                m_subscribers.Add((string)r[0]);
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
        /// <summary>The rule's e-mail notifier; null for a rule that notifies otherwise.</summary>
        public object Notifier { get { return m_emailNotifier ? this : null; } }
        public IStringArray Subscribers { get { return m_subscribers; } }

        public void Store()
        {
            m_db.Execute(JTXNotificationType.SubscriberStatements("JTX_RULE_SUBSCRIBERS", "RULE_NAME", Name, m_subscribers.Items));
        }
    }

    internal class JTXTransactionManager : IJTXTransactionManager
    {
        private readonly JTXDatabase m_db;
        internal JTXTransactionManager(JTXDatabase db) { m_db = db; }

        /// <summary>The logged transactions that the filter's where clause matches; all for a null filter.</summary>
        public IJTXTransactionSet GetLoggedTransactions(IQueryFilter filter)
        {
            string sql = "SELECT " + (filter == null ? "*" : filter.SubFields) + " FROM JTX_TRANSACTIONS";
            if (filter != null && !string.IsNullOrEmpty(filter.WhereClause))
                sql += " WHERE " + filter.WhereClause;
            DataTable t = m_db.Select(sql + " ORDER BY TRANSACTION_ID");
            List<JTXTransaction> list = new List<JTXTransaction>();
            foreach (DataRow row in t.Rows)
            {
                XElement x = new XElement("Transaction");
                for (int i = 0; i < t.Columns.Count; i++)
                    x.Add(new XElement(t.Columns[i].Caption, Convert.ToString(row[i])));
                list.Add(new JTXTransaction(Convert.ToInt32(x.Element("TRANSACTION_ID").Value), x));
            }
            return new JTXTransactionSet(list);
        }
    }

    internal class JTXTransaction : IJTXTransaction
    {
        internal readonly XElement Element;
        internal JTXTransaction(int id, XElement element) { ID = id; Element = element; }
        public int ID { get; private set; }
        public string XML { get { return Element.ToString(); } }
    }

    internal class JTXTransactionSet : IJTXTransactionSet
    {
        private readonly List<JTXTransaction> m_list;
        private int m_next;
        internal JTXTransactionSet(List<JTXTransaction> list) { m_list = list; }
        public string XML { get { return new XElement("Transactions", m_list.Select(t => t.Element)).ToString(); } }
        public IJTXTransaction Next() { return m_next < m_list.Count ? m_list[m_next++] : null; }
    }
}
