// The stand-in host program's main window (not the product): every toolbar item of the command
// library, created from its type name and attached with the application, over the job view.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;

namespace JobHost
{
    public class MainForm : Form, IJTXApplication, IJTXJobView
    {
        /// <summary>The toolbar's items by type name; null starts a new group.</summary>
        public static readonly string[] ToolbarItems =
        {
            "NewJobSimpleCommand", "NewChildJobCommand", "CloneJobCommand", "AssignJobsCommand", "CloseJobCommand",
            "ReopenClosedJobCommand", "RecreateWorkflowCommand", null,
            "FindJobCommand", "SearchJobsItem", "ShowChildJobsCommand", "FindDependentJobs", "ViewJobRelationshipsCommand",
            "SaveResultsCommand", "ExportJobToFileCommand", "ExportTransactions", null,
            "SaveCommand", "SaveAllCommand", "UndoCommand", "RedoCommand", null,
            "WorkflowToolbar.RunStepCommand", "WorkflowToolbar.CheckStepCommand", "AutoFitWorkflowCommand", "AutoSelectStepCommand",
            "TogglePaneVisibilityToolbar", null,
            "ChangeDatabaseToolbar", "SetDatabaseLogin", "SubscribeCommand", "UpdateUserInfoCommand", null,
            "HelpContentsCommand", "HelpAboutCommand", "ExitCommand"
        };
        public const string Library = "ESRI.ArcGIS.JTXUI.Commands";

        private readonly ToolStrip m_toolbar = new ToolStrip { LayoutStyle = ToolStripLayoutStyle.Flow, Name = "Toolbar" };
        private readonly ToolStripStatusLabel m_status = new ToolStripStatusLabel { Name = "Status" };
        private readonly Dictionary<ToolStripItem, IJTXToolbarItem> m_items = new Dictionary<ToolStripItem, IJTXToolbarItem>();
        private readonly JobViewPanel m_viewPanel = new JobViewPanel { Dock = DockStyle.Fill };
        private readonly ContentsPanel m_contents;
        private IJTXDatabase m_db;

        public MainForm(string dataFolder)
        {
            Text = "Job Host";
            Width = 1100;
            Height = 750;
            Directory.CreateDirectory(dataFolder);
            JTXDatabaseConnectionManagerClass.DataFolder = dataFolder;
            if (Directory.GetFiles(dataFolder, "*.db").Length == 0)
                SampleData.Create(dataFolder);

            m_contents = new ContentsPanel(this) { Dock = DockStyle.Fill };
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            split.Panel1.Controls.Add(m_contents);
            split.Panel2.Controls.Add(m_viewPanel);
            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(m_status);
            Controls.Add(split);
            Controls.Add(m_toolbar);
            Controls.Add(statusStrip);
            Load += delegate { split.SplitterDistance = 200; };

            IJTXDatabase db = new JTXDatabaseManagerClass().GetActiveDatabase(true);
            ConfigurationCache.InitializeCache(db);
            SetCurrentDatabase(db);
            LoadToolbar();
            Application.Idle += OnIdle;
        }

        #region IJTXApplication
        public IJTXDatabase CurrentDatabase { get { return m_db; } }
        public IJTXView CurrentView { get { return this; } }
        public string StatusMessage { get { return m_status.Text; } set { m_status.Text = value; } }
        public new object Owner { get { return this; } }
        public void Shutdown() { Close(); }

        /// <summary>Shows the database's jobs and its queries, and attaches the toolbar's items again
        /// so that they read the privileges of this database.</summary>
        public void SetCurrentDatabase(IJTXDatabase database)
        {
            m_db = database;
            Text = "Job Host - " + database.Alias;
            m_viewPanel.Clear();
            m_contents.Reset();
            foreach (ToolStripItem tool in m_toolbar.Items)
                if (m_items.ContainsKey(tool)) m_items[tool].Attach(this);
        }
        #endregion

        #region IJTXJobView
        public IJTXViewPanel ViewPanel { get { return m_viewPanel; } }
        public object ContentsPanel { get { return m_contents; } }
        #endregion

        public ToolStrip Toolbar { get { return m_toolbar; } }

