/*
 * Toolbar command that, after a yes/no confirmation, rebuilds the workflow of each job selected in
 * the job view panel. Jobs not assigned to the current user, or already closed or done working,
 * are logged and skipped. Attach reads the recreate privilege once, and Enabled combines that flag
 * with a job view and a non-empty selection. After the loop, at most one warning box appears for
 * each kind of skip. When a single job was selected, every job panel is then refreshed with it,
 * and any exception is shown in a box and logged.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    public class RecreateWorkflowCommand : BaseCommand
    {
        #region Constructor

        public RecreateWorkflowCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.RecreateWorkflowCommand";
            m_strCaption = Resources.CaptionRecreateWorkflow;
            m_strToolTip = Resources.TipRecreateWorkflow;
            this.SetIcon(Resources.RecreateWorkflow16);
        }

        #endregion // Constructor

        #region Public Methods

        public override void Attach(object initData)
        {
            base.Attach(initData);

            if (ConfigurationCache.IsInitialized)
            {
                // The privilege is read only here; if the configuration cache is not yet
                // initialized, the flag keeps its default false and Enabled stays false.
                m_bCanRecreateWorkflow = ConfigurationCache.CurrentUserHasPrivilege(Constants.PRIV_CAN_RECREATE_WORKFLOW);
            }
        }

        public override void OnClick()
        {
            ESRI.ArcGIS.JTX.IJTXDatabase db = m_pApplication.CurrentDatabase;
            try
            {
                if (System.Windows.Forms.MessageBox.Show(Resources.RecreateWorkflowConfirm, Resources.RecreateWorkflowConfirmTitle, System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
                    return;

                bool bShowWarningAssigned = false;
                bool bShowWarningDoneWorking = false;

                IJTXJobViewPanel viewPanel = (IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel;

                // Recreate the workflow for each job.
                List<IJTXJob> jobs = viewPanel.SelectedJobs;
                // The foreach casts each selected IJTXJob to IJTXJob4, so an element that does not
                // implement it throws InvalidCastException, which the catch below reports.
                foreach (ESRI.ArcGIS.JTX.IJTXJob4 job in jobs)
                {
                    // Make sure the job is assigned to the current user;
                    if (job.AssignedType != ESRI.ArcGIS.JTX.jtxAssignmentType.jtxAssignmentTypeUser || job.AssignedTo.ToUpper() != ConfigurationCache.GetCurrentSystemUser().ToUpper())
                    {
                        // Reached for any non-user assignment type, or for another user; names are
                        // compared after ToUpper, so "jsmith" matches "JSmith". The flag defers a
                        // single warning until after the loop instead of one box per job.
                        bShowWarningAssigned = true;
                        db.LogMessage(4, 1000, "Can not recreate workflow for job " + job.Name + " as it is not assigned to " + ConfigurationCache.GetCurrentSystemUser());
                        continue;
                    }
                    // Make sure that the job is not close and not done working.
                    if (job.Stage == ESRI.ArcGIS.JTX.jtxJobStage.jtxJobStageClosed || job.Stage == ESRI.ArcGIS.JTX.jtxJobStage.jtxJobStageDoneWorking)
                    {
                        bShowWarningDoneWorking = true;
                        db.LogMessage(4, 1000, "Can not recreate workflow for job " + job.Name + " as it is closed or completed");
                        continue;
                    }

                    db.LogMessage(5, 1000, "Recreating workflow for job " + job.Name);
                    // Passes the auto-commit setting held in the configuration cache. A comment
                    // action with the recreate text is then logged for the job.
                    job.RecreateWorkflow(ConfigurationCache.AutoCommitWorkflow);
                    JobUtilities.LogJobAction(db, job, "Comment", Resources.RecreateWorkflowComment, null);
                }

                if (bShowWarningAssigned)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.RecreateWorkflowNotAssigned, Resources.Warning, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }

                if (bShowWarningDoneWorking)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.RecreateWorkflowDoneWorking, Resources.Warning, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }

                // If single job, reload the job workflow.
                if (jobs.Count == 1)
                {
                    // Runs whenever exactly one job was selected, even if that job was skipped
                    // above. Workflow panels reload the workflow, and every other panel is simply
                    // set to the job again.
                    foreach (IJTXJobPanel jobPanel in viewPanel.JobPanels)
                    {
                        if (jobPanel is IJTXWorkflowPanel)
                            ((IJTXWorkflowPanel)jobPanel).ReloadWorkflow(jobs[0]);
                        else
                            jobPanel.SetJob(jobs[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop early; jobs handled before it keep their recreated
                // workflow, and the warning boxes for earlier skips are not shown.
                System.Windows.Forms.MessageBox.Show(ex.Message, Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                db.LogMessage(3, 500, ex.Message);
            }
        }

        public override bool Enabled
        {
            get
            {
                // True only in a job view, with the privilege, and with at least one selected job;
                // a null selection yields false.
                if ((m_pApplication.CurrentView is IJTXJobView) && m_bCanRecreateWorkflow)
                {
                    List<IJTXJob> jobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
                    if (jobs != null && jobs.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion  // Public Methods

        #region Private Variables
        /// <summary>
        /// Set by Attach and read by Enabled.
        /// </summary>
        private bool m_bCanRecreateWorkflow;
        #endregion // Private Variables
    }
}
