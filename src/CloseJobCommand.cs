/*
 * Closes the jobs selected in the current job view after the user confirms. Attach reads once
 * whether the user holds the close-job privilege, and Enabled combines that cached flag with the
 * selection. OnClick confirms one way for a single job, checking its closed state, whether it can
 * close and whether there are unsaved edits, and another way for several jobs. It then closes each
 * eligible job, optionally reassigns its status, logs the close action and sends a notification.
 * Last, it refreshes the job panels when exactly one job was selected.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.JTXUI.Commands;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX.Utilities;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    class CloseJobCommand : BaseCommand
    {
        /// <summary>
        /// Set only in Attach and false by default, which keeps the command disabled until Attach
        /// has run.
        /// </summary>
        private bool m_canCloseJob;
        public CloseJobCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.CloseJobCommand";
            m_strCaption = Resources.CaptionCloseJob;
            m_strToolTip = Resources.CaptionCloseJob;

            SetIcon(Resources.cmd_close_job);
        }

        #region Public methods
        public override void Attach(object initData)
        {
            base.Attach(initData);

            // The privilege list is read only here, so Enabled works from the value captured at
            // attach time.
            m_canCloseJob = ConfigurationCache.GetPrivileges().Contains(Constants.PRIV_CLOSE_JOB);
        }

        public override void OnClick()
        {
            // Enabled returns true only when the current view is an IJTXJobView with at least one
            // selected job.
            List<ESRI.ArcGIS.JTX.IJTXJob> jobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;

            // confirm that user wants to close the job. Might have unsaved changes.
            if (jobs.Count == 1)
            {
                ESRI.ArcGIS.JTX.IJTXJob job = jobs[0];
                if (job.Stage == ESRI.ArcGIS.JTX.jtxJobStage.jtxJobStageClosed)
                {
                    MessageBox.Show(Commands.Properties.Resources.JobAlreadyClosed);
                    return;
                }

                if (job.CanClose())
                {
                    // With unsaved edits, OK saves the view panel before the close and Cancel
                    // aborts; without edits a Yes/No prompt is shown instead.
                    if (this.m_pApplication.CurrentView.ViewPanel.IsDirty)
                    {
                        string msg = string.Format(Resources.CloseJobSaveWarning, job.Name);
                        if (MessageBox.Show(msg, Resources.CloseJobCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            return;
                        }
                        m_pApplication.CurrentView.ViewPanel.Save();
                    }
                    else
                    {
                        string msg = string.Format(Resources.CloseJobWarning, job.Name);
                        if (MessageBox.Show(msg, Resources.CloseJobCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // A job that cannot close gets this warning, and nothing is closed.
                    MessageBox.Show(Resources.UnableCloseJob, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else if (jobs.Count > 1)
            {
                // Several jobs get one combined confirmation; the per-job closed and cannot-close
                // checks then happen silently in the loop below.
                string msg = Resources.CloseMultipleJobWarning;
                if (MessageBox.Show(msg, Resources.CloseJobCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return;
                }
            }

            for (int i = 0; i < jobs.Count; i++)
            {
                ESRI.ArcGIS.JTX.IJTXJob job = jobs[i];
                // Both conditions are re-checked for every job because the multi-job path skipped
                // the single-job checks; a job failing either test is passed over with no message.
                if (job.CanClose() && (job.Stage != ESRI.ArcGIS.JTX.jtxJobStage.jtxJobStageClosed))
                {
                    job.Close();

                    if (ConfigurationCache.AutoStatusAssign)
                    {
                        // close action already writes to workflow.  if auto assign, overwrite.
                        JobUtilities.UpdateStatusOfJob(this.m_pApplication.CurrentDatabase, job, true);
                    }

                    // Logging and notification happen only for jobs actually closed in this pass.
                    JobUtilities.LogJobAction(this.m_pApplication.CurrentDatabase, job,
                        ESRI.ArcGIS.JTX.Utilities.Constants.ACTTYPE_CLOSE_JOB, "", null);

                    // Send notification
                    JobUtilities.SendNotification(ESRI.ArcGIS.JTX.Utilities.Constants.NOTIF_JOB_CLOSED,
                        this.m_pApplication.CurrentDatabase, job, null);
                }

            }
            this.m_pApplication.StatusMessage = Resources.JobClosed;

            // refresh views
            if (jobs.Count == 1 && this.m_pApplication.CurrentView != null && this.m_pApplication.CurrentView.ViewPanel != null)
            {
                IJTXJobViewPanel viewPanel = (IJTXJobViewPanel)this.m_pApplication.CurrentView.ViewPanel;
                if (viewPanel != null)
                {
                    foreach (IJTXJobPanel panel in viewPanel.JobPanels)
                    {
                        // refresh will update status
                        panel.RefreshJob();
                    }
                }
            }
        }

        public override bool Enabled
        {

            get
            {
                // Only the first selected job's stage is checked, so a mixed selection whose first
                // job is open still enables the command, and the loop in OnClick skips the closed
                // ones.
                if (m_canCloseJob && this.m_pApplication.CurrentView is IJTXJobView)
                {
                    List<ESRI.ArcGIS.JTX.IJTXJob> jobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
                    if (jobs != null && jobs.Count > 0)
                    {
                        if (jobs[0].Stage != ESRI.ArcGIS.JTX.jtxJobStage.jtxJobStageClosed)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }
        #endregion
    }

}
