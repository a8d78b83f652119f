/*
 * Lets the user create a child job from the job view. The command is enabled only when the current
 * view is a job view, the user holds the create-job privilege and exactly one job is selected.
 * Clicking opens the create-jobs form, seeded with that job's ID. The privilege is read once, at
 * attach time.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    internal class NewChildJobCommand : BaseCommand
    {
        private bool m_bHasPrivilege;

        public NewChildJobCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.NewChildJobCommand";
            m_strCaption = Properties.Resources.CaptionNewChildJob;
            m_strToolTip = Properties.Resources.TipNewChildJob;
            SetIcon(Properties.Resources.CreateChildJob16);
        }

        public override void Attach(object initData)
        {
            base.Attach(initData);

            // If the configuration cache is not yet initialized, m_bHasPrivilege stays false and
            // the command stays disabled.
            if (ConfigurationCache.IsInitialized)
                m_bHasPrivilege = ConfigurationCache.HasPrivilege(Constants.PRIV_CREATE_JOB);
        }

        /// <summary>
        /// Called when the user clicks the command.
        /// </summary>
        public override void OnClick()
        {
            List<IJTXJob> pJobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;

            // This stays -1 when the first selected entry is null. Enabled returns true only for a
            // single selection, so index 0 is the selected job.
            int CurrentJobID = -1;

            if (pJobs[0] != null)
            {
                CurrentJobID = pJobs[0].ID;
            }

            frmCreateJobs f = new frmCreateJobs(m_pApplication, CurrentJobID);
            IWin32Window win32Owner = m_pApplication.Owner as IWin32Window;
            if (f.ShowDialog(win32Owner) == DialogResult.OK)
            {
                // The application query is refreshed only when the form closes with OK.
                f.UpdateApplicationQuery();
            }
            f.Dispose();
        }

        /// <summary>
        /// Gets a value indicating whether the command is enabled
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (m_pApplication.CurrentView is IJTXJobView && m_bHasPrivilege)
                {
                    List<IJTXJob> pJobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;

                    if (pJobs != null && pJobs.Count == 1)
                        return true;
                }

                return false;
            }
        }
    }
}
