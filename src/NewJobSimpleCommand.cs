/*
 * Adds a toolbar command that opens the job-creation dialog. It is enabled only while the user
 * holds the create-job privilege and the current view is a job view.
 */
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI.Commands.Forms;

using ESRI.ArcGIS.JTX.Utilities;
using System.Windows.Forms;

namespace ESRI.ArcGIS.JTXUI.Commands
{
  class NewJobSimpleCommand : BaseCommand
  {
    bool m_bHasPrivilege;

    public NewJobSimpleCommand()
    {
      base.m_strName = "ESRI.ArcGIS.JTXUI.Commands.NewSimpleJobCommand";
      base.m_strCaption = Resources.CaptionNewJob;
      base.m_strToolTip = Resources.TipNewJob;
      base.SetIcon(Resources.cmd_create_job);
    }

    public override void Attach(object initData)
    {
      base.Attach(initData);
      // The privilege is read once here and cached, so Enabled does not query the configuration
      // each time it is polled.
      m_bHasPrivilege = ConfigurationCache.HasPrivilege(Constants.PRIV_CREATE_JOB);
    }

    public override void OnClick()
    {
      frmCreateJobs newJobForm = new frmCreateJobs(m_pApplication);
      IWin32Window owner = m_pApplication.Owner as IWin32Window;
      if (newJobForm.ShowDialog(owner) == DialogResult.OK)
      {
        // The application query is refreshed only on OK, so cancelling the dialog leaves the
        // current job list as it was.
        newJobForm.UpdateApplicationQuery();
      }
      newJobForm.Dispose();
    }

    public override bool Enabled
    {
      get
      {
        return   m_bHasPrivilege &&
                m_pApplication.CurrentView is IJTXJobView;
      }
    }
  }
}
