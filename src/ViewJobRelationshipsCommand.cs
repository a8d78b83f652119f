/*
 * Opens a relationship viewer for the single job selected in the job view. The viewer is kept in a
 * field so that a later click first closes a still-visible earlier viewer, then creates and shows
 * a new one. Errors anywhere in this are shown in an error box.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using ESRI.ArcGIS.JTXUI.Forms;


namespace ESRI.ArcGIS.JTXUI.Commands
{
	internal class ViewJobRelationshipsCommand : BaseCommand
	{
		/// <summary>
		/// The last viewer this command opened, kept only so it can be closed before the next one
		/// is shown.
		/// </summary>
		private JobRelationshipViewer relationViewer;

		#region class constructor
		public ViewJobRelationshipsCommand()
		{
			m_strName = "ESRI.ArcGIS.JTXUI.Commands.ViewJobRelationshipsCommand";
			m_strCaption = Resources.CaptionViewRelationships;
			m_strToolTip = Resources.TipViewRelationships;
			m_bEnabled = false;

			SetIcon(Resources.DisplayRelationshipViewer16);
		}
		#endregion

		#region catalog command overrides

		public override void OnClick()
		{
			try
			{
				// Get the selected job.
				List<IJTXJob> ipSelectedJobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
				if (ipSelectedJobs == null || ipSelectedJobs.Count != 1)
					return;
				IJTXJob ipJob = ipSelectedJobs[0];

				// A hidden earlier viewer is not closed here; it is only dropped when the field is
				// replaced.
				if (relationViewer != null)
				{
					if (relationViewer.Visible)
						relationViewer.Close();
				}
				relationViewer = new JobRelationshipViewer();
                relationViewer.ShowJobRelationships(m_pApplication, m_pApplication.CurrentDatabase, ipJob);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public override bool Enabled
		{
			get
			{
				// The view must be a job view
				if (m_pApplication.CurrentView is IJTXJobView)
				{
					// One and only one job must be selected.
					List<IJTXJob> ipSelectedJobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
					// Exactly one selected job is required, matching the check in OnClick.
					if (ipSelectedJobs != null && ipSelectedJobs.Count == 1)
						return true;
				}

				return false;
			}
		}
		#endregion
	}
}
