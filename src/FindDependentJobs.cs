/*
 * Lists the jobs linked by dependency to the one job selected in the job view. Enabled looks up
 * and caches the job view panel on its first evaluation. OnClick uses that cached panel to read
 * the selected job ID and to query the jobs and job dependency tables for rows where that job
 * appears on either side of a dependency. It then pushes the XML results back into the panel and
 * shows a count in the status bar.
 */
using System;
using ESRI.ArcGIS;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	/// <summary>
	/// Summary description for FindDependentJobs.
	/// </summary>
	internal class FindDependentJobs : BaseCommand
	{
		#region class members
		/// <summary>
		/// Filled lazily by Enabled and not reset afterwards, so OnClick depends on Enabled having
		/// run first.
		/// </summary>
		IJTXJobViewPanel				m_ipJobViewPanel;
		#endregion

		#region constructors
		public FindDependentJobs()
		{
			m_strName="ESRI.ArcGIS.JTXUI.Commands.FindDependentJobs";		
			m_strCaption = global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.CaptionFindDepJobs;
			m_strToolTip = global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.CaptionFindDepJobs;
			m_bEnabled=false;
			SetIcon(global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.cmd_find_related_jobs);
		}
		#endregion

		#region overriden BaseCommand members
		public override void OnClick()
		{ 		
			string			strJobID;
			IJTXQuery		ipQuery;
			IJTXQueryResults	ipQueryResults;

			// Reads the first selected job; Enabled has already required exactly one.
			strJobID = m_ipJobViewPanel.SelectedJobs[0].ID.ToString();
						
			// get the conditions
			ipQuery = m_pApplication.CurrentDatabase.CreateQuery();
			ipQuery.Tables = Constants.JTX_TABLE_JTX_JOB_DEPENDENCY_TABLE + "," + Constants.JTX_TABLE_JTX_JOBS_TABLE;

			ipQuery.FieldNames = string.Format("{0}.{1},", Constants.JTX_TABLE_JTX_JOBS_TABLE, Constants.FIELD_JOBID ) + 
				string.Format("{0}.{1},", Constants.JTX_TABLE_JTX_JOB_DEPENDENCY_TABLE, Constants.FIELD_JOBID ) +
				string.Format("{0}.{1}", Constants.JTX_TABLE_JTX_JOB_DEPENDENCY_TABLE, Constants.FIELD_JTX_DEP_JOB_ID );
			
			ipQuery.FieldDescriptions = Properties.Resources.FieldDescriptionsDependentJobs;

			// For selected job 7, the clause joins the two tables on the job ID field and keeps
			// dependency rows whose job ID field or dependent job ID field equals 7, so a match
			// can come from either column.
			ipQuery.WhereClause = string.Format("{0}.{1}={2}.{1} AND ( ", Constants.JTX_TABLE_JTX_JOBS_TABLE, Constants.FIELD_JOBID ,  Constants.JTX_TABLE_JTX_JOB_DEPENDENCY_TABLE)
				+ string.Format("{0}.{1}={2} OR ", Constants.JTX_TABLE_JTX_JOB_DEPENDENCY_TABLE, Constants.FIELD_JOBID, strJobID)					
				+ string.Format("{0}.{1}={2} )", Constants.JTX_TABLE_JTX_JOB_DEPENDENCY_TABLE, Constants.FIELD_JTX_DEP_JOB_ID ,strJobID);

			// then get the results from the XML
			ipQueryResults = new JTXQueryResults(m_pApplication);
			try
			{
				ipQueryResults.XML = ipQuery.EvaluateXML();
			}
			catch(Exception)
			{
				throw new Exception(Properties.Resources.InvalidQuery);
			}

			//Set the job results
			m_ipJobViewPanel.SetJobResults(ipQueryResults);

			// draw it on the screen
			m_pApplication.StatusMessage =  string.Format(Properties.Resources.NumJobsFound, ipQueryResults.JobIDs.Count);
		}		
		
		//only enable this command if there is a selection
		public override bool Enabled
		{
			get
			{
				if(m_ipJobViewPanel == null)
					m_ipJobViewPanel = m_pApplication.CurrentView.ViewPanel as IJTXJobViewPanel;
				
				return m_pApplication.CurrentView is IJTXJobView && m_ipJobViewPanel.SelectedJobs.Count== 1;
			}
		}
		#endregion				
	}
}
