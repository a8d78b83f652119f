/*
 * Lets a user with the set-login privilege add or edit their own individual login for one data
 * workspace. OnClick has the user pick a workspace, then finds its configuration in the current
 * database's connection by database ID. It looks up the current system user's stored login and
 * opens the login form in add or edit mode. A confirmed change is stored, and the cached data
 * workspace names are invalidated.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI.Forms;
using ESRI.ArcGIS.JTXUI.Commands.Properties;

using ESRI.ArcGIS.JTX.Utilities;

namespace ESRI.ArcGIS.JTXUI.Commands
{
  class SetDatabaseLogin : BaseCommand
  {
    private bool m_canManageLogin = false;

    public SetDatabaseLogin() 
      : base()
    {
      m_strName = "ESRI.ArcGIS.JTXUI.Commands.SetDatabaseLogin";
      m_strCaption = Resources.CaptionSetDatabaseLogin;
      m_strToolTip = Resources.CaptionSetDatabaseLogin;
    }

    public override void Attach(object initData)
    {
      base.Attach(initData);
      // See if the user has a privilege to set the database login
      m_canManageLogin = ConfigurationCache.GetPrivileges().Contains(Constants.PRIV_CAN_SET_DB_LOGIN);
    }

    public override bool Enabled
    {
      get
      {
        return m_canManageLogin;
      }
    }

    public override void OnClick()
    {
      // Get the data workspace selector
      IJTXDataWorkspaceSelector selector = ConfigurationCache.GetDataWorkspaceSelector(true);
      // Ask the user to select the database workspace
      IJTXDataWorkspaceName workspaceName;
      // A false result or a null name is treated as a cancel, and nothing changes.
      bool bOK = selector.DoModal(m_pApplication.CurrentDatabase, null, out workspaceName);
      if (bOK && workspaceName != null) 
      {
        IJTXDatabaseConnectionManager conMgr = new JTXDatabaseConnectionManagerClass();
        IJTXDatabaseConnection dbConnection = conMgr.GetConnection(m_pApplication.CurrentDatabase.Alias);
        IJTXWorkspaceConfiguration workspaceConfig = null;
        // Each non-matching entry resets workspaceConfig to null, so it stays non-null only on a
        // DatabaseID match. With zero workspaces it also stays null.
        for (int i = 0; i < dbConnection.DataWorkspaceCount; i++) 
        {
          workspaceConfig = dbConnection.get_DataWorkspace(i);
          if (workspaceConfig.DatabaseID == workspaceName.DatabaseID)
            break;
          else
            workspaceConfig = null;
        }
        // An unmatched workspace, or one without individual logins, ends the command silently with
        // no message.
        if (workspaceConfig == null) return;

        // Individual logins only
        if (!workspaceConfig.IndividualLogins) return;

        // Check to see if login has been already stored
        IJTXWorkspaceLogin login = null;
        // This uses the same pattern as above: login stays non-null only when a stored login's
        // user name matches the current system user. Both names are upper-cased first, so "abc"
        // matches "ABC".
        for (int i = 0; i < workspaceConfig.LoginCount; i++) 
        {
          login = workspaceConfig.get_Login(i);
          if (login.JTXUserName.ToUpper() == ConfigurationCache.GetCurrentSystemUser().ToUpper())
            break;
          else
            login = null;
        }

        try 
        {
          bool bLoginChanged = false;
          if (login == null) 
          {
            // This login has never been stored - add new
            IndividualLoginProperties frmProps = new IndividualLoginProperties(m_pApplication.CurrentDatabase as IJTXDatabase);
            IJTXWorkspaceLogin newLogin;
            // Store runs only when the form returns true. Otherwise nothing is written and the
            // names are not invalidated.
            if (frmProps.AddLogin(ConfigurationCache.GetCurrentSystemUser(), true, workspaceConfig, out newLogin))
            {
              // Store workspace configuration
              workspaceConfig.Store();
              bLoginChanged = true;
            }
          }
          else
          {
            // A login has been already stored - edit existing
            IndividualLoginProperties frmProps = new IndividualLoginProperties(m_pApplication.CurrentDatabase as IJTXDatabase);
            // This edits the matched login in place and stores the configuration only when the
            // form reports a change.
            if (frmProps.EditLogin(true, workspaceConfig, login, ConfigurationCache.GetCurrentSystemUser()))
            {
              // Store workspace configuration
              workspaceConfig.Store();
              bLoginChanged = true;
            }
          }

          // Refresh the data workspace names
          if (bLoginChanged)
          {
            ((IJTXDatabase2)m_pApplication.CurrentDatabase).InvalidateDataWorkspaceNames();
          }
        }
        catch (COMException exc)
        {
          // 0x8004151C - insufficient permissions
          if (exc.ErrorCode == unchecked((int)0x8004151C)) 
          {
            // For this one error code, a localized permissions message replaces the raw COM text.
            // Other exception types are not caught here.
            MessageBox.Show(Resources.InsufficientPermissionsJTX_DB, 
              Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
          }
          else
          {
            // Any other COM error is shown with its own message, and the command ends without
            // invalidating the names.
            MessageBox.Show(exc.Message,
              Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
          }
        }        
      }
    }
  }
}
