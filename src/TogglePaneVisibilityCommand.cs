/*
 * Wraps one sub-view pane as a toolbar state button. Its caption is the pane's text, clicking
 * flips the pane's Visible flag, and Checked reads that flag back, so the button's state follows
 * the pane.
 */
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using System;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    internal class TogglePaneVisibilityCommand : BaseCommand, IJTXToolbarStateButton
    {
        private IJTXSubViewControlPane m_pPane;

        public TogglePaneVisibilityCommand(IJTXSubViewControlPane pPane)
        {
            string strText = ((IJTXSubViewPane)pPane).Text;

            m_strName = "ESRI.ArcGIS.JTXUI.Commands.TogglePaneVisibilityCommand";
            m_strCaption = strText;
            // The tooltip resource is used as a format string and receives the pane text as its
            // first argument.
            m_strToolTip = String.Format(Resources.TipTogglePaneVisibility, strText);
            m_pPane = pPane;
        }

        /// <summary>
        /// Called when the user clicks the command.
        /// </summary>
        public override void OnClick()
        {
            m_pPane.Visible = !m_pPane.Visible;
        }

        public bool Checked
        {
            get
            {
                return m_pPane.Visible;
            }
        }
    }
}
