// Stand-in for the host program's dialogs (not the product): plain forms built in code, each
// doing the work that src/ hands it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI.Forms;

namespace ESRI.ArcGIS.JTXUI
{
    /// <summary>A dialog of labelled fields over OK and Cancel; OK closes it when Accept agrees.</summary>
    public class StandInDialog : Form
    {
        private readonly TableLayoutPanel m_table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };

        public StandInDialog(string title)
        {
            Text = title;
            Name = GetType().Name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            Button ok = new Button { Text = "OK", Name = "OK" };
            Button cancel = new Button { Text = "Cancel", Name = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += delegate { if (Accept()) DialogResult = DialogResult.OK; };
            AcceptButton = ok;
            CancelButton = cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(m_table);
            Controls.Add(buttons);
        }

        protected T AddField<T>(string label, string name, T control) where T : Control
        {
            control.Name = name;
            if (control.Width < 260) control.Width = 260;
            m_table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            m_table.Controls.Add(control);
            return control;
        }

        /// <summary>Does the dialog's work on OK; false keeps the dialog open.</summary>
        protected virtual bool Accept() { return true; }
    }

    /// <summary>Creates a job of a chosen type, as a child of the given job where there is one.</summary>
    public class frmCreateJobs : StandInDialog
    {
        private readonly IJTXApplication m_app;
        private readonly int m_parentJobId;
        private readonly ComboBox m_type;
        private readonly TextBox m_name, m_description;
        private IJTXJob m_job;

        public frmCreateJobs(IJTXApplication application) : this(application, -1) { }

        public frmCreateJobs(IJTXApplication application, int parentJobId) : base("Create job")
        {
            m_app = application;
            m_parentJobId = parentJobId;
            m_type = AddField("Job type", "JobType", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Value", ValueMember = "Key" });
            m_name = AddField("Name", "JobName", new TextBox());
            m_description = AddField("Description", "Description", new TextBox { Multiline = true, Height = 60 });
            foreach (DataRow r in ((JTXDatabase)application.CurrentDatabase).Select("SELECT JOB_TYPE_ID, NAME FROM JTX_JOB_TYPES ORDER BY JOB_TYPE_ID").Rows)
                m_type.Items.Add(new KeyValuePair<int, string>(Convert.ToInt32(r[0]), (string)r[1]));
            if (m_type.Items.Count > 0) m_type.SelectedIndex = 0;
        }

        protected override bool Accept()
        {
            if (m_name.Text.Trim() == "" || m_type.SelectedItem == null)
                return false;
            m_job = m_app.CurrentDatabase.JobManager.CreateJob(((KeyValuePair<int, string>)m_type.SelectedItem).Key, m_name.Text.Trim(), m_description.Text, m_parentJobId);
            return true;
        }

        /// <summary>Shows the new job in the job view.</summary>
        public void UpdateApplicationQuery()
        {
            JobQueries.Show(m_app, JobQueries.Create(m_app.CurrentDatabase, "JOB_ID = @v0", m_job.ID));
        }
    }

    /// <summary>Shows and, where allowed, edits a user's name and e-mail address.</summary>
    public class frmUser : StandInDialog
    {
        private readonly TextBox m_userName, m_fullName, m_email;

        public frmUser(IJTXDatabase database) : base("User")
        {
            m_userName = AddField("User name", "UserName", new TextBox { ReadOnly = true });
            m_fullName = AddField("Full name", "FullName", new TextBox());
            m_email = AddField("E-mail address", "Email", new TextBox());
        }

        public IJTXUser User { get; set; }

        /// <summary>Shows the user; on OK an editable user is stored.</summary>
        public void ViewEditUser(bool canEdit, bool isNew)
        {
            m_userName.Text = User.UserName;
            m_fullName.Text = User.FullName;
            m_email.Text = User.Email;
            m_fullName.ReadOnly = m_email.ReadOnly = !canEdit;
            ShowDialog();
            if (DialogResult == DialogResult.OK && canEdit)
            {
                User.FullName = m_fullName.Text;
                User.Email = m_email.Text.Trim();
                ((JTXUser)User).Store();
            }
        }
    }

    internal static class JobQueries
    {
        public const string Fields = "JOB_ID, JOB_ID, JOB_NAME, ASSIGNED_TO, START_DATE, DUE_DATE, DESCRIPTION";
        public const string Descriptions = "ID, Job ID, Name, Assigned to, Start date, Due date, Description";

        /// <summary>A query of the jobs table whose where clause takes its values as parameters.</summary>
        public static IJTXQuery Create(IJTXDatabase db, string where, params object[] values)
        {
            JTXQuery q = (JTXQuery)db.CreateQuery();
            q.Tables = "JTX_JOBS";
            q.FieldNames = Fields;
            q.FieldDescriptions = Descriptions;
            q.WhereClause = where;
            for (int i = 0; i < values.Length; i++)
                q.Parameters["@v" + i] = values[i];
            return q;
        }

