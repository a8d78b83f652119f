using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ESRI.ArcGIS.JTXUI.Commands.Forms
{
	public class frmMultiSubscribe : System.Windows.Forms.Form
	{
    private Dictionary<string, ESRI.ArcGIS.JTX.IJTXNotificationType> jobNotifAdd = new Dictionary<string, ESRI.ArcGIS.JTX.IJTXNotificationType>();
    private Dictionary<string, ESRI.ArcGIS.JTX.IJTXNotificationType> jobNotifRemove = new Dictionary<string, ESRI.ArcGIS.JTX.IJTXNotificationType>();
    private Dictionary<string, ESRI.ArcGIS.JTX.IJTXChangeRule> spatNotifAdd = new Dictionary<string, ESRI.ArcGIS.JTX.IJTXChangeRule>();
    private Dictionary<string, ESRI.ArcGIS.JTX.IJTXChangeRule> spatNotifRemove = new Dictionary<string, ESRI.ArcGIS.JTX.IJTXChangeRule>();
    private ESRI.ArcGIS.JTX.IJTXDatabase m_ipDatabase;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.TabControl tbcNotifications;
    private System.Windows.Forms.TabPage tabPage1;
    private System.Windows.Forms.TabPage tabPage2;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lblEmailToSubscribe;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label lblEmailToSubscribeSpat;
    private Infragistics.Win.UltraWinListView.UltraListView lstSpatNotifications;
    private Infragistics.Win.UltraWinListView.UltraListView lstJobNotifications;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;

    private frmMultiSubscribe()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

    public frmMultiSubscribe(ESRI.ArcGIS.JTX.IJTXDatabase db, string email)
      : this()
    {
      m_ipDatabase = db;
      lblEmailToSubscribe.Text = email;
      lblEmailToSubscribeSpat.Text = email;
    }

    private bool stringMatcher(string str)
    {
      return str.Equals(lblEmailToSubscribe.Text, StringComparison.CurrentCultureIgnoreCase);
    }

    private int IndexOf(ESRI.ArcGIS.esriSystem.IStringArray array, string str, int startPos)
    {
      if ((array == null) ||
        ((str == null) || (str.Length == 0)))
      {
        return -1;
      }
      for (int i = startPos; i < array.Count; i++)
      {
        if (array.get_Element(i).Equals(str, StringComparison.CurrentCultureIgnoreCase))
        {
          return i;
        }
      }
      return -1;
    }

    private void FlipCheckState(Infragistics.Win.UltraWinListView.UltraListViewItem item)
    {
      if (item.CheckState == CheckState.Checked)
      {
        item.CheckState = CheckState.Unchecked;
      }
      else
      {
        item.CheckState = CheckState.Checked;
      }
    }

		/// <summary>
    /// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMultiSubscribe));
      Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ColumnHeader1 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("Subject");
      Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ColumnHeader2 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("Description");
      this.cmdOK = new System.Windows.Forms.Button();
      this.cmdCancel = new System.Windows.Forms.Button();
      this.tbcNotifications = new System.Windows.Forms.TabControl();
      this.tabPage1 = new System.Windows.Forms.TabPage();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.label1 = new System.Windows.Forms.Label();
      this.lblEmailToSubscribe = new System.Windows.Forms.Label();
      this.lstJobNotifications = new Infragistics.Win.UltraWinListView.UltraListView();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
      this.label2 = new System.Windows.Forms.Label();
      this.lblEmailToSubscribeSpat = new System.Windows.Forms.Label();
      this.lstSpatNotifications = new Infragistics.Win.UltraWinListView.UltraListView();
      this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
      this.tbcNotifications.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lstJobNotifications)).BeginInit();
      this.tabPage2.SuspendLayout();
      this.flowLayoutPanel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lstSpatNotifications)).BeginInit();
      this.flowLayoutPanel3.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmdOK
      // 
      resources.ApplyResources(this.cmdOK, "cmdOK");
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.UseVisualStyleBackColor = true;
      this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
      // 
      // cmdCancel
      // 
      this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.cmdCancel, "cmdCancel");
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.UseVisualStyleBackColor = true;
      this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
      // 
      // tbcNotifications
      // 
      this.tbcNotifications.Controls.Add(this.tabPage1);
      this.tbcNotifications.Controls.Add(this.tabPage2);
      resources.ApplyResources(this.tbcNotifications, "tbcNotifications");
      this.tbcNotifications.Name = "tbcNotifications";
      this.tbcNotifications.SelectedIndex = 0;
      // 
      // tabPage1
      // 
      this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
      this.tabPage1.Controls.Add(this.flowLayoutPanel1);
      resources.ApplyResources(this.tabPage1, "tabPage1");
      this.tabPage1.Name = "tabPage1";
      // 
      // flowLayoutPanel1
      // 
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.Controls.Add(this.label1);
      this.flowLayoutPanel1.Controls.Add(this.lblEmailToSubscribe);
      this.flowLayoutPanel1.Controls.Add(this.lstJobNotifications);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // lblEmailToSubscribe
      // 
      resources.ApplyResources(this.lblEmailToSubscribe, "lblEmailToSubscribe");
      this.lblEmailToSubscribe.Name = "lblEmailToSubscribe";
      // 
      // lstJobNotifications
      // 
      this.lstJobNotifications.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
      this.lstJobNotifications.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.SingleAutoDrag;
      resources.ApplyResources(this.lstJobNotifications, "lstJobNotifications");
      // 
      // 
      // 
      this.lstJobNotifications.MainColumn.AllowMoving = Infragistics.Win.DefaultableBoolean.False;
      this.lstJobNotifications.MainColumn.Key = "Name";
      this.lstJobNotifications.MainColumn.Sorting = Infragistics.Win.UltraWinListView.Sorting.Ascending;
      this.lstJobNotifications.MainColumn.Text = "Spatial Notification";
      this.lstJobNotifications.Name = "lstJobNotifications";
      ColumnHeader1.Key = "Subject";
      ColumnHeader1.Text = "Subject";
      ColumnHeader1.Width = 200;
      this.lstJobNotifications.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ColumnHeader1});
      this.lstJobNotifications.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
      this.lstJobNotifications.ViewSettingsDetails.AllowColumnMoving = false;
      this.lstJobNotifications.ViewSettingsDetails.CheckBoxStyle = Infragistics.Win.UltraWinListView.CheckBoxStyle.CheckBox;
      this.lstJobNotifications.ViewSettingsDetails.FullRowSelect = true;
      this.lstJobNotifications.ViewSettingsDetails.ImageSize = new System.Drawing.Size(0, 0);
      this.lstJobNotifications.ItemDoubleClick += new Infragistics.Win.UltraWinListView.ItemDoubleClickEventHandler(this.lstJobNotifications_ItemDoubleClick);
      this.lstJobNotifications.ItemCheckStateChanged += new Infragistics.Win.UltraWinListView.ItemCheckStateChangedEventHandler(this.lstJobNotifications_ItemCheckStateChanged);
      // 
      // tabPage2
      // 
      this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
      this.tabPage2.Controls.Add(this.flowLayoutPanel2);
      resources.ApplyResources(this.tabPage2, "tabPage2");
      this.tabPage2.Name = "tabPage2";
      // 
      // flowLayoutPanel2
      // 
      resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
      this.flowLayoutPanel2.Controls.Add(this.label2);
      this.flowLayoutPanel2.Controls.Add(this.lblEmailToSubscribeSpat);
      this.flowLayoutPanel2.Controls.Add(this.lstSpatNotifications);
      this.flowLayoutPanel2.Name = "flowLayoutPanel2";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // lblEmailToSubscribeSpat
      // 
      resources.ApplyResources(this.lblEmailToSubscribeSpat, "lblEmailToSubscribeSpat");
      this.lblEmailToSubscribeSpat.Name = "lblEmailToSubscribeSpat";
      // 
      // lstSpatNotifications
      // 
      this.lstSpatNotifications.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
      this.lstSpatNotifications.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.SingleAutoDrag;
      resources.ApplyResources(this.lstSpatNotifications, "lstSpatNotifications");
      // 
      // 
      // 
      this.lstSpatNotifications.MainColumn.AllowMoving = Infragistics.Win.DefaultableBoolean.False;
      this.lstSpatNotifications.MainColumn.Key = "Name";
      this.lstSpatNotifications.MainColumn.Sorting = Infragistics.Win.UltraWinListView.Sorting.Ascending;
      this.lstSpatNotifications.MainColumn.Text = "Spatial Notification";
      this.lstSpatNotifications.Name = "lstSpatNotifications";
      ColumnHeader2.Key = "Description";
      ColumnHeader2.Text = "Description";
      ColumnHeader2.Width = 200;
      this.lstSpatNotifications.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ColumnHeader2});
      this.lstSpatNotifications.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
      this.lstSpatNotifications.ViewSettingsDetails.AllowColumnMoving = false;
      this.lstSpatNotifications.ViewSettingsDetails.CheckBoxStyle = Infragistics.Win.UltraWinListView.CheckBoxStyle.CheckBox;
      this.lstSpatNotifications.ViewSettingsDetails.FullRowSelect = true;
      this.lstSpatNotifications.ViewSettingsDetails.ImageSize = new System.Drawing.Size(0, 0);
      this.lstSpatNotifications.ItemDoubleClick += new Infragistics.Win.UltraWinListView.ItemDoubleClickEventHandler(this.lstSpatNotifications_ItemDoubleClick);
      this.lstSpatNotifications.ItemCheckStateChanged += new Infragistics.Win.UltraWinListView.ItemCheckStateChangedEventHandler(this.lstSpatNotifications_ItemCheckStateChanged);
      // 
      // flowLayoutPanel3
      // 
      this.flowLayoutPanel3.Controls.Add(this.cmdCancel);
      this.flowLayoutPanel3.Controls.Add(this.cmdOK);
      resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
      this.flowLayoutPanel3.Name = "flowLayoutPanel3";
      // 
      // frmMultiSubscribe
      // 
      this.AcceptButton = this.cmdOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cmdCancel;
      this.ControlBox = false;
      this.Controls.Add(this.flowLayoutPanel3);
      this.Controls.Add(this.tbcNotifications);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "frmMultiSubscribe";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.frmMultiSubscribe_Load);
      this.tbcNotifications.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lstJobNotifications)).EndInit();
      this.tabPage2.ResumeLayout(false);
      this.flowLayoutPanel2.ResumeLayout(false);
      this.flowLayoutPanel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lstSpatNotifications)).EndInit();
      this.flowLayoutPanel3.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion

    private void frmMultiSubscribe_Load(object sender, System.EventArgs e)
		{
      ESRI.ArcGIS.JTX.IJTXNotificationConfiguration notifManager =
        m_ipDatabase.ConfigurationManager as ESRI.ArcGIS.JTX.IJTXNotificationConfiguration;
      ESRI.ArcGIS.JTX.IJTXNotificationTypeSet notifs = notifManager.NotificationTypes;
      for (int i = 0; i < notifs.Count; i++)
      {
        ESRI.ArcGIS.JTX.IJTXNotificationType notif = notifs[i];
        Infragistics.Win.UltraWinListView.UltraListViewItem item = new Infragistics.Win.UltraWinListView.UltraListViewItem(notif.Type, new object[] { notif.SubjectTemplate });
        item.Key = notif.Type;
        item.Tag = notif;
        bool subscribed = Array.Find(notif.Subscribers, stringMatcher) != null;
        item.CheckState = subscribed ? CheckState.Checked : CheckState.Unchecked;
        lstJobNotifications.Items.Add(item);
      }

      ESRI.ArcGIS.JTX.IJTXChangeRuleSet rules = ((ESRI.ArcGIS.JTX.IJTXDatabase2) m_ipDatabase).SpatialNotificationManager.ChangeRules;
      for (int i = 0; i < rules.Count; i++)
      {
        ESRI.ArcGIS.JTX.IJTXChangeRule rule = rules[i];
        ESRI.ArcGIS.JTX.IJTXEmailSpatialNotifier emailNotifier = rule.Notifier as ESRI.ArcGIS.JTX.IJTXEmailSpatialNotifier;
        if (emailNotifier != null)
        {
          Infragistics.Win.UltraWinListView.UltraListViewItem item = new Infragistics.Win.UltraWinListView.UltraListViewItem(rule.Name, new object[] { rule.Description });
          item.Key = rule.Name;
          item.Tag = rule;
          int index = IndexOf(emailNotifier.Subscribers, lblEmailToSubscribe.Text, 0);
          item.CheckState = (index == -1) ? CheckState.Unchecked : CheckState.Checked;
          lstSpatNotifications.Items.Add(item);
        }
      }
		}

    private void cmdOK_Click(object sender, System.EventArgs e)
    {
      try
      {
        foreach (ESRI.ArcGIS.JTX.IJTXNotificationType notif in this.jobNotifAdd.Values)
        {
          notif.Subscribe(lblEmailToSubscribe.Text);
          notif.Store();
        }
        foreach (ESRI.ArcGIS.JTX.IJTXNotificationType notif in this.jobNotifRemove.Values)
        {
          notif.UnSubscribe(lblEmailToSubscribe.Text);
          notif.Store();
        }
      }
      catch (Exception ex)
      {
        m_ipDatabase.LogMessage(5, 500, "Error updating subscribers for job notification: " + ex.Message);
        MessageBox.Show(Properties.Resources.ErrorUpdatingSubscribers,
          Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      try
      {
        foreach (ESRI.ArcGIS.JTX.IJTXChangeRule rule in this.spatNotifAdd.Values)
        {
          ESRI.ArcGIS.JTX.IJTXEmailSpatialNotifier email = rule.Notifier as ESRI.ArcGIS.JTX.IJTXEmailSpatialNotifier;
          email.Subscribers.Add(lblEmailToSubscribe.Text);
          rule.Store();
        }
        foreach (ESRI.ArcGIS.JTX.IJTXChangeRule rule in this.spatNotifRemove.Values)
        {
          ESRI.ArcGIS.JTX.IJTXEmailSpatialNotifier email = rule.Notifier as ESRI.ArcGIS.JTX.IJTXEmailSpatialNotifier;
          ESRI.ArcGIS.esriSystem.IStringArray array = email.Subscribers;
          int index = IndexOf(array, lblEmailToSubscribe.Text, 0);
          while (index >= 0)
          {
            array.Remove(index);
            index = IndexOf(array, lblEmailToSubscribe.Text, index);
          }
          rule.Store();
        }
      }
      catch (Exception ex)
      {
        m_ipDatabase.LogMessage(5, 500, "Error updating subscribers for spatial notification: " + ex.Message);
        MessageBox.Show(Properties.Resources.ErrorUpdatingSubscribers,
          Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      this.DialogResult = DialogResult.OK;
    }

    private void cmdCancel_Click(object sender, System.EventArgs e)
    {
      this.Hide();
    }

    private void lstSpatNotifications_ItemCheckStateChanged(object sender, Infragistics.Win.UltraWinListView.ItemCheckStateChangedEventArgs e)
    {
      ESRI.ArcGIS.JTX.IJTXChangeRule rule = e.Item.Tag as ESRI.ArcGIS.JTX.IJTXChangeRule;
      if (e.Item.CheckState == CheckState.Checked)
      {
        if (spatNotifRemove.ContainsKey(rule.Name))
        {
          spatNotifRemove.Remove(rule.Name);
        }
        else
        {
          spatNotifAdd.Add(rule.Name, rule);
        }
      }
      else
      {
        if (spatNotifAdd.ContainsKey(rule.Name))
        {
          spatNotifAdd.Remove(rule.Name);
        }
        else
        {
          spatNotifRemove.Add(rule.Name, rule);
        }
      }
    }

    private void lstJobNotifications_ItemCheckStateChanged(object sender, Infragistics.Win.UltraWinListView.ItemCheckStateChangedEventArgs e)
    {
      ESRI.ArcGIS.JTX.IJTXNotificationType notifType = e.Item.Tag as ESRI.ArcGIS.JTX.IJTXNotificationType;
      if (e.Item.CheckState == CheckState.Checked)
      {
        if (jobNotifRemove.ContainsKey(notifType.Type))
        {
          jobNotifRemove.Remove(notifType.Type);
        }
        else
        {
          jobNotifAdd.Add(notifType.Type, notifType);
        }
      }
      else
      {
        if (jobNotifAdd.ContainsKey(notifType.Type))
        {
          jobNotifAdd.Remove(notifType.Type);
        }
        else
        {
          jobNotifRemove.Add(notifType.Type, notifType);
        }
      }
    }

    private void lstJobNotifications_ItemDoubleClick(object sender, Infragistics.Win.UltraWinListView.ItemDoubleClickEventArgs e)
    {
      FlipCheckState(e.Item);
    }

    private void lstSpatNotifications_ItemDoubleClick(object sender, Infragistics.Win.UltraWinListView.ItemDoubleClickEventArgs e)
    {
      FlipCheckState(e.Item);
    }
	}

}
