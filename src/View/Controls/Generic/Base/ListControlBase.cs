using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Model;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom;

namespace Dradavex.View.Controls.Generic.Base
{
    /// <summary>
    /// A list of objects with a top bar (pnlTop), the list itself (lvItems in pnlContent) and a
    /// side panel (pnlRight). Only the items for which IsItemShown holds are listed; a double
    /// click or Enter on an item raises ItemSelected.
    /// </summary>
    public abstract class ListControlBase : UserControl
    {
        protected ListViewGeneric lvItems;
        protected Panel pnlContent;
        protected Panel pnlRight;
        protected Panel pnlTop;

        public event EmptyEventHandler ItemSelected;
        public event EmptyEventHandler ItemSelectedChanged;

        protected ListControlBase()
        {
            lvItems = new ListViewGeneric { Dock = DockStyle.Fill, Name = "lvItems", TabIndex = 0 };
            pnlContent = new Panel { Dock = DockStyle.Fill, Name = "pnlContent" };
            pnlRight = new Panel { Dock = DockStyle.Right, Name = "pnlRight", Width = 69 };
            pnlTop = new Panel { Dock = DockStyle.Top, Name = "pnlTop", Height = 26 };
            pnlContent.Controls.Add(lvItems);
            // Docking goes from the last added: the top bar spans the width, then the side panel,
            // and the list fills the rest.
            Controls.Add(pnlContent);
            Controls.Add(pnlRight);
            Controls.Add(pnlTop);

            lvItems.ItemSelected += OnItemSelected;
            lvItems.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter && SelectedObject != null)
                {
                    OnItemSelected();
                    e.Handled = true;
                }
            };
            lvItems.ItemSelectedChanged += OnItemSelectedChanged;
            // Mono empties a reloaded list without a selection event: the actions follow each reload too.
            lvItems.ViewRefreshed += OnItemSelectedChanged;
            lvItems.MouseUp += (sender, e) =>
            {
                if (e.Button != MouseButtons.Right)
                    return;
                var menuItems = GetListBoxContextMenu();
                if (menuItems != null && menuItems.Length > 0)
                    new ContextMenu(menuItems).Show(lvItems, e.Location);
            };
        }

        public bool MultiSelect
        {
            get { return lvItems.MultiSelect; }
            set { lvItems.MultiSelect = value; }
        }

        public BaseObject SelectedObject
        {
            get { return lvItems.SelectedObject; }
        }

        public List<BaseObject> SelectedObjects
        {
            get
            {
                var items = new List<BaseObject>(lvItems.SelectedItems.Count);
                foreach (ListViewItem lvi in lvItems.SelectedItems)
                    items.Add((BaseObject)lvi.Tag);
                return items;
            }
        }

        /// <summary>
        /// The objects the list shows now (those the search lets through).
        /// </summary>
        public List<BaseObject> ShownObjects
        {
            get
            {
                var items = new List<BaseObject>(lvItems.Items.Count);
                foreach (ListViewItem lvi in lvItems.Items)
                    items.Add((BaseObject)lvi.Tag);
                return items;
            }
        }

        /// <summary>
        /// Fills the list with the items of the type, selecting selectedItem when it is shown.
        /// </summary>
        public void LoadData(Type type, BaseObjectCollection items, BaseObject selectedItem)
        {
            lvItems.ControlName = GetName();
            // No collection (a form that gives no items) shows an empty list.
            if (items == null)
                lvItems.Items.Clear();
            else
                lvItems.LoadData(type, items, selectedItem, IsItemShown);
            LoadDataAfter();
        }

        /// <summary>
        /// Lists the loaded items again, e.g. after the search text changed.
        /// </summary>
        protected void ShowData(BaseObject selectedItem)
        {
            if (lvItems.Type == null)
                return;
            lvItems.RefreshView(selectedItem, IsItemShown);
            LoadDataAfter();
        }

        protected string GetStringValue(FieldInfo fieldInfo, BaseObject item)
        {
            return StringHelper.ConvertToString(fieldInfo.GetValue<object>(item), fieldInfo);
        }

        private void OnItemSelectedChanged()
        {
            SelectionChanged();
            var handler = ItemSelectedChanged;
            if (handler != null) handler();
        }

        private void OnItemSelected()
        {
            var handler = ItemSelected;
            if (handler != null) handler();
        }

        #region Steps for the derived controls

        protected virtual bool IsItemShown(BaseObject item)
        {
            return true;
        }

        protected virtual MenuItem[] GetListBoxContextMenu()
        {
            return null;
        }

        /// <summary>
        /// The list's name in the settings (column widths).
        /// </summary>
        protected virtual string GetName()
        {
            return GetType().Name;
        }

        protected virtual void LoadDataAfter()
        {
        }

        protected virtual void SelectionChanged()
        {
        }

        #endregion
    }
}
