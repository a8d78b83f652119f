using System;
using System.Linq;
using System.Windows.Forms;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	/// <summary>
	/// Button that makes one alias the active job database. The previous alias is restored if the
	/// jobs table or AOI feature class is versioned, or if the current user is not registered
	/// there.
	/// </summary>
	internal class ChangeDatabaseCommand : BaseCommand, IJTXToolbarStateButton
	{
		private string m_strAlias;

		public ChangeDatabaseCommand(string strAlias)
		{
			m_strAlias = strAlias;
			m_strName = "ESRI.ArcGIS.JTXUI.Commands.ChangeDatabaseCommand";
			m_strCaption = m_strAlias;
			m_strToolTip = string.Format(Resources.ChangeDatabaseTo, m_strAlias);
		}


		override public void OnClick()
		{
			IJTXDatabaseConnectionManager ipDBConnMgr = new JTXDatabaseConnectionManagerClass();
			// Kept so that every refusal path below can put the previous database back.
			string strOldActiveDb = ipDBConnMgr.ActiveDatabaseName;

			try
			{
				ipDBConnMgr.SetActiveDatabase(m_strAlias);
			}
			catch (Exception)
			{
				// Nothing has changed when the alias cannot be set, so no reset is needed.
				MessageBox.Show(Resources.CannotFindDBAlias, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			IJTXDatabaseManager ipDBMgr = new JTXDatabaseManagerClass();
			IJTXDatabase ipNewDatabase = ipDBMgr.GetActiveDatabase(true);

			// Prevent versioning of JTX system tables.
			IFeatureWorkspace wsp = ipNewDatabase.JTXWorkspace as IFeatureWorkspace;
			IFeatureWorkspaceManage2 wspMan = ipNewDatabase.JTXWorkspace as IFeatureWorkspaceManage2;

			// Jobs table must not be versioned
			string jobsTable = ipNewDatabase.QualifyDatasetName(Constants.JTX_JOBS_TABLE);
			IDataset ds = wsp.OpenTable(jobsTable) as IDataset;

			IName jobsTableName = ds.FullName;

			// AOI featureclass must not be versioned
			string aoiFeatCls = ipNewDatabase.QualifyDatasetName(Constants.FEATCLASS_AOI);
			ds = wsp.OpenFeatureClass(aoiFeatCls) as IDataset;

			IName aoiFeatClsName = ds.FullName;

			// disallow switching to this database
			if (wspMan.IsRegisteredAsVersioned(jobsTableName) || wspMan.IsRegisteredAsVersioned(aoiFeatClsName))
			{
				MessageBox.Show(Resources.SystemTablesVersioned, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);

				// reset the active database
				ipDBConnMgr.SetActiveDatabase(strOldActiveDb);
				return;
			}

			// We'll put the original database (with its current user)
			// back in place if there are problems with the change
			// after this point

			string strUser = "";
			try
			{
				// The cache must be rebuilt for the new database before the current user can be
				// looked up in it.
				ConfigurationCache.InvalidateCache();
				ConfigurationCache.InitializeCache(ipNewDatabase);
				strUser = ConfigurationCache.GetCurrentSystemUser();

				// The current user will be checked on change database, see if we
				// can get it from config cache.
				IJTXConfiguration cfg = ipNewDatabase.ConfigurationManager;
				IJTXUser usr = cfg.GetUser(strUser);

				if (usr == null)
				{
					string message = string.Format(Resources.UserNotRegistered2, m_strAlias);
					MessageBox.Show(message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				
					// reset the active database
					ipDBConnMgr.SetActiveDatabase(strOldActiveDb);
					// The cache already holds the new database, so it is rebuilt again for the
					// restored one.
					ipNewDatabase = ipDBMgr.GetActiveDatabase(true);
				
					ConfigurationCache.InvalidateCache();
					ConfigurationCache.InitializeCache(ipNewDatabase);
					return;
				}
			}
			catch
			{
				// Current user must be registered in the db
				string message = string.Format(Resources.UserNotRegistered2, m_strAlias);
				// Any failure while loading the cache or the user is handled the same way as an
				// unregistered user.
				MessageBox.Show(message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);

				// reset the active database
				ipDBConnMgr.SetActiveDatabase(strOldActiveDb);
				ipNewDatabase = ipDBMgr.GetActiveDatabase(true);

				ConfigurationCache.InvalidateCache();
				ConfigurationCache.InitializeCache(ipNewDatabase);
				return;
			}

			// The application switches only after every check has passed.
			m_pApplication.SetCurrentDatabase(ipNewDatabase);
		}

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
				// Aliases are compared without regard to case.
				return m_pApplication.CurrentDatabase.Alias.ToUpper() == m_strAlias.ToUpper();
			}
		}
	}
}
