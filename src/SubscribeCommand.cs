using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using ESRI.ArcGIS.JTXUI.Commands.Forms;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	/// <summary>
	/// Opens the subscription form for the current user's email. The subscribe privilege is read
	/// only on attach.
	/// </summary>
	internal class SubscribeCommand : BaseCommand
	{
		private bool m_CanSubscribeNotifications;

		public SubscribeCommand()
		{
			m_strName = "ESRI.ArcGIS.JTXUI.Commands.SubscribeCommand";
			m_strCaption = Resources.CaptionSubscribe;
			m_strToolTip = Resources.CaptionSubscribe;

			SetIcon(Resources.cmd_subscribe);
		}

		public override void Attach(object initData)
		{
			base.Attach(initData);

			m_CanSubscribeNotifications = ConfigurationCache.CurrentUserHasPrivilege(Constants.PRIV_CAN_SUBSCRIBE_NOTIFICATIONS);
		}

		public override bool Enabled
		{
			get
			{
				return m_CanSubscribeNotifications;
			}
		}

		public override void OnClick()
		{
			IJTXDatabase ipJTXDatabase = this.m_pApplication.CurrentDatabase;

			//get email of current user. If the email property is empty, prompt user to set. Take user to user profile 
			string strEmail = ConfigurationCache.GetCurrentJTXUser().Email;
			// An email is required. Users allowed to edit their profile are sent to the profile
			// editor first.
			if (string.IsNullOrEmpty(strEmail))
			{
				//if the user has privilege, direct them to the UserProfile to update their email
				if (ConfigurationCache.HasPrivilege(Constants.PRIV_CAN_UPDATE_USER_PROFILE))
				{
					MessageBox.Show(Resources.PromptSetEmail);
					frmUser frm = new frmUser(ipJTXDatabase);
					frm.User = ConfigurationCache.GetCurrentJTXUser();
					frm.ViewEditUser(ConfigurationCache.HasPrivilege(Constants.PRIV_CAN_UPDATE_USER_PROFILE), false);
					frm.Dispose();
				}

				// Read again after the profile form so that an address set there is used. If it is
				// still empty, stop.
				strEmail = ConfigurationCache.GetCurrentJTXUser().Email;
				if (string.IsNullOrEmpty(strEmail))
				{
					MessageBox.Show(Resources.EmailNotSet, Resources.Error);
					return;
				}
			}

			//show form
			frmMultiSubscribe frm2 = new frmMultiSubscribe(ipJTXDatabase, strEmail);
			frm2.ShowDialog();
			frm2.Dispose();
		}
	}
}
