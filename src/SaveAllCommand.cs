/*
 * Toolbar command that saves every pending change in the current view panel and shows any
 * exception from the save in a warning box instead of letting it escape.
 */
using System;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI.Commands;
using ESRI.ArcGIS.JTX.Utilities;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    class SaveAllCommand :BaseCommand
    {
        public SaveAllCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.SaveAllCommand";
            m_strCaption = Resources.CaptionSaveAll;
            m_strToolTip = Resources.TipSaveAll;
            // The Enabled override below returns true unconditionally, so the command is always
            // available despite this initial value.
            m_bEnabled = false;

            SetIcon(Resources.saveall);
        }

        public override void OnClick()
        {
            try
            {
                // Acts on whichever view is current; no job selection is checked.
                this.m_pApplication.CurrentView.ViewPanel.SaveAll();
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, Resources.ErrorSaving, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public override bool Enabled
        {

            get
            {
                return true;
            }
        }
    }
}
