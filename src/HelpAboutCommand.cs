/*
 * Adds an About entry to the toolbar with no icon. Clicking it opens the about form as a modal
 * dialog and disposes the form once it closes.
 */
using ESRI.ArcGIS.JTXUI.Forms;
using System.Windows.Forms;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    internal class HelpAboutCommand : BaseCommand
    {
        public HelpAboutCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.HelpAboutCommand";
            m_strCaption = Properties.Resources.CaptionAbout;
            m_strToolTip = Properties.Resources.CaptionAbout;
            SetIcon(null);
        }

        #region Overrides
        /// <summary>
        /// Called when the user clicks the command.
        /// </summary>
        public override void OnClick()
        {
            frmAbout f = new frmAbout();
            f.ShowDialog();
            // ShowDialog does not dispose the form when it closes, so it is released here.
            f.Dispose();
        }
        #endregion //Overrides
    }
}
