/*
 * Toggles the shared auto-fit workflow setting held in ConfigurationCache and reports that same
 * setting back as the button's checked state through Checked.
 */
using ESRI.ArcGIS;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;


namespace ESRI.ArcGIS.JTXUI.Commands

{
	/// <summary>
	/// Summary description for AutoFitWorkflowCommand.
	/// </summary>
	internal class AutoFitWorkflowCommand : BaseCommand, IJTXToolbarStateButton
	{
		public AutoFitWorkflowCommand()
		{
			m_strName="ESRI.ArcGIS.JTXUI.Commands.AutoFitWorkflowCommand";
			m_strCaption = global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.CaptionAutoFitWorkflow;
			m_strToolTip = global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.TipAutoFitWorkflow;
			SetIcon(global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.ZoomToFullExtentB16);
		
		}
		#region Overridden class methods
		public override void OnClick()
		{
			// The click only flips the cached flag, and because Checked reads the same value, the
			// toolbar state follows it with no separate field to keep in step.
			ConfigurationCache.AutoFitWorkflow  = !ConfigurationCache.AutoFitWorkflow ;
		}

		public override bool Enabled
		{
			get
			{
				return true;
			}
		}

		#endregion
		#region IJTXToolbarStateButton Members

		public bool Checked
		{
			get
			{
				return ConfigurationCache.AutoFitWorkflow;
			}
		}

		#endregion

	}
}
