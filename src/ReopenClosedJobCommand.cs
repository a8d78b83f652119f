/*
 * Reopens a single closed job selected in the job view, and only for users holding the reopen
 * privilege. Attach reads that privilege if the configuration cache is ready. Enabled requires a
 * job view, the privilege, exactly one selected job and a closed stage. OnClick reopens that job
 * through IJTXJob4, then refreshes every job panel so the new stage shows, and reports any failure
 * in a warning box instead of throwing.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	internal class ReopenClosedJobCommand : BaseCommand
	{
#region member variables
		/// <summary>
		/// Stays false, keeping the command disabled, until Attach runs while the cache is
		/// initialized.
		/// </summary>
		private bool m_bCanReopenClosedJobs;
#endregion

		#region class constructor
		public ReopenClosedJobCommand()
		{
			m_strName = "ESRI.ArcGIS.JTXUI.Commands.ReopenClosedJobCommand";
			m_strCaption = Resources.CaptionReopenClosedJob;
			m_strToolTip = Resources.TipReopenClosedJob;
		}
		#endregion // class constructor

		public override void Attach(object initData)
		{
			base.Attach(initData);

			// The cache may not be initialized at the time of attachment
			// in which case, we will recheck privileges later
			if (ConfigurationCache.IsInitialized)
				m_bCanReopenClosedJobs = ConfigurationCache.CurrentUserHasPrivilege(Constants.PRIV_REOPEN_CLOSED_JOBS);
		}

		#region BaseCommand overrides
		public override void OnClick()
		{
			try
			{
				List<IJTXJob> jtxJobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
				// Takes the first selected job; Enabled allows the command only when exactly one
				// closed job is selected.
				IJTXJob jtxJob = jtxJobs[0];
                IJTXJob4 jtxJob4 = (IJTXJob4)jtxJob;
				jtxJob4.Reopen();

                //Refresh the view and contents pane to reflect change in job stage
                if (m_pApplication.CurrentView != null && m_pApplication.CurrentView.ViewPanel != null)
                {
                    IJTXJobViewPanel ipJobViewPanel = (IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel;

                    if (ipJobViewPanel != null)
                    {
                        // Every job panel in the view is refreshed, not just the one showing this
                        // job.
                        foreach (IJTXJobPanel ipJobPanel in ipJobViewPanel.JobPanels)
                        {
                            ipJobPanel.RefreshJob();
                        }
                    }
                }
			}
			catch (Exception ex)
			{
				string message = string.Format(Resources.UnableToReopenJob, ex.Message);
				MessageBox.Show(message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		public override bool Enabled
		{
			get
			{
				if (m_pApplication.CurrentView is IJTXJobView && m_bCanReopenClosedJobs)
				{
					List<IJTXJob> jtxJobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
					if (jtxJobs != null && jtxJobs.Count == 1)
					{
						IJTXJob jtxJob = jtxJobs[0];
						
						// Any stage other than closed leaves the command disabled.
						if (jtxJob.Stage == jtxJobStage.jtxJobStageClosed)
							return true;
					}
				}

				return false;
			}
		}
		#endregion // BaseCommand overrides
	}
}
