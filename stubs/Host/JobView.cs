// The stand-in host program's job view (not the product): the results list, the job panels in
// panes, undo and redo of property edits, and the contents panel of queries.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;

namespace JobHost
{
    public class JobViewPanel : UserControl, IJTXJobViewPanel, IJTXDockableWindowView
    {
        private class Edit { public JTXJob Job; public string Field, Old, New; }

        private readonly ListView m_list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = true, HideSelection = false, Name = "Results" };
        private readonly subpanelWorkflow m_workflow = new subpanelWorkflow { Dock = DockStyle.Fill };
        private readonly JobPropertiesPanel m_properties;
        private readonly List<IJTXSubViewArea> m_areas;
        private readonly Dictionary<int, JTXJob> m_jobs = new Dictionary<int, JTXJob>();
        private readonly HashSet<JTXJob> m_edited = new HashSet<JTXJob>();
        private readonly Stack<Edit> m_undo = new Stack<Edit>(), m_redo = new Stack<Edit>();
        private bool m_typing;
        private IJTXQueryResults m_results;

        public JobViewPanel()
        {
            m_properties = new JobPropertiesPanel(this) { Dock = DockStyle.Fill };
            SubViewPane list = new SubViewPane("Job list", m_list, true, DockStyle.Fill);
            SubViewPane workflow = new SubViewPane("Workflow", m_workflow, false, DockStyle.Left);
            SubViewPane properties = new SubViewPane("Job properties", m_properties, false, DockStyle.Fill);
            m_areas = new List<IJTXSubViewArea>
            {
                new SubViewArea(list),
                new SubViewArea(new SubViewGroup(workflow, properties))
            };
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(list.Box);
            split.Panel2.Controls.Add(properties.Box);
            split.Panel2.Controls.Add(workflow.Box);
            Controls.Add(split);
            Load += delegate { split.SplitterDistance = 280; };
            m_list.SelectedIndexChanged += delegate { ShowJob(); };
        }

        public List<IJTXSubViewArea> Areas { get { return m_areas; } }
        public List<IJTXJobPanel> JobPanels { get { return new List<IJTXJobPanel> { m_workflow, m_properties }; } }
        public ListView ResultsList { get { return m_list; } }
        public IJTXQueryResults JobResults { get { return m_results; } }

        private JTXJob Job(int id)
        {
            JTXJob job;
            if (!m_jobs.TryGetValue(id, out job))
                m_jobs[id] = job = (JTXJob)((MainForm)ParentForm).CurrentDatabase.JobManager.GetJob(id);
            return job;
        }

        public List<IJTXJob> SelectedJobs
        {
            get { return m_list.SelectedItems.Cast<ListViewItem>().Select(i => (IJTXJob)Job((int)i.Tag)).ToList(); }
        }

        /// <summary>The first selected job, which the job panels show.</summary>
        private JTXJob Current { get { return m_list.SelectedItems.Count == 0 ? null : Job((int)m_list.SelectedItems[0].Tag); } }

        private void ShowJob()
        {
            m_typing = false;
            foreach (IJTXJobPanel panel in JobPanels)
                panel.SetJob(Current);
        }

        /// <summary>Lists the results; jobs without unsaved edits are read again.</summary>
        public void SetJobResults(IJTXQueryResults results)
        {
            m_results = results;
            foreach (int id in m_jobs.Keys.ToList())
                if (!m_edited.Contains(m_jobs[id])) m_jobs.Remove(id);
            JTXQueryResults r = (JTXQueryResults)results;
            m_list.BeginUpdate();
            m_list.Items.Clear();
            m_list.Columns.Clear();
            foreach (string heading in r.Headings.Skip(1))
                m_list.Columns.Add(heading, 120);
            foreach (string[] row in r.Rows)
                m_list.Items.Add(new ListViewItem(row.Skip(1).ToArray()) { Tag = Convert.ToInt32(row[0]) });
            m_list.EndUpdate();
            ShowJob();
        }

        /// <summary>Forgets the jobs and edits of the database that was current.</summary>
        public void Clear()
        {
            m_jobs.Clear();
            m_edited.Clear();
            m_undo.Clear();
            m_redo.Clear();
            m_list.Items.Clear();
            m_results = null;
            ShowJob();
        }

        #region Edits
        /// <summary>Records an edit of a job's property; typing on in one field makes one edit.</summary>
        internal void RecordEdit(JTXJob job, string field, string oldValue, string newValue)
        {
            if (m_typing && m_undo.Count > 0 && m_undo.Peek().Job == job && m_undo.Peek().Field == field)
                m_undo.Peek().New = newValue;
            else
                m_undo.Push(new Edit { Job = job, Field = field, Old = oldValue, New = newValue });
            m_typing = true;
            m_redo.Clear();
            Apply(job, field, newValue);
        }

        private void Apply(JTXJob job, string field, string value)
        {
            if (field == "Name") job.Name = value; else job.Description = value;
            m_edited.Add(job);
            if (job == Current) m_properties.RefreshJob();
        }

        public bool CanUndo { get { return m_undo.Count > 0; } }
        public bool CanRedo { get { return m_redo.Count > 0; } }

        public void Undo()
        {
            Edit e = m_undo.Pop();
            m_redo.Push(e);
            m_typing = false;
            Apply(e.Job, e.Field, e.Old);
        }

        public void Redo()
        {
            Edit e = m_redo.Pop();
            m_undo.Push(e);
            m_typing = false;
            Apply(e.Job, e.Field, e.New);
        }

