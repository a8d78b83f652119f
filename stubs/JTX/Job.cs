// Stand-in for the host's job library (not the product): jobs, their workflow steps and history,
// read from and written to the job database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTX
{
    /// <summary>One step of a job's workflow.</summary>
    public class JTXStep
    {
        public int Order;
        public string Name;
        public bool AutoRun;
        public bool Done;
    }

    public class JTXJob : IJTXJob4, IJTXJobHolds
    {
        private const string Columns = "JOB_ID, JOB_NAME, JOB_TYPE_ID, ASSIGNED_TO, ASSIGNED_TYPE, STAGE, DESCRIPTION, PARENT_JOB, STATUS";
        private readonly JTXDatabase m_db;

        private JTXJob(JTXDatabase db, DataRow r)
        {
            m_db = db;
            ID = Convert.ToInt32(r[0]);
            Name = Convert.ToString(r[1]);
            JobTypeID = Convert.ToInt32(r[2]);
            AssignedTo = Convert.ToString(r[3]);
            AssignedType = (jtxAssignmentType)Convert.ToInt32(r[4]);
            Stage = (jtxJobStage)Convert.ToInt32(r[5]);
            Description = Convert.ToString(r[6]);
            ParentJob = r[7] is DBNull ? 0 : Convert.ToInt32(r[7]);
            Status = Convert.ToString(r[8]);
        }

        internal static JTXJob Load(JTXDatabase db, int id)
        {
            DataTable t = db.Select("SELECT " + Columns + " FROM JTX_JOBS WHERE JOB_ID = @p0", id);
            if (t.Rows.Count == 0)
                throw new ArgumentException("No job has the id " + id);
            return new JTXJob(db, t.Rows[0]);
        }

        public int ID { get; private set; }
        public string Name { get; set; }
        public int JobTypeID { get; private set; }
        public string AssignedTo { get; set; }
        public jtxAssignmentType AssignedType { get; set; }
        public jtxJobStage Stage { get; private set; }
        public string Description { get; set; }
        public int ParentJob { get; private set; }
        public string Status { get; set; }
        public IJTXDatabase Database { get { return m_db; } }

        public int[] ChildJobs
        {
            get
            {
                return m_db.Select("SELECT JOB_ID FROM JTX_JOBS WHERE PARENT_JOB = @p0 ORDER BY JOB_ID", ID).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();
            }
        }

        public List<string> Holds
        {
            get
            {
                return m_db.Select("SELECT COMMENTS FROM JTX_HOLDS WHERE JOB_ID = @p0 AND ACTIVE = 1", ID).Rows.Cast<DataRow>().Select(r => Convert.ToString(r[0])).ToList();
            }
        }

        /// <summary>A job can close while it is open and has no active hold.</summary>
        public bool CanClose()
        {
            return Stage != jtxJobStage.jtxJobStageClosed && Holds.Count == 0;
        }

        public void Close()
        {
            if (!CanClose())
                throw new InvalidOperationException("Job " + ID + " can't be closed.");
            SetStage(jtxJobStage.jtxJobStageClosed);
        }

        public void Reopen()
        {
            if (Stage != jtxJobStage.jtxJobStageClosed)
                throw new InvalidOperationException("Job " + ID + " is not closed.");
            SetStage(Steps.Any(s => s.Done) ? jtxJobStage.jtxJobStageWorking : jtxJobStage.jtxJobStageReady);
        }

        private void SetStage(jtxJobStage stage)
        {
            m_db.Execute("UPDATE JTX_JOBS SET STAGE = @p0 WHERE JOB_ID = @p1", (int)stage, ID);
            Stage = stage;
        }

        /// <summary>Writes the job's editable properties.</summary>
        public void Store()
        {
            m_db.Execute("UPDATE JTX_JOBS SET JOB_NAME = @p0, ASSIGNED_TO = @p1, ASSIGNED_TYPE = @p2, DESCRIPTION = @p3, STATUS = @p4 WHERE JOB_ID = @p5",
                Name, AssignedTo, (int)AssignedType, Description, Status, ID);
        }

        public void LogJobAction(IJTXActivityType activityType, IPropertySet properties, string comment)
        {
            string message = activityType.Message;
            if (properties != null && properties.Count > 0)
                message += " (" + properties + ")";
            if (!string.IsNullOrEmpty(comment))
                message += ": " + comment;
            m_db.Execute("INSERT INTO JTX_HISTORY (JOB_ID, ACTIVITY, MESSAGE, USERNAME, ENTRY_DATE) VALUES (@p0, @p1, @p2, @p3, @p4)",
                ID, activityType.Name, message, Environment.UserName, DateTime.Now.ToString("s"));
        }

        #region Workflow
        /// <summary>The job's steps in order; the current step is the first one not done.</summary>
        public List<JTXStep> Steps
        {
            get
            {
                return m_db.Select("SELECT STEP_ORDER, NAME, AUTO_RUN, DONE FROM JTX_JOB_STEPS WHERE JOB_ID = @p0 ORDER BY STEP_ORDER", ID).Rows.Cast<DataRow>()
                    .Select(r => new JTXStep { Order = Convert.ToInt32(r[0]), Name = (string)r[1], AutoRun = Convert.ToInt32(r[2]) != 0, Done = Convert.ToInt32(r[3]) != 0 }).ToList();
            }
        }

        public JTXStep CurrentStep
        {
            get { return Stage == jtxJobStage.jtxJobStageClosed ? null : Steps.FirstOrDefault(s => !s.Done); }
        }

        /// <summary>Marks the current step done; after the last one the job is done working.</summary>
        public void CompleteCurrentStep()
        {
            JTXStep step = CurrentStep;
            m_db.Execute("UPDATE JTX_JOB_STEPS SET DONE = 1 WHERE JOB_ID = @p0 AND STEP_ORDER = @p1", ID, step.Order);
            SetStage(CurrentStep == null ? jtxJobStage.jtxJobStageDoneWorking : jtxJobStage.jtxJobStageWorking);
        }

        /// <summary>The job type's steps afresh, none of them done.</summary>
        public void RecreateWorkflow(bool autoCommit)
        {
            m_db.Execute(new object[] { "DELETE FROM JTX_JOB_STEPS WHERE JOB_ID = @p0", ID },
                new object[] { "INSERT INTO JTX_JOB_STEPS (JOB_ID, STEP_ORDER, NAME, AUTO_RUN, DONE) SELECT @p0, STEP_ORDER, NAME, AUTO_RUN, 0 FROM JTX_STEPS WHERE JOB_TYPE_ID = @p1", ID, JobTypeID });
        }
        #endregion

        internal XElement ToXml()
        {
            DataTable t = m_db.Select("SELECT * FROM JTX_JOBS WHERE JOB_ID = @p0", ID);
            return new XElement("Job", t.Columns.Cast<DataColumn>().Select(c => new XElement(c.Caption, Convert.ToString(t.Rows[0][c]))));
        }
    }

    internal class JTXJobManager : IJTXJobManager2
    {
        private readonly JTXDatabase m_db;
        internal JTXJobManager(JTXDatabase db) { m_db = db; }

        public IJTXJob GetJob(int id) { return JTXJob.Load(m_db, id); }

        public IJTXJobSet GetJobs(ref int[] ids)
        {
            return new JTXSet<IJTXJob>(ids.Select(GetJob));
        }

        /// <summary>Stores a new job of the type, assigned to the person running the program, with
        /// the type's workflow.</summary>
        public IJTXJob CreateJob(int jobTypeId, string name, string description, int parentJobId)
        {
            m_db.Execute("INSERT INTO JTX_JOBS (JOB_NAME, JOB_TYPE_ID, ASSIGNED_TO, ASSIGNED_TYPE, STAGE, START_DATE, DESCRIPTION, PARENT_JOB, STATUS) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, '')",
                name, jobTypeId, Environment.UserName, (int)jtxAssignmentType.jtxAssignmentTypeUser, (int)jtxJobStage.jtxJobStageReady,
                DateTime.Today.ToString("yyyy-MM-dd"), description, parentJobId > 0 ? (object)parentJobId : null);
            JTXJob job = JTXJob.Load(m_db, (int)m_db.LastId("JTX_JOBS"));
            job.RecreateWorkflow(false);
            return job;
        }

        /// <summary>Jobs whose id, name, description or assignee holds the text.</summary>
        public string SearchJobs(string text, out IJTXQuery query)
        {
            JTXQuery q = new JTXQuery(m_db);
            q.Tables = "JTX_JOBS";
            q.FieldNames = "JOB_ID, JOB_ID, JOB_NAME, ASSIGNED_TO, START_DATE, DUE_DATE, DESCRIPTION";
            q.WhereClause = "CAST(JOB_ID AS TEXT) LIKE @text OR JOB_NAME LIKE @text OR DESCRIPTION LIKE @text OR ASSIGNED_TO LIKE @text";
            q.Parameters["@text"] = "%" + text + "%";
            query = q;
            return q.EvaluateXML();
        }
    }

    public class JTXXMLStreamWriter : IJTXXMLStreamWriter
    {
        private readonly XElement m_root = new XElement("JTX");

        /// <summary>Adds the jobs of a job set, or one job, with their fields.</summary>
        public void AddJTXObject(string name, object value)
        {
            IJTXJobSet set = value as IJTXJobSet;
            IEnumerable<IJTXJob> jobs = set != null ? Enumerable.Range(0, set.Count).Select(i => set[i]) : new[] { (IJTXJob)value };
            m_root.Add(new XElement(name, jobs.Select(j => ((JTXJob)j).ToXml())));
        }

        public string XML { get { return m_root.ToString(); } }
    }
}
