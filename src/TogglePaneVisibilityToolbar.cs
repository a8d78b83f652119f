/*
 * Builds a toolbar group with one visibility toggle button for each unlocked control pane in the
 * current dockable-window view. Reading ItemCount rebuilds the button array from the current view
 * on every call and sets the enabled flag. GetItem then reads that array, so ItemCount must be
 * read before GetItem. Pane groups are searched recursively, and a view that is not a
 * dockable-window view leaves the group disabled with no items.
 */
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using System.Collections.Generic;
using System.Drawing;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    internal class TogglePaneVisibilityToolbar : IJTXToolbarGroup
    {
        private IJTXApplication m_pApplication;
        private IJTXToolbarButton[] m_pToolbarButtons;
        /// <summary>
        /// Set by UpdateToolbar, and true only when the current view panel is a dockable-window
        /// view.
        /// </summary>
        private bool m_bEnabled;

        public TogglePaneVisibilityToolbar()
        {
        }

        private void UpdateToolbar()
        {
            List<IJTXSubViewControlPane> pPanes = new List<IJTXSubViewControlPane>();

            // With no application or view this returns early, with the group disabled.
            if (m_pApplication == null || m_pApplication.CurrentView == null)
            {
                m_bEnabled = false;
                return;
            }

            IJTXViewPanel pViewPanel = m_pApplication.CurrentView.ViewPanel;

            if (pViewPanel is IJTXDockableWindowView)
            {
                IJTXDockableWindowView pDWView = pViewPanel as IJTXDockableWindowView;

                foreach (IJTXSubViewArea aArea in pDWView.Areas)
                {
                    AddPanes(aArea.Panes, pPanes);
                }

                m_bEnabled = true;
            }
            else
            {
                m_bEnabled = false;
            }

            // The array is rebuilt from scratch, so each call creates new button objects. In the
            // non-dockable case the array is empty.
            m_pToolbarButtons = new IJTXToolbarButton[pPanes.Count];

            for (int i = 0; i < pPanes.Count; i++)
            {
                m_pToolbarButtons[i] = new TogglePaneVisibilityCommand(pPanes[i]);
            }
        }

        /// <summary>
        /// Walks a pane array depth-first, adding unlocked control panes and recursing into groups,
        /// and skips any other kind of pane. For example, an area holding unlocked pane A and a
        /// group with locked pane B and unlocked pane C yields A, then C.
        /// </summary>
        private void AddPanes(IJTXSubViewPane[] pGroup, List<IJTXSubViewControlPane> pPanes)
        {
            IJTXSubViewControlPane pPane;

            foreach (IJTXSubViewPane pSubViewPane in pGroup)
            {
                if (pSubViewPane is IJTXSubViewControlPane)
                {
                    pPane = (IJTXSubViewControlPane)pSubViewPane;
                    if (!pPane.Locked)
                    {
                        pPanes.Add(pPane);
                    }
                }
                else if (pSubViewPane is IJTXSubViewGroup)
                {
                    AddPanes(((IJTXSubViewGroup)pSubViewPane).Panes, pPanes);
                }
            }
        }

        public int ItemCount
        {
            get
            {
                UpdateToolbar();
                // When UpdateToolbar returned early, m_pToolbarButtons still holds the previous
                // array, so the count depends on m_bEnabled and not only on the array length.
                if (m_bEnabled)
                    return m_pToolbarButtons.Length;
                else
                    return 0;
            }
        }

        public void GetItem(int index, ref IJTXToolbarItemDef itemDef)
        {
            if (m_bEnabled)
            {
                // The index is not checked here. It must be below the count that ItemCount just
                // returned.
                itemDef.Item = m_pToolbarButtons[index];
                itemDef.StartGroup = false;
            }
            else
            {
                itemDef.Item = null;
            }
        }

        public void Attach(object initData)
        {
            if (initData is IJTXApplication)
            {
                m_pApplication = (IJTXApplication)initData;
            }
        }

        /// <summary>
        /// Gets the tool name
        /// </summary>
        public string Name
        {
            get
            {
                return "ESRI.ArcGIS.JTXUI.Commands.TogglePaneVisibilityToolbar";
            }
        }

        /// <summary>
        /// Gets the caption
        /// </summary>
        public string Caption
        {
            get
            {
                return Resources.TogglePaneCaption;
            }
        }

        /// <summary>
        /// Gets the tool tip
        /// </summary>
        public string ToolTip
        {
            get
            {
                return Resources.TogglePaneDesc;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tool is enabled
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_bEnabled;
            }
        }

        /// <summary>
        /// Gets the visibility state of this command.
        /// </summary>
        public bool Visible
        {
            get
            {
                // The group itself is always visible. Only Enabled and the item count change with
                // the view.
                return true;
            }
        }

        public bool Checked
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the icon
        /// </summary>
        public System.Drawing.Image Icon
        {
            get
            {
                return null;
            }
        }
    }
}
