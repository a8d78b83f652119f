/*
 * Toolbar command that forwards Undo to the current view panel; it is enabled only while a view is
 * open and its panel reports CanUndo.
 */
using ESRI.ArcGIS.JTXUI.Commands;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTXUI.Commands.Properties;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    class UndoCommand : BaseCommand
    {
        public UndoCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.UndoCommand";
            m_strCaption = Resources.CaptionUndo;
            m_strToolTip = Resources.TipUndo;
            m_bEnabled = false;

            SetIcon(Resources.undo);
        }

        public override void OnClick()
        {
            m_pApplication.CurrentView.ViewPanel.Undo();
        }

        public override bool Enabled
        {
            get
            {
                // Short-circuiting keeps ViewPanel from being read when no view is current.
                return m_pApplication.CurrentView != null && m_pApplication.CurrentView.ViewPanel.CanUndo;
            }
        }
    }
}
