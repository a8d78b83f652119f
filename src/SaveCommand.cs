/*
 * Adds a Save command that asks the current view's panel to save. Any exception is reported in a
 * message box instead of propagating.
 */
using System;

using ESRI.ArcGIS.JTXUI.Commands.Properties;

namespace ESRI.ArcGIS.JTXUI.Commands
{
  class SaveCommand : BaseCommand
  {
    public SaveCommand()
      : base()
    {
      base.m_strName = "ESRI.ArcGIS.JTXUI.Commands.SaveCommand";
      base.m_strCaption = Resources.CaptionSave;
      base.m_strToolTip = Resources.TipSave;
      base.m_bEnabled = false;
      base.SetIcon(Resources.save);
    }

    public override void OnClick()
    {
      try
      {
        base.m_pApplication.CurrentView.ViewPanel.Save();
      }
      catch (Exception exc)
      {
        // Only the exception's own message is shown, under a localized title.
        System.Windows.Forms.MessageBox.Show(exc.Message,
          Resources.ErrorSaving, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);          
      }
    }

    public override bool Enabled
    {
      get
      {
        // The null check runs first, so CanSave is never read when no view is open.
        return base.m_pApplication.CurrentView != null && base.m_pApplication.CurrentView.ViewPanel.CanSave;
      }
    }
  }
}
