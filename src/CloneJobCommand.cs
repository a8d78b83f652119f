/*
 * Clones the single job selected in the job view through the clone dialog, then shows the new jobs
 * in the view panel. Attach caches whether the user holds the create-job privilege, and Enabled
 * combines that flag with a single-job selection. OnClick repeats the selection check, builds an
 * ID list from the returned job set, queries the jobs table for those IDs and hands the XML
 * results to the panel before posting a status message.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Forms;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	/// <summary>
	/// Summary description for CloneJobCommand.
	/// </summary>
	internal class CloneJobCommand : BaseCommand
	{
		/// <summary>
		/// Set once in Attach, so Enabled reads this cached value on every refresh instead of
		/// asking ConfigurationCache again.
		/// </summary>
		private bool m_bHasPrivilege;

		public CloneJobCommand()
		{
			m_strName="ESRI.ArcGIS.JTXUI.Commands.CloneJobCommand";
			m_strCaption = global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.CaptionCloneJob;
			m_strToolTip = global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.TipCloneJob;
			SetIcon(global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.cmd_clone_job);
		}

		#region IJTXCommand
		public override void Attach (object initData)
		{
			base.Attach (initData);
			m_bHasPrivilege = ConfigurationCache.HasPrivilege (Constants.PRIV_CREATE_JOB);
		}
		#endregion

		#region Overridden Functions
		public override void OnClick()
		{		
			IJTXJob					ipTemplateJob;

			if(((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs.Count == 1)
			{
				ipTemplateJob = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs[0];
				if (ipTemplateJob != null)
				{
					frmCloneJobs frmCloneJobs = new frmCloneJobs(m_pApplication.CurrentDatabase, ipTemplateJob);
					if (frmCloneJobs.ShowDialog()==System.Windows.Forms.DialogResult.OK)
					{
						IJTXJobSet	clonedJobs = frmCloneJobs.JobSet;
						
						if (clonedJobs != null && clonedJobs.Count > 0)
						{
							string sJobIDs = "";
							// Joins the cloned job IDs with commas and no trailing separator, so
							// IDs 12 and 15 give "12,15", which the where clause below turns into
							// JOB_ID in (12,15).
							for(int jobSetIndex=0; jobSetIndex<clonedJobs.Count; jobSetIndex++)
							{
								sJobIDs += clonedJobs[jobSetIndex].ID;
								if (jobSetIndex != clonedJobs.Count-1)
								{
									sJobIDs += ",";
								}
							}
							IJTXQuery				 ipQuery;
							IJTXQueryResults	    ipQueryResults;
	
							// get the conditions
							ipQuery = m_pApplication.CurrentDatabase.CreateQuery();
							ipQuery.WhereClause = "JOB_ID in (" + sJobIDs + ")";

							ipQuery.FieldNames = "JOB_ID, JOB_ID, JOB_NAME, ASSIGNED_TO, START_DATE, DUE_DATE, DESCRIPTION";
							ipQuery.FieldDescriptions = Properties.Resources.FieldDescriptions;
							ipQuery.Tables = m_pApplication.CurrentDatabase.QualifyDatasetName(Constants.JTX_JOBS_TABLE);

							ipQueryResults = new JTXQueryResults(m_pApplication);
							try
							{
								ipQueryResults.XML = ipQuery.EvaluateXML();
							}
							catch(Exception)
							{
								// Any failure while evaluating the query is rethrown as a plain
								// Exception carrying the InvalidQuery resource text.
								throw new Exception (Properties.Resources.InvalidQuery);
							}
						
							if (m_pApplication.CurrentView.ViewPanel is IJTXJobViewPanel)
							{							
								//show the new jobs
								IJTXJobViewPanel ipJobViewPanel = (ESRI.ArcGIS.JTXUI.IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel;
								ipJobViewPanel.SetJobResults (ipQueryResults);				
								// The count comes from the query results, not from the dialog's
								// job set: exactly one ID gives the JobCreated message with that
								// ID, and any other count gives NumJobsCreated.
								System.Collections.Generic.List<int>  ipNewIDs = ipQueryResults.JobIDs;

								//show a message
								if (ipNewIDs.Count == 1		)
									m_pApplication.StatusMessage = String.Format(Properties.Resources.JobCreated, ipNewIDs[0].ToString());
								else
									m_pApplication.StatusMessage = String.Format(Properties.Resources.NumJobsCreated, ipNewIDs.Count.ToString());
							}
						}
					}
				}
			}			
		}

		public override bool Enabled
		{
			get
			{
				// True only when the privilege was found at Attach, the current view is a job view
				// and exactly one job is selected; a null selection list counts as disabled.
				if (m_bHasPrivilege && m_pApplication.CurrentView is IJTXJobView)
				{
					System.Collections.Generic.List<IJTXJob> selectedJobs;
					selectedJobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
					if (selectedJobs != null && selectedJobs.Count == 1)
					{
						return true;
					}
				}
				return false;
			}			
		}	
		#endregion
	}
}