        /// <summary>Runs a query into the job view and hands back its results.</summary>
        public static JTXQueryResults Show(IJTXApplication app, IJTXQuery query)
        {
            JTXQueryResults results = new JTXQueryResults(app) { XML = query.EvaluateXML() };
            ((IJTXJobViewPanel)app.CurrentView.ViewPanel).SetJobResults(results);
            return results;
        }
    }
}

namespace ESRI.ArcGIS.JTXUI.QueryBuilder
{
    /// <summary>Asks for a where clause on the jobs table; empty when cancelled.</summary>
    public class FindJobForm : StandInDialog
    {
        private readonly TextBox m_where;

        public FindJobForm() : base("Find jobs")
        {
            m_where = AddField("Where clause", "WhereClause", new TextBox { Multiline = true, Height = 60 });
        }

        public string WhereClause { get { return DialogResult == DialogResult.OK ? m_where.Text.Trim() : ""; } }
    }
}

namespace ESRI.ArcGIS.JTXUI.Forms
{
    /// <summary>Chooses a user or a group for an assignment.</summary>
    public class AssignmentControl : UserControl
    {
        private readonly RadioButton m_user = new RadioButton { Text = "User", Name = "User", AutoSize = true };
        private readonly RadioButton m_group = new RadioButton { Text = "Group", Name = "Group", AutoSize = true };
        private readonly RadioButton m_none = new RadioButton { Text = "Unassigned", Name = "Unassigned", AutoSize = true };
        private readonly ComboBox m_assignTo = new ComboBox { Name = "AssignTo", DropDownStyle = ComboBoxStyle.DropDownList, Width = 240 };
        private List<string> m_users = new List<string>(), m_groups = new List<string>();

        public AssignmentControl()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { m_user, m_group, m_none, m_assignTo });
            panel.SetFlowBreak(m_none, true);
            Controls.Add(panel);
            Size = new Size(260, 60);
            m_user.CheckedChanged += delegate { Fill(); };
            m_group.CheckedChanged += delegate { Fill(); };
            m_none.CheckedChanged += delegate { Fill(); };
        }

        /// <summary>Lists every user and group of the database.</summary>
        public void AttachAsOmnipotent(IJTXDatabase database)
        {
            JTXConfiguration config = new JTXConfiguration((JTXDatabase)database);
            m_users = ((JTXDatabase)database).Select("SELECT USERNAME FROM JTX_USERS ORDER BY USERNAME").Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
            m_groups = config.GetNames("JTX_GROUPS");
            m_user.Checked = true;
            Fill();
        }

        private void Fill()
        {
            m_assignTo.Items.Clear();
            m_assignTo.Items.AddRange((m_user.Checked ? m_users : m_group.Checked ? m_groups : new List<string>()).ToArray());
            m_assignTo.Enabled = !m_none.Checked;
        }

        public jtxAssignmentType AssignedType
        {
            get { return m_user.Checked ? jtxAssignmentType.jtxAssignmentTypeUser : m_group.Checked ? jtxAssignmentType.jtxAssignmentTypeGroup : jtxAssignmentType.jtxAssignmentTypeUnassigned; }
            set { (value == jtxAssignmentType.jtxAssignmentTypeUser ? m_user : value == jtxAssignmentType.jtxAssignmentTypeGroup ? m_group : m_none).Checked = true; }
        }

