/*
 * Opens the user form for the current JTX user against the current database. Editing is allowed
 * only when the user holds the update-profile privilege.
 */
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using System.Windows.Forms;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    internal class UpdateUserInfoCommand : BaseCommand
    {
        public UpdateUserInfoCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.UpdateUserInfoCommand";
            m_strCaption = Properties.Resources.CaptionUpdateUserInfo;
            m_strToolTip = Properties.Resources.CaptionUpdateUserInfo;

            SetIcon(Properties.Resources.cmd_update_user);
        }

        /// <summary>
        /// Called when the user clicks the command
        /// </summary>
        public override void OnClick()
        {
            IJTXDatabase pDatabase = m_pApplication.CurrentDatabase;
            frmUser f = new frmUser(pDatabase);
            f.User = ConfigurationCache.GetCurrentJTXUser();
            // Is the user authorized to edit the user information?
            f.ViewEditUser(ConfigurationCache.HasPrivilege(Constants.PRIV_CAN_UPDATE_USER_PROFILE), false);
            // DialogResult is read after ViewEditUser returns. On OK, the configuration cache is
            // invalidated and then initialized again from the same database, in that order, before
            // the form is disposed.
            if (f.DialogResult == DialogResult.OK)
            {
                ConfigurationCache.InvalidateCache();
                ConfigurationCache.InitializeCache(pDatabase);
            }
            f.Dispose();
        }
    }
}
