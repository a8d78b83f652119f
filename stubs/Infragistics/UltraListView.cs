// Stand-in for a third-party list view control that no registry serves (not the vendor's code):
// a Windows Forms ListView in a details view with check boxes, with only the members that
// src/ calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
}

namespace Infragistics.Win.UltraWinListView
{
    public enum SelectionType { None, Single, SingleAutoDrag, Extended }
    public enum Sorting { None, Ascending, Descending }
    public enum UltraListViewStyle { Details, List }
    public enum CheckBoxStyle { None, CheckBox }

    public class UltraListViewItem
    {
        private CheckState m_checkState;

        public UltraListViewItem(object value, object[] subItemValues)
        {
            Value = value;
            SubItemValues = subItemValues;
        }

        public object Value { get; private set; }
        public object[] SubItemValues { get; private set; }
        public string Key { get; set; }
        public object Tag { get; set; }
        internal UltraListView Owner;
        internal ListViewItem Row;

        public CheckState CheckState
        {
            get { return m_checkState; }
            set
            {
                if (m_checkState == value) return;
                m_checkState = value;
                if (Owner != null) Owner.ItemChecked(this);
            }
        }
    }

    public class UltraListViewSubItemColumn
    {
        public UltraListViewSubItemColumn(string key) { Key = key; }
        public string Key { get; set; }
        public string Text { get; set; }
        public int Width { get; set; }
    }

    public class UltraListViewMainColumn
    {
        public DefaultableBoolean AllowMoving { get; set; }
        public string Key { get; set; }
        public Sorting Sorting { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// These settings are only stored in this stub: the inner list always allows several selected
    /// rows and no editing, whereas the real control applies them.
    /// </summary>
    public class UltraListViewItemSettings
    {
        public DefaultableBoolean AllowEdit { get; set; }
        public SelectionType SelectionType { get; set; }
    }

    public class UltraListViewDetailsSettings
    {
        public bool AllowColumnMoving { get; set; }
        public CheckBoxStyle CheckBoxStyle { get; set; }
        public bool FullRowSelect { get; set; }
        public Size ImageSize { get; set; }
    }

    public class ItemCheckStateChangedEventArgs : EventArgs
    {
        public ItemCheckStateChangedEventArgs(UltraListViewItem item) { Item = item; }
        public UltraListViewItem Item { get; private set; }
    }

    public class ItemDoubleClickEventArgs : EventArgs
    {
        public ItemDoubleClickEventArgs(UltraListViewItem item) { Item = item; }
        public UltraListViewItem Item { get; private set; }
    }

    public delegate void ItemCheckStateChangedEventHandler(object sender, ItemCheckStateChangedEventArgs e);
    public delegate void ItemDoubleClickEventHandler(object sender, ItemDoubleClickEventArgs e);

    public class UltraListViewItemsCollection : List<UltraListViewItem>
    {
        private readonly UltraListView m_owner;
        internal UltraListViewItemsCollection(UltraListView owner) { m_owner = owner; }

        public new void Add(UltraListViewItem item)
        {
            base.Add(item);
            m_owner.AddRow(item);
        }
    }

    public class UltraListView : UserControl, ISupportInitialize
    {
        private readonly ListView m_list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, CheckBoxes = true, FullRowSelect = true };
        private bool m_syncing;

        public UltraListView()
        {
            MainColumn = new UltraListViewMainColumn();
            ItemSettings = new UltraListViewItemSettings();
            ViewSettingsDetails = new UltraListViewDetailsSettings();
            SubItemColumns = new List<UltraListViewSubItemColumn>();
            Items = new UltraListViewItemsCollection(this);
            Controls.Add(m_list);
            m_list.ItemChecked += (s, e) =>
            {
                if (!m_syncing)
                    ((UltraListViewItem)e.Item.Tag).CheckState = e.Item.Checked ? CheckState.Checked : CheckState.Unchecked;
            };
            m_list.DoubleClick += delegate
            {
                if (m_list.SelectedItems.Count > 0 && ItemDoubleClick != null)
                    ItemDoubleClick(this, new ItemDoubleClickEventArgs((UltraListViewItem)m_list.SelectedItems[0].Tag));
            };
        }

        public UltraListViewMainColumn MainColumn { get; private set; }
        public UltraListViewItemSettings ItemSettings { get; private set; }
        public UltraListViewDetailsSettings ViewSettingsDetails { get; private set; }
        public List<UltraListViewSubItemColumn> SubItemColumns { get; private set; }
        public UltraListViewItemsCollection Items { get; private set; }
        /// <summary>
        /// Setting View changes nothing in this stub, since the inner ListView always shows
        /// details; the real control switches its display style.
        /// </summary>
        public UltraListViewStyle View { get; set; }

        public event ItemCheckStateChangedEventHandler ItemCheckStateChanged;
        public event ItemDoubleClickEventHandler ItemDoubleClick;

        public void BeginInit() { }

        /// <summary>Makes the columns once the designer code has set them.</summary>
        public void EndInit()
        {
            m_list.Columns.Add(MainColumn.Text, 180);
            foreach (UltraListViewSubItemColumn c in SubItemColumns)
                m_list.Columns.Add(c.Text, c.Width);
        }

        internal void AddRow(UltraListViewItem item)
        {
            List<string> texts = new List<string> { Convert.ToString(item.Value) };
            foreach (object v in item.SubItemValues) texts.Add(Convert.ToString(v));
            item.Owner = this;
            item.Row = new ListViewItem(texts.ToArray()) { Tag = item, Name = item.Key };
            m_syncing = true;
            item.Row.Checked = item.CheckState == CheckState.Checked;
            m_list.Items.Add(item.Row);
            m_syncing = false;
        }

        internal void ItemChecked(UltraListViewItem item)
        {
            m_syncing = true;
            item.Row.Checked = item.CheckState == CheckState.Checked;
            m_syncing = false;
            if (ItemCheckStateChanged != null)
                ItemCheckStateChanged(this, new ItemCheckStateChangedEventArgs(item));
        }
    }
}