        public string AssignedTo
        {
            get { return m_none.Checked ? "" : Convert.ToString(m_assignTo.SelectedItem); }
            set { m_assignTo.SelectedItem = value; }
        }
    }

    /// <summary>Makes copies of a job with its properties.</summary>
    public class frmCloneJobs : StandInDialog
    {
        private readonly IJTXDatabase m_db;
        private readonly JTXJob m_template;
        private readonly NumericUpDown m_count;

        public frmCloneJobs(IJTXDatabase database, IJTXJob job) : base("Clone job " + job.ID)
        {
            m_db = database;
            m_template = (JTXJob)job;
            m_count = AddField("Number of copies", "Count", new NumericUpDown { Minimum = 1, Maximum = 100, Value = 1 });
        }

        public IJTXJobSet JobSet { get; private set; }

        protected override bool Accept()
        {
            List<IJTXJob> jobs = new List<IJTXJob>();
            for (int i = 0; i < m_count.Value; i++)
            {
                IJTXJob job = m_db.JobManager.CreateJob(m_template.JobTypeID, m_template.Name, m_template.Description, m_template.ParentJob);
                job.AssignedTo = m_template.AssignedTo;
                job.AssignedType = m_template.AssignedType;
                job.Store();
                ((JTXDatabase)m_db).Execute("UPDATE JTX_JOBS SET DUE_DATE = (SELECT DUE_DATE FROM JTX_JOBS WHERE JOB_ID = @p0) WHERE JOB_ID = @p1", m_template.ID, job.ID);
                jobs.Add(job);
            }
            JobSet = new JTXSet<IJTXJob>(jobs);
            return true;
        }
    }

    public class frmAbout : StandInDialog
    {
        public frmAbout() : base("About")
        {
            AddField("Program", "Program", new Label { Text = Application.ProductName + " " + Application.ProductVersion, AutoSize = true });
            AddField("", "Note", new Label { Text = "A stand-in for the host program, not the product.", AutoSize = true });
        }
    }

    /// <summary>Shows a job's parent, children and dependencies.</summary>
    public class JobRelationshipViewer : Form
    {
        private readonly TreeView m_tree = new TreeView { Dock = DockStyle.Fill, Name = "Relationships" };

        public JobRelationshipViewer()
        {
            Text = "Job relationships";
            Size = new Size(360, 320);
            Controls.Add(m_tree);
        }

        public TreeView Tree { get { return m_tree; } }

        public void ShowJobRelationships(IJTXApplication application, IJTXDatabase database, IJTXJob job)
        {
            JTXDatabase db = (JTXDatabase)database;
            Text = "Job relationships: " + job.ID + " " + job.Name;
            AddNode("Parent", job.ParentJob > 0 ? new[] { job.ParentJob } : new int[0], db);
            AddNode("Children", job.ChildJobs, db);
            AddNode("Depends on", Ids(db.Select("SELECT DEPJOB_ID FROM JTX_DEPENDENCIES WHERE JOB_ID = @p0", job.ID)), db);
            AddNode("Dependents", Ids(db.Select("SELECT JOB_ID FROM JTX_DEPENDENCIES WHERE DEPJOB_ID = @p0", job.ID)), db);
            m_tree.ExpandAll();
            Show(application.Owner as IWin32Window);
        }

        private static int[] Ids(DataTable t) { return t.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray(); }

        private void AddNode(string text, int[] ids, JTXDatabase db)
        {
            TreeNode node = m_tree.Nodes.Add(text);
            foreach (int id in ids)
                node.Nodes.Add(id + " " + JTXJob.Load(db, id).Name);
        }
    }

    /// <summary>Adds or edits the current user's login to a data workspace.</summary>
    public class IndividualLoginProperties : StandInDialog
    {
        private readonly TextBox m_jtxUser, m_user, m_password;

        public IndividualLoginProperties(IJTXDatabase database) : base("Database login")
        {
            m_jtxUser = AddField("Job user", "JTXUserName", new TextBox { ReadOnly = true });
            m_user = AddField("Database user", "DatabaseUser", new TextBox());
            m_password = AddField("Password", "Password", new TextBox { UseSystemPasswordChar = true });
        }

        public bool AddLogin(string jtxUserName, bool canEdit, IJTXWorkspaceConfiguration config, out IJTXWorkspaceLogin newLogin)
        {
            newLogin = null;
            m_jtxUser.Text = jtxUserName;
            m_user.ReadOnly = m_password.ReadOnly = !canEdit;
            if (ShowDialog() != DialogResult.OK)
                return false;
            newLogin = config.AddLogin(jtxUserName, m_user.Text, m_password.Text);
            return true;
        }

        public bool EditLogin(bool canEdit, IJTXWorkspaceConfiguration config, IJTXWorkspaceLogin login, string jtxUserName)
        {
            m_jtxUser.Text = jtxUserName;
            m_user.Text = login.UserName;
            m_password.Text = login.Password;
            m_user.ReadOnly = m_password.ReadOnly = !canEdit;
            if (ShowDialog() != DialogResult.OK)
                return false;
            login.UserName = m_user.Text;
            login.Password = m_password.Text;
            return true;
        }
    }

    /// <summary>Builds a where clause on a table from its fields.</summary>
    public class frmQueryExpression : StandInDialog
    {
        private readonly ListBox m_fields;
        private readonly TextBox m_where;

        public frmQueryExpression() : base("Query expression")
        {
            m_fields = AddField("Fields", "Fields", new ListBox { Height = 100 });
            m_where = AddField("Where clause", "WhereClause", new TextBox { Multiline = true, Height = 60 });
            m_fields.DoubleClick += delegate { if (m_fields.SelectedItem != null) m_where.SelectedText = m_fields.SelectedItem + " "; };
        }

        public ITable Table
        {
            set { m_fields.Items.Clear(); m_fields.Items.AddRange(value.Fields.ToArray()); }
        }

        public string WhereClause { get { return m_where.Text.Trim(); } }
    }

    /// <summary>Picks one of the database's data workspaces.</summary>
    public class DataWorkspaceSelector : StandInDialog, IJTXDataWorkspaceSelector
    {
        private readonly ListBox m_list;

        public DataWorkspaceSelector() : base("Data workspaces")
        {
            m_list = AddField("Workspace", "Workspaces", new ListBox { Height = 100, DisplayMember = "Name" });
        }

        public bool DoModal(IJTXDatabase database, IWin32Window owner, out IJTXDataWorkspaceName workspaceName)
        {
            m_list.Items.AddRange(((JTXDatabase)database).DataWorkspaces.ToArray());
            bool ok = ShowDialog(owner) == DialogResult.OK && m_list.SelectedItem != null;
            workspaceName = ok ? (IJTXDataWorkspaceName)m_list.SelectedItem : null;
            return ok;
        }
    }
}
