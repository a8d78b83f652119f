/*
 * Replaces the job view's results with the child jobs of the single selected job. OnClick reads
 * the job's child IDs, builds an IN where clause from them, and queries the jobs table with the
 * same columns the find command uses. It loads the XML results into the view panel and updates the
 * status bar count. A job with no children gets a message, and the view is left as it was.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.JTXUI.Commands.Properties;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	internal class ShowChildJobsCommand : BaseCommand
	{

		#region class constructor
		public ShowChildJobsCommand()
		{
			m_strName = "ESRI.ArcGIS.JTXUI.Commands.ShowChildJobsCommand";
			m_strCaption = Resources.CaptionShowChildJobs;
			m_strToolTip = Resources.CaptionShowChildJobs;

			SetIcon(Resources.ParentChildJobs16);
		}
		#endregion

		public override void OnClick()
		{
			IJTXJob ipJob = null;

			// Get the selected job.
			List<IJTXJob> ipSelectedJobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
			// A selection of anything other than one job returns silently, matching the rule in
			// Enabled.
			if (ipSelectedJobs == null || ipSelectedJobs.Count != 1)
				return;
			ipJob = ipSelectedJobs[0];

			if (ipJob == null)
				return;
			int[] arrChildJobIDs = ipJob.ChildJobs;

			if (arrChildJobIDs.Length == 0)
			{
				MessageBox.Show(Resources.NoChildJobs);
				return;
			}

			string msg = string.Format(Resources.ChildJobs, ipJob.Name);

			// For child IDs 12, 15 and 20, the loop yields the job ID field followed by IN (12,
			// 15, 20). A comma goes before every ID except the first.
			string strWhere = Constants.FIELD_JOBID + " IN (";
			int i;
			for (i = 0; i < arrChildJobIDs.Length; i++)
			{
				if (i > 0)
					strWhere += ", ";

				strWhere += arrChildJobIDs[i].ToString();
			}
			strWhere += ")";

			IJTXQuery ipQuery = m_pApplication.CurrentDatabase.CreateQuery();
			ipQuery.FieldNames = "JOB_ID, JOB_ID, JOB_NAME, ASSIGNED_TO, START_DATE, DUE_DATE, DESCRIPTION";
			ipQuery.FieldDescriptions = Resources.FieldDescriptions;
			ipQuery.Tables = m_pApplication.CurrentDatabase.QualifyDatasetName(Constants.JTX_JOBS_TABLE);
			ipQuery.WhereClause = strWhere;

			IJTXQueryResults ipResults = new JTXQueryResults(m_pApplication);
			try
			{
				ipResults.XML = ipQuery.EvaluateXML();
			}
			catch (Exception)
			{
				// An evaluation error is replaced by an exception carrying only the invalid-query
				// text.
				throw new Exception(Resources.InvalidQuery);
			}

			if (m_pApplication.CurrentView.ViewPanel is IJTXJobViewPanel)
			{
				IJTXJobViewPanel ipJobViewPanel = (IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel;
				// The status bar count comes from the IDs in the returned results, not from the
				// child ID array.
				ipJobViewPanel.SetJobResults(ipResults);

				//display results in view
				List<int> arrSelectedJobIDs = ipResults.JobIDs;             //get selected job ids out of query results

				//update status bar
				m_pApplication.StatusMessage = string.Format(Resources.NumJobsFound, arrSelectedJobIDs.Count);
			}
		}

		public override bool Enabled
		{
			get
			{
				// The application must have a displayed job view active
				if (m_pApplication.CurrentView is IJTXJobView)
				{
					List<IJTXJob> ipSelectedJobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
					// and only one job must be selected
					if (ipSelectedJobs != null && ipSelectedJobs.Count == 1)
						return true;
				}

				return false;
			}
		}
	}
}
