/*
 * Adds a Redo command that forwards to the current view's panel. It is enabled only while that
 * panel reports it can redo.
 */
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXUI.Commands
{
  class RedoCommand : BaseCommand
  {
    public RedoCommand()
      : base()
    {
      base.m_strName = "ESRI.ArcGIS.JTXUI.Commands.RedoCommand";
      base.m_strCaption = Resources.CaptionRedo;
      base.m_strToolTip = Resources.TipRedo;
      base.m_bEnabled = false;
      base.SetIcon(Resources.redo);
    }

    public override void OnClick()
    {
      // This assumes a current view exists, which Enabled checks before the command is offered.
      base.m_pApplication.CurrentView.ViewPanel.Redo();
    }

    public override bool Enabled
    {
      get
      {
        // Disabled while no view is open.
        return base.m_pApplication.CurrentView != null && base.m_pApplication.CurrentView.ViewPanel.CanRedo;
      }
    }
  }
}
