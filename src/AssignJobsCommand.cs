/*
 * Reassigns every job selected in the job view to a user or group chosen in a dialog. Attach
 * caches two privilege flags from ConfigurationCache. Enabled fetches the job view panel on first
 * use and turns the command on only for a job view, the assign-any privilege and a non-empty
 * selection. OnClick seeds the dialog from a lone selected job, applies the choice to each job,
 * logs and notifies only when the assignee name changes, and stores each job. OnClick relies on
 * Enabled having been read first, since only Enabled sets the panel field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using ESRI.ArcGIS.JTXUI.Commands.Forms;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	internal class AssignJobsCommand : BaseCommand
	{
		#region member variables
		/// <summary>
		/// Both flags are read only in Attach, so a privilege change is not seen until Attach runs
		/// again.
		/// </summary>
		private bool m_bCanAssignAnyJob;
		private bool m_bCanUpdateHeldJob;

		/// <summary>
		/// Assigned only in the Enabled getter, and kept once set.
		/// </summary>
		private IJTXJobViewPanel m_ipJobViewPanel;
		#endregion

		#region class constructors
		public AssignJobsCommand()
		{
			m_strName = "ESRI.ArcGIS.JTXUI.Commands.AssignJobsCommand";
			m_strCaption = Resources.CaptionAssignSelectedJobs;
			m_strToolTip = Resources.CaptionAssignSelectedJobs;
			m_bEnabled = false;

			SetIcon(Resources.ChangeAssignment16);
		}
		#endregion

		public override void Attach(object initData)
		{
			base.Attach(initData);

			m_bCanAssignAnyJob = ConfigurationCache.GetPrivileges().Contains(Constants.PRIV_ASSIGN_ANY_JOB);
			m_bCanUpdateHeldJob = ConfigurationCache.HasPrivilege(Constants.PRIV_CAN_UPDATE_PROPS_FOR_HELD_JOBS);
		}

		#region BaseCommand overrides
		public override void OnClick()
		{
			// Set default values for assigned to user or group in the comboboxes.
			jtxAssignmentType jtxAssignedType = jtxAssignmentType.jtxAssignmentTypeUser;
			string strAssignedTo = null;

			// With exactly one job selected, the dialog opens on that job's current assignee. With
			// several selected, it opens on user type with no name.
			if (m_ipJobViewPanel.SelectedJobs.Count == 1)
			{
				strAssignedTo = m_ipJobViewPanel.SelectedJobs[0].AssignedTo;
				jtxAssignedType = m_ipJobViewPanel.SelectedJobs[0].AssignedType;
			}

			// Assign the selected jobs to another person or group
			AssignJobsForm frm = new AssignJobsForm(m_pApplication.CurrentDatabase, jtxAssignedType, strAssignedTo);
			if (frm.ShowDialog() == DialogResult.OK)
			{
				List<IJTXJob> ipSelectedJobs = m_ipJobViewPanel.SelectedJobs;

				bool anyFailedToUpdate = false;
				foreach(IJTXJob job in ipSelectedJobs)
				{
					// If user cannot modify a held job and job is held then skip it.
					try
					{
						// A held job is skipped unchanged and unstored when the user lacks the
						// held-job privilege. The flag drives a single summary message after the
						// loop instead of one per job.
						if (((IJTXJobHolds)job).Holds.Count > 0 && !m_bCanUpdateHeldJob)
						{
							anyFailedToUpdate = true;
							continue;
						}

						// Does the change assignment actually change the asignment?
						string strOldAssignedTo = job.AssignedTo;

						// Only the assignee name decides whether the change is logged. Changing
						// the type while keeping the same name is stored, but not logged or
						// notified.
						job.AssignedTo = frm.AssignedTo;
						job.AssignedType = frm.AssignmentType;

						// Log assignment change as activity
						if (strOldAssignedTo != job.AssignedTo)
						{
							IJTXActivityType ipActivity = ConfigurationCache.GetActivityType(Constants.ACTTYPE_ASSIGN_JOB);
							// If the assign activity type is not configured, logging is skipped
							// but the notification below is still sent.
							if (ipActivity != null)
							{
								IPropertySet ipProperties = new PropertySetClass();
								ipProperties.SetProperty(Constants.OVERRIDE_ASSIGNED_MODE, Constants.OVERRIDE_ASSIGNED_MODE_MANU);
								job.LogJobAction(ipActivity, ipProperties, "");
							}
							
							JobUtilities.SendNotification(Constants.NOTIF_JOB_ASSIGNED, m_pApplication.CurrentDatabase, 
														  job, null);
						}

						// Runs for every job that was not skipped, even when the assignment did
						// not change.
						job.Store();
					}
					catch (Exception ex)
					{
						// A failure on one job shows a warning naming its ID and name, and the
						// loop goes on to the next job.
						MessageBox.Show(
							ex.Message, 
							string.Format(Resources.ErrorAssigningJob, job.ID.ToString(), job.Name),
							MessageBoxButtons.OK, 
							MessageBoxIcon.Warning);
					}
				}

				if (anyFailedToUpdate)
					MessageBox.Show(Resources.UnableToUpdate);
				}
		}

		public override bool Enabled
		{
			get
			{
				if(m_ipJobViewPanel == null)
				{
					m_ipJobViewPanel = m_pApplication.CurrentView.ViewPanel as IJTXJobViewPanel;
				}

				// All three conditions must hold. The privilege flag comes from Attach, and the
				// selection count from the cached panel.
				return (m_pApplication.CurrentView is IJTXJobView && m_bCanAssignAnyJob && m_ipJobViewPanel.SelectedJobs.Count > 0);
			}
		}
		#endregion // BaseCommand overrides
	}
}
