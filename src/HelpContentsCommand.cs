/*
 * Menu command with no icon that opens the application help when clicked. Beyond its name,
 * captions and that click action, it relies on the base command.
 */
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	internal class HelpContentsCommand : BaseCommand
	{

		#region class constructors
		public HelpContentsCommand()
		{
			m_strName = "ESRI.ArcGIS.JTXUI.Commands.HelpContentsCommand";
			m_strCaption = Resources.CaptionHelp;
			m_strToolTip = Resources.TipHelp;

			SetIcon(null);
		}
		#endregion


		#region BaseCommand overrides

		public override void OnClick()
		{
            JTXUtilities.InvokeHelp();
		}
		#endregion
	}
}
