// Stand-in for the host's geodatabase library (not the product): tables of a job database's
// SQLite file, opened by name.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    public interface IFeatureWorkspace
    {
        ITable OpenTable(string name);
        IFeatureClass OpenFeatureClass(string name);
    }

    public interface IFeatureWorkspaceManage2
    {
        bool IsRegisteredAsVersioned(IName name);
    }

    public interface IDataset
    {
        string Name { get; }
        IName FullName { get; }
    }

    /// <summary>
    /// Fields here is a list of column names; the real ArcObjects ITable exposes an IFields object
    /// of field definitions.
    /// </summary>
    public interface ITable
    {
        /// <summary>The names of the table's columns, in order.</summary>
        List<string> Fields { get; }
    }

    public interface IFeatureClass : ITable
    {
    }

    public interface IQueryFilter
    {
        string SubFields { get; set; }
        string WhereClause { get; set; }
    }

    public class QueryFilterClass : IQueryFilter
    {
        private string m_subFields = "*";
        public string SubFields { get { return m_subFields; } set { m_subFields = value; } }
        public string WhereClause { get; set; }
    }

    /// <summary>A table or feature class of a job database.</summary>
    internal class DatasetClass : IFeatureClass, IDataset, IName
    {
        private readonly List<string> m_fields;

        internal DatasetClass(string name, List<string> fields)
        {
            Name = name;
            m_fields = fields;
        }

        public string Name { get; private set; }
        public IName FullName { get { return this; } }
        public string NameString { get { return Name; } }
        public List<string> Fields { get { return m_fields; } }
    }

    /// <summary>The workspace of one job database file.</summary>
    internal class SqliteWorkspace : IFeatureWorkspace, IFeatureWorkspaceManage2
    {
        private readonly ESRI.ArcGIS.JTX.JTXDatabase m_db;

        internal SqliteWorkspace(ESRI.ArcGIS.JTX.JTXDatabase db)
        {
            m_db = db;
        }

        public ITable OpenTable(string name)
        {
            List<string> fields = new List<string>();
            foreach (System.Data.DataRow row in m_db.Select("SELECT name FROM pragma_table_info(@p0)", name).Rows)
                fields.Add((string)row[0]);
            // A missing table throws an ArgumentException in this stub, where ArcObjects raises a
            // COMException.
            if (fields.Count == 0)
                throw new ArgumentException("The database has no table named " + name);
            return new DatasetClass(name, fields);
        }

        public IFeatureClass OpenFeatureClass(string name)
        {
            return (IFeatureClass)OpenTable(name);
        }

        public bool IsRegisteredAsVersioned(IName name)
        {
            // Versioning is read from the job file's JTX_VERSIONED table, not from the
            // geodatabase's own version registration.
            return Convert.ToInt32(m_db.Scalar("SELECT COUNT(*) FROM JTX_VERSIONED WHERE DATASET = @p0", name.NameString)) > 0;
        }
    }
}
