/*
 * Shuts the application down when clicked; it sets no icon and reuses the exit caption as its
 * tooltip.
 */
using ESRI.ArcGIS;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	/// <summary>
	/// Summary description for ExitCommand.
	/// </summary>
	public class ExitCommand : BaseCommand
	{
		public ExitCommand()
		{
			m_strName="ESRI.ArcGIS.JTXUI.Commands.ExitCommand";
			m_strCaption = global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.CaptionExit;
			m_strToolTip = global::ESRI.ArcGIS.JTXUI.Commands.Properties.Resources.CaptionExit;
		}
		
		#region overridden parent functions
		public override void OnClick()
		{
			m_pApplication.Shutdown();
		}	
		#endregion
	}
}
