/*
 * Shows a warning, then opens a modal dialog for exporting transactions from the current database.
 * The command is enabled only for users whose privileges include the export-transactions
 * privilege.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	/// <summary>
	/// Summary description for ExportTransactions.
	/// </summary>
	internal class ExportTransactions : BaseCommand
	{


		#region Constructors
		public ExportTransactions()
		{

			m_strName="ESRI.ArcGIS.JTXUI.Commands.ExportTransactions";
			m_strCaption = global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.CaptionExportTransactions;
			m_strToolTip = global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.CaptionExportTransactions;
		}
		#endregion

		#region Overriden BaseCommand Members
		public override void OnClick()
		{
			MessageBox.Show(Properties.Resources.WarningExportTransactions, Properties.Resources.CaptionExportTransactions, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			ESRI.ArcGIS.JTXUI.promptExportTransactions form = new promptExportTransactions(m_pApplication.CurrentDatabase);
			// ShowDialog blocks until the user closes the form, so Dispose runs only after the
			// export dialog has finished.
			form.ShowDialog();
			form.Dispose();
		}


		public override bool Enabled
		{
			get
			{
				// The privilege list is fetched each time Enabled is queried rather than cached at
				// Attach.
				return ConfigurationCache.GetPrivileges().Contains(Constants.PRIV_CAN_EXPORT_TRANSACTIONS);
			}
		}
		#endregion
	}

}
