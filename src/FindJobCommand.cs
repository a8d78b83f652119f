/*
 * Runs a job search from a where clause entered in a find dialog and shows the hits in the current
 * job view. The query reads fixed columns from the current database's jobs table. Its XML result
 * is loaded into a results object that is handed to the view panel, the status bar shows the hit
 * count, and the query is added to the contents panel as a temporary search. When the dialog
 * yields an empty or null clause, no query runs.
 */
using System;

using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using ESRI.ArcGIS.JTXUI.QueryBuilder;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	internal class FindJobCommand : BaseCommand
	{

		#region class constructor
		public FindJobCommand()
		{
			m_strName = "ESRI.ArcGIS.JTXUI.Commands.FindJobCommand";
			m_strCaption = Resources.CaptionFindJobs;
			m_strToolTip = Resources.TipFindJobs;

			SetIcon(Resources.cmd_find_job);
		}
		#endregion

		#region BaseCommand overrides
		public override void OnClick()
		{
			FindJobForm ipFindJobForm = new FindJobForm();
			ipFindJobForm.ShowDialog();

			// A blank or unset clause skips the whole search, and the form is then only disposed.
			if (ipFindJobForm.WhereClause != "" && ipFindJobForm.WhereClause != null)
			{
				// get a query and execute it
				IJTXQuery ipQuery = m_pApplication.CurrentDatabase.CreateQuery();
				ipQuery.FieldNames = "JOB_ID, JOB_ID, JOB_NAME, ASSIGNED_TO, START_DATE, DUE_DATE, DESCRIPTION";
				ipQuery.FieldDescriptions = Resources.FieldDescriptions;
				ipQuery.Tables = m_pApplication.CurrentDatabase.QualifyDatasetName(Constants.JTX_JOBS_TABLE);
				ipQuery.WhereClause = ipFindJobForm.WhereClause;

				IJTXQueryResults ipResults = new JTXQueryResults(m_pApplication);
				try
				{
					ipResults.XML = ipQuery.EvaluateXML();
				}
				catch (Exception)
				{
					// Any evaluation error is replaced by one exception carrying the invalid-query
					// text, so the database's own message is not passed on.
					throw new Exception(Resources.InvalidQuery);
				}

				// Results are shown only when the view panel is a job panel; otherwise the query
				// runs but nothing is displayed.
				if (m_pApplication.CurrentView.ViewPanel is IJTXJobViewPanel)
				{
					// display results in view
					IJTXJobViewPanel ipJobViewPanel = (IJTXJobViewPanel) m_pApplication.CurrentView.ViewPanel;
					ipJobViewPanel.SetJobResults(ipResults);

					// update status bar
					m_pApplication.StatusMessage = string.Format(Resources.NumJobsFound, ipResults.JobIDs.Count);

					// Add the query to the existing ones in contents panel
					IJTXJobContentsPanel ipJobContentsPanel = m_pApplication.CurrentView.ContentsPanel as IJTXJobContentsPanel;
					// The contents panel is optional. If it is not a job contents panel, the query
					// is simply not listed.
					if (ipJobContentsPanel != null)
					{
						ipJobContentsPanel.AddSearchQuery(new TempJobQuery(ipQuery), "");
					}
				}
			}
			ipFindJobForm.Dispose();
		}

		public override bool Enabled
		{
			get
			{
				return (m_pApplication.CurrentView is IJTXJobView);
			}
		}
		#endregion // BaseCommand overrides
	}
}
