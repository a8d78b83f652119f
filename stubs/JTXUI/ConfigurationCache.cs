// Stand-in for the host program's configuration cache and query results (not the product).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI.Forms;

namespace ESRI.ArcGIS.JTXUI
{
    /// <summary>The current database's configuration for the person running the program.</summary>
    public static class ConfigurationCache
    {
        private static JTXDatabase s_db;
        private static List<string> s_privileges = new List<string>();
        private static IJTXUser s_user;

        public static bool AutoFitWorkflow { get; set; }
        public static bool AutoSelectCurrentStep { get; set; }
        public static bool AutoStatusAssign { get; set; }
        public static bool AutoCommitWorkflow { get; set; }

        public static bool IsInitialized { get { return s_db != null; } }

        public static void InitializeCache(IJTXDatabase database)
        {
            JTXConfiguration config = new JTXConfiguration((JTXDatabase)database);
            s_user = config.GetUser(GetCurrentSystemUser());
            s_privileges = config.GetPrivileges(GetCurrentSystemUser());
            s_db = (JTXDatabase)database;
            AutoStatusAssign = Convert.ToString(s_db.Scalar("SELECT VALUE FROM JTX_SETTINGS WHERE NAME = @p0", "AutoStatusAssign")) == "1";
        }

        public static void InvalidateCache()
        {
            s_db = null;
            s_user = null;
            s_privileges = new List<string>();
        }

        public static List<string> GetPrivileges() { return s_privileges; }
        public static bool HasPrivilege(string privilege) { return s_privileges.Contains(privilege); }
        public static bool CurrentUserHasPrivilege(string privilege) { return HasPrivilege(privilege); }

        /// <summary>The login of the person running the program.</summary>
        public static string GetCurrentSystemUser() { return Environment.UserName; }

        public static IJTXUser GetCurrentJTXUser() { return s_user; }

        /// <summary>Null for a name the database has no activity type for.</summary>
        public static IJTXActivityType GetActivityType(string name)
        {
            return new JTXConfiguration(s_db).GetActivityType(name);
        }

        public static IJTXDataWorkspaceSelector GetDataWorkspaceSelector(bool refresh)
        {
            return new DataWorkspaceSelector();
        }
    }

    /// <summary>Results XML in, the jobs' ids out.</summary>
    public class JTXQueryResults : IJTXQueryResults
    {
        public JTXQueryResults(IJTXApplication application) { }

        public string XML { get; set; }

        /// <summary>The distinct values of the first column, in order.</summary>
        public List<int> JobIDs
        {
            get { return Rows.Select(r => Convert.ToInt32(r[0])).Distinct().ToList(); }
        }

        /// <summary>The field descriptions, for column headings.</summary>
        public List<string> Headings
        {
            get { return XElement.Parse(XML).Element("Fields").Elements().Select(f => (string)f.Attribute("Description")).ToList(); }
        }

        public List<string[]> Rows
        {
            get { return XElement.Parse(XML).Element("Rows").Elements().Select(r => r.Elements().Select(v => v.Value).ToArray()).ToList(); }
        }
    }

    /// <summary>A query that the contents panel lists and runs again when picked.</summary>
    public class TempJobQuery
    {
        public TempJobQuery(IJTXQuery query) : this(query, false) { }

        public TempJobQuery(IJTXQuery query, bool isSearch)
        {
            Query = query;
            Name = isSearch ? "Search results" : "Find: " + query.WhereClause;
        }

        public IJTXQuery Query { get; private set; }
        public string Name { get; set; }
        public override string ToString() { return Name; }
    }
}
