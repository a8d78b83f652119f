// Stand-in for the host program's interfaces (not the product): the application, its views and
// its toolbar items, as src/ calls them.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXUI
{
    public interface IJTXApplication
    {
        IJTXDatabase CurrentDatabase { get; }
        IJTXView CurrentView { get; }
        string StatusMessage { get; set; }
        object Owner { get; }
        void Shutdown();
        void SetCurrentDatabase(IJTXDatabase database);
    }

    public interface IJTXView
    {
        IJTXViewPanel ViewPanel { get; }
        object ContentsPanel { get; }
    }

    public interface IJTXJobView : IJTXView
    {
    }

    public interface IJTXViewPanel
    {
        bool IsDirty { get; }
        bool CanSave { get; }
        void Save();
        void SaveAll();
        bool CanUndo { get; }
        void Undo();
        bool CanRedo { get; }
        void Redo();
    }

    public interface IJTXJobViewPanel : IJTXViewPanel
    {
        List<IJTXJob> SelectedJobs { get; }
        void SetJobResults(IJTXQueryResults results);
        /// <summary>The results that SetJobResults last gave the view.</summary>
        IJTXQueryResults JobResults { get; }
        List<IJTXJobPanel> JobPanels { get; }
    }

    public interface IJTXJobPanel
    {
        void SetJob(IJTXJob job);
        void RefreshJob();
    }

    public interface IJTXWorkflowPanel
    {
        void ReloadWorkflow(IJTXJob job);
    }

    public interface IJTXJobContentsPanel
    {
        void AddSearchQuery(TempJobQuery query, string folder);
    }

    public interface IJTXDockableWindowView
    {
        List<IJTXSubViewArea> Areas { get; }
    }

    public interface IJTXSubViewArea
    {
        IJTXSubViewPane[] Panes { get; }
    }

    public interface IJTXSubViewPane
    {
        string Text { get; }
    }

    public interface IJTXSubViewControlPane
    {
        bool Visible { get; set; }
        bool Locked { get; }
    }

    public interface IJTXSubViewGroup
    {
        IJTXSubViewPane[] Panes { get; }
    }

    public interface IJTXQueryResults
    {
        string XML { get; set; }
        List<int> JobIDs { get; }
    }

    public interface IJTXDataWorkspaceSelector
    {
        bool DoModal(IJTXDatabase database, IWin32Window owner, out IJTXDataWorkspaceName workspaceName);
    }

    public interface IJTXToolbarItem
    {
        void Attach(object initData);
        string Name { get; }
        string Caption { get; }
        string ToolTip { get; }
        bool Enabled { get; }
        bool Visible { get; }
        Image Icon { get; }
    }

    public interface IJTXToolbarButton : IJTXToolbarItem
    {
        void OnClick();
    }

    public interface IJTXToolbarStateButton : IJTXToolbarButton
    {
        bool Checked { get; }
    }

    public interface IJTXToolbarItemDef
    {
        IJTXToolbarItem Item { get; set; }
        bool StartGroup { get; set; }
    }

    public class JTXToolbarItemDef : IJTXToolbarItemDef
    {
        public IJTXToolbarItem Item { get; set; }
        public bool StartGroup { get; set; }
    }

    public interface IJTXToolbarGroup : IJTXToolbarItem
    {
        int ItemCount { get; }
        void GetItem(int index, ref IJTXToolbarItemDef itemDef);
    }

    public interface IJTXToolbarTextBox : IJTXToolbarItem
    {
        int MaxLength { get; }
        void KeyPressed(Keys key);
        string UserText { get; set; }
    }
}
