/*
 * Toolbar toggle for the shared ConfigurationCache.AutoSelectCurrentStep flag: each click flips
 * it, and Checked reads the same flag back so the button's pressed state matches the setting.
 */
using ESRI.ArcGIS.JTXUI.Commands;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    class AutoSelectStepCommand : BaseCommand, IJTXToolbarStateButton
    {
        public AutoSelectStepCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.AutoSelectStepCommand";
            m_strCaption = Resources.CaptionAutoSelectCurrentStep;
            m_strToolTip = Resources.TipAutoSelectCurrentStep;
        }

        public override void OnClick()
        {
            ConfigurationCache.AutoSelectCurrentStep = !ConfigurationCache.AutoSelectCurrentStep;
        }

        /// <summary>
        /// Returns true unconditionally, so the toggle is available whatever view or selection is
        /// current.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return true;
            }
        }

        public bool Checked
        {
            get
            {
                return ConfigurationCache.AutoSelectCurrentStep; 
            }
        }
    }
}