        public bool IsDirty { get { return Current != null && m_edited.Contains(Current); } }
        public bool CanSave { get { return IsDirty; } }

        public void Save()
        {
            Store(Current);
        }

        public void SaveAll()
        {
            foreach (JTXJob job in m_edited.ToList())
                Store(job);
        }

        /// <summary>Stores a job's edits; a store that fails leaves the edits unsaved.</summary>
        private void Store(JTXJob job)
        {
            m_typing = false;
            job.Store();
            m_edited.Remove(job);
        }
        #endregion
    }

    /// <summary>The selected job's properties; name and description can be edited.</summary>
    public class JobPropertiesPanel : UserControl, IJTXJobPanel
    {
        private readonly JobViewPanel m_view;
        private readonly TextBox m_name = new TextBox { Name = "JobName", Width = 300 };
        private readonly TextBox m_description = new TextBox { Name = "Description", Multiline = true, Width = 300, Height = 60 };
        private readonly Label m_info = new Label { Name = "Info", AutoSize = true };
        private JTXJob m_job;
        private bool m_showing;

        public JobPropertiesPanel(JobViewPanel view)
        {
            m_view = view;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
            panel.Controls.AddRange(new Control[] { m_info, new Label { Text = "Name", AutoSize = true }, m_name, new Label { Text = "Description", AutoSize = true }, m_description });
            Controls.Add(panel);
            m_name.TextChanged += delegate { Edited("Name", m_job == null ? null : m_job.Name, m_name.Text); };
            m_description.TextChanged += delegate { Edited("Description", m_job == null ? null : m_job.Description, m_description.Text); };
        }

        private void Edited(string field, string oldValue, string newValue)
        {
            if (!m_showing && m_job != null)
                m_view.RecordEdit(m_job, field, oldValue, newValue);
        }

        public void SetJob(IJTXJob job)
        {
            m_job = (JTXJob)job;
            RefreshJob();
        }

        public void RefreshJob()
        {
            m_showing = true;
            Enabled = m_job != null;
            m_info.Text = m_job == null ? "" : string.Format("Job {0}, assigned to {1}, stage {2}, status {3}",
                m_job.ID, m_job.AssignedTo, m_job.Stage.ToString().Replace("jtxJobStage", ""), m_job.Status);
            m_name.Text = m_job == null ? "" : m_job.Name;
            m_description.Text = m_job == null ? "" : m_job.Description;
            m_showing = false;
        }
    }

    /// <summary>A pane of the job view: a control in a box that can be hidden unless locked.</summary>
    internal class SubViewPane : IJTXSubViewPane, IJTXSubViewControlPane
    {
        public readonly GroupBox Box;
        private bool m_visible = true;

        public SubViewPane(string text, Control control, bool locked, DockStyle dock)
        {
            Box = new GroupBox { Text = text, Dock = dock, Width = 320, Name = text };
            Box.Controls.Add(control);
            Locked = locked;
        }

        public string Text { get { return Box.Text; } }
        public bool Locked { get; private set; }
        public bool Visible { get { return m_visible; } set { m_visible = Box.Visible = value; } }
    }

    internal class SubViewGroup : IJTXSubViewPane, IJTXSubViewGroup
    {
        public SubViewGroup(params IJTXSubViewPane[] panes) { Panes = panes; }
        public string Text { get { return "Job details"; } }
        public IJTXSubViewPane[] Panes { get; private set; }
    }

    internal class SubViewArea : IJTXSubViewArea
    {
        public SubViewArea(params IJTXSubViewPane[] panes) { Panes = panes; }
        public IJTXSubViewPane[] Panes { get; private set; }
    }

    /// <summary>The queries of the current database; picking one runs it into the job view.</summary>
    public class ContentsPanel : UserControl, IJTXJobContentsPanel
    {
        private readonly MainForm m_app;
        private readonly ListBox m_queries = new ListBox { Dock = DockStyle.Fill, Name = "Queries" };
        private bool m_adding;

        public ContentsPanel(MainForm app)
        {
            m_app = app;
            Controls.Add(m_queries);
            m_queries.SelectedIndexChanged += delegate { if (m_queries.SelectedItem != null && !m_adding) Run((TempJobQuery)m_queries.SelectedItem); };
        }

        public ListBox Queries { get { return m_queries; } }

        /// <summary>The database's own queries, the first of them run.</summary>
        public void Reset()
        {
            m_queries.Items.Clear();
            IJTXDatabase db = m_app.CurrentDatabase;
            m_queries.Items.Add(new TempJobQuery(JobQueries.Create(db, "")) { Name = "All jobs" });
            m_queries.Items.Add(new TempJobQuery(JobQueries.Create(db, "UPPER(ASSIGNED_TO) = UPPER(@v0)", ConfigurationCache.GetCurrentSystemUser())) { Name = "My jobs" });
            m_queries.SelectedIndex = 0;
        }

        /// <summary>Lists a query whose results the view shows already, as the current one.</summary>
        public void AddSearchQuery(TempJobQuery query, string folder)
        {
            m_adding = true;
            m_queries.SelectedIndex = m_queries.Items.Add(query);
            m_adding = false;
        }

        private void Run(TempJobQuery query)
        {
            JTXQueryResults results = JobQueries.Show(m_app, query.Query);
            m_app.StatusMessage = query.Name + ": " + results.JobIDs.Count + " jobs";
        }
    }
}