        /// <summary>Creates each item from its type name in the library and attaches the application.</summary>
        private void LoadToolbar()
        {
            Assembly library = Assembly.Load(Library);
            bool startGroup = false;
            foreach (string name in ToolbarItems)
            {
                if (name == null) { startGroup = true; continue; }
                IJTXToolbarItem item = (IJTXToolbarItem)library.CreateInstance(Library + "." + name);
                item.Attach(this);
                if (startGroup) m_toolbar.Items.Add(new ToolStripSeparator());
                startGroup = false;
                ToolStripItem tool;
                if (item is IJTXToolbarGroup)
                    tool = new ToolStripDropDownButton();
                else if (item is IJTXToolbarTextBox)
                    tool = NewTextBox((IJTXToolbarTextBox)item);
                else
                    tool = new ToolStripButton();
                tool.Name = item.GetType().FullName;
                tool.Image = item.Icon;
                tool.Click += delegate { if (m_items[tool] is IJTXToolbarButton) Run(((IJTXToolbarButton)m_items[tool]).OnClick); };
                m_items[tool] = item;
                m_toolbar.Items.Add(tool);
            }
            RefreshToolbar();
        }

        private ToolStripTextBox NewTextBox(IJTXToolbarTextBox item)
        {
            ToolStripTextBox box = new ToolStripTextBox { MaxLength = item.MaxLength, AutoSize = false, Size = new System.Drawing.Size(150, 22), BorderStyle = BorderStyle.Fixed3D };
            box.TextChanged += delegate { item.UserText = box.Text; };
            box.KeyDown += (s, e) => Run(() => item.KeyPressed(e.KeyCode));
            return box;
        }

        /// <summary>Runs an item's action and shows what it throws.</summary>
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (!IsDisposed)
                RefreshToolbar();
        }

        private void OnIdle(object sender, EventArgs e)
        {
            if (IsDisposed) Application.Idle -= OnIdle;
            else if (ContainsFocus) RefreshToolbar();
        }

        /// <summary>Reads every item's caption, state and a group's items again.</summary>
        public void RefreshToolbar()
        {
            foreach (KeyValuePair<ToolStripItem, IJTXToolbarItem> pair in m_items.ToList())
            {
                Show(pair.Key, pair.Value);
                ToolStripDropDownButton drop = pair.Key as ToolStripDropDownButton;
                if (drop == null)
                    continue;
                IJTXToolbarGroup group = (IJTXToolbarGroup)pair.Value;
                int count = group.ItemCount;
                while (drop.DropDownItems.Count > count)
                {
                    m_items.Remove(drop.DropDownItems[count]);
                    drop.DropDownItems.RemoveAt(count);
                }
                for (int i = 0; i < count; i++)
                {
                    IJTXToolbarItemDef def = new JTXToolbarItemDef();
                    group.GetItem(i, ref def);
                    if (i == drop.DropDownItems.Count)
                    {
                        ToolStripMenuItem menuItem = new ToolStripMenuItem();
                        menuItem.Click += delegate { Run(((IJTXToolbarButton)m_items[menuItem]).OnClick); };
                        drop.DropDownItems.Add(menuItem);
                    }
                    ToolStripItem tool = drop.DropDownItems[i];
                    m_items[tool] = def.Item;
                    tool.Name = def.Item.GetType().Name + i;
                    Show(tool, def.Item);
                }
            }
        }

        private static void Show(ToolStripItem tool, IJTXToolbarItem item)
        {
            if (!(tool is ToolStripTextBox))
                tool.Text = item.Caption;
            tool.ToolTipText = item.ToolTip;
            tool.Enabled = item.Enabled;
            tool.Visible = item.Visible;
            IJTXToolbarStateButton state = item as IJTXToolbarStateButton;
            if (state != null && tool is ToolStripButton) ((ToolStripButton)tool).Checked = state.Checked;
            if (state != null && tool is ToolStripMenuItem) ((ToolStripMenuItem)tool).Checked = state.Checked;
        }

        /// <summary>The toolbar item that a tool shows.</summary>
        public IJTXToolbarItem ItemOf(ToolStripItem tool) { return m_items[tool]; }
    }

    internal static class SampleData
    {
        /// <summary>Creates the sample databases, with the person running the program registered.</summary>
        public static void Create(string folder)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string schema = File.ReadAllText(Path.Combine(dir, "schema.sql"));
            foreach (string name in new[] { "Sample", "Second" })
            {
                JTXDatabase db = new JTXDatabase(Path.Combine(folder, name + ".db"));
                db.RunScript(schema + "\n" + File.ReadAllText(Path.Combine(dir, name.ToLower() + ".sql")), Environment.UserName);
            }
        }
    }
}
