/*
 * Builds a toolbar group with one ChangeDatabaseCommand button for each database name the
 * connection manager reports. The names are read once in the constructor, so the set of buttons is
 * fixed for the life of this instance. Attach passes its init data on to every button, and GetItem
 * hands the host the button at a given index.
 */
using System.Windows.Forms;
using System.Drawing;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.JTXUI.Commands
{
	internal class ChangeDatabaseToolbar : IJTXToolbarGroup
	{
		// object variables
		IJTXApplication m_pApplication;

		// string variables
		string[] m_strDBNames;

		// array variables
		IJTXToolbarButton[] m_pToolbarButtons;

		// instantiate New COM objects
		IJTXDatabaseConnectionManager m_pDBConnMan = new JTXDatabaseConnectionManagerClass();

		#region class constructor
		public ChangeDatabaseToolbar()
		{
			// Get the database names from the connection manager
			m_strDBNames = m_pDBConnMan.DatabaseNames;
			// Names and buttons share indexes, so ItemCount, taken from the names array, matches
			// the button array length.
			m_pToolbarButtons = new IJTXToolbarButton[m_strDBNames.Length];

			for (int i = 0; i < m_pToolbarButtons.Length; i++)
			{
				m_pToolbarButtons[i] = new ChangeDatabaseCommand(m_strDBNames[i]);
			}
		}
		#endregion


		#region IJTXToolbarGroup Members

		public int ItemCount
		{
			get
			{
				return m_strDBNames.Length;
			}
		}

		public void GetItem(int index, ref IJTXToolbarItemDef itemDef)
		{
			// index must lie between 0 and ItemCount minus 1. StartGroup false means no database
			// button opens a new group.
			itemDef.Item = m_pToolbarButtons[index];
			itemDef.StartGroup = false;
		}

		public void Attach(object initData)
		{
			// If the application is opening then the tools will attach else dont bother
			if (initData is IJTXApplication)
			{
				// The application is kept only when the init data is one, but the buttons are
				// attached in either case.
				m_pApplication = (IJTXApplication)initData;
			}

			for (int i = 0; i < m_pToolbarButtons.Length; i++)
			{
				m_pToolbarButtons[i].Attach(initData);
			}
		}

		public string Name
		{
			get
			{
				return "ESRI.ArcGIS.JTXUI.Commands.ChangeDatabaseToolbar";
			}
		}

		public string Caption
		{
			get
			{
				return Resources.ChangeDatabaseCaption;
			}
		}

		public string ToolTip
		{
			get
			{
				return Resources.ChangeDatabaseDesc;
			}
		}

		public bool Enabled
		{
			get
			{
				return true;
			}
		}

		public bool Visible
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
				return false;
			}
		}

		public Image Icon
		{
			get
			{
				return null;
			}
		}

		#endregion
	}
}
