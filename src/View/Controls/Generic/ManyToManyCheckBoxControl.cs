/*
 * Lists every candidate object as a check box, where a tick marks the object as linked to the
 * parent. RefreshView fills the list and sets the ticks, SelectedItems and GetSelectedIds read the
 * ticks back, and ClearView removes them. Creating, editing, the in-use test and deleting are left
 * to subclasses through four abstract methods. The add link and the right-click menu call these
 * methods, and the list is then changed in place without being reloaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dradavex.Internationalization;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;

namespace Dradavex.View.Controls.Generic
{
    /// <summary>
    /// Every object that can be linked, as a check box each; the checked ones are the linked
    /// ones. Below the list a link creates a new object (checked at once); the right-click menu
    /// edits or deletes one. An object still joined to other records is not deleted.
    /// </summary>
    public abstract class ManyToManyCheckBoxControl : UserControl
    {
        protected readonly FieldInfo _fieldInfo;
        protected readonly BaseObject _parent;
        protected readonly Type _parentType;

        private readonly CheckedListBox clbItems;
        private readonly LinkLabel llblAdd;
        private readonly ContextMenuStrip mnuItem;

        protected abstract BaseObject ShowCreateScreen();
        protected abstract void ShowEditScreen(BaseObject item);
        protected abstract bool HasJoinItems(BaseObject item);
        /// <summary>
        /// Deletes the object; true when it is gone.
        /// </summary>
        protected abstract bool DeletedItem(BaseObject item);

        protected ManyToManyCheckBoxControl(BaseObject parent, FieldInfo fieldInfo)
        {
            _parent = parent;
            _fieldInfo = fieldInfo;
            _parentType = parent.GetType();

            clbItems = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            llblAdd = new LinkLabel { Dock = DockStyle.Bottom, Height = 18 };
            mnuItem = new ContextMenuStrip();
            Controls.Add(clbItems);
            Controls.Add(llblAdd);
            Height = 100;

            // For a collection field the link names the collection's element type in the singular;
            // for any other field it names the field's own type.
            var singleType = fieldInfo.IsBaseObjectCollection() ? fieldInfo.GetSingleTypeInfo().Type : fieldInfo.CSharpType;
            llblAdd.Text = Translator.Get(ControlText.ManyToManyCheckBox, "AddItem", Translator.Get(CountType.Singular, singleType));
            llblAdd.LinkClicked += (sender, e) => AddItem();

            mnuItem.Items.Add(Translator.Get(MenuText.Edit), null, (sender, e) => EditItem());
            mnuItem.Items.Add(Translator.Get(MenuText.Delete), null, (sender, e) => DeleteItem());
            clbItems.MouseDown += (sender, e) =>
            {
                if (e.Button != MouseButtons.Right)
                    return;
                // IndexFromPoint is negative when the click lands below the last entry, so no menu
                // opens over empty space.
                var index = clbItems.IndexFromPoint(e.Location);
                if (index < 0)
                    return;
                // Selecting the clicked entry first makes EditItem and DeleteItem act on the entry
                // under the mouse rather than on an earlier selection.
                clbItems.SelectedIndex = index;
                mnuItem.Show(clbItems, e.Location);
            };
        }

        /// <summary>
        /// The checked objects.
        /// </summary>
        public List<BaseObject> SelectedItems
        {
            get
            {
                var items = new List<BaseObject>();
                foreach (BaseObject item in clbItems.CheckedItems)
                    items.Add(item);
                return items;
            }
        }

        /// <summary>
        /// Lists all objects and checks those among selectedItems (matched by id).
        /// </summary>
        public bool RefreshView(BaseObjectCollection allItems, BaseObjectCollection selectedItems)
        {
            // A set of ids makes each membership test cheap; two listed objects with the same id
            // are both ticked when that id is among the selected.
            var selectedIds = new HashSet<string>();
            if (selectedItems != null)
                foreach (BaseObject item in selectedItems)
                    selectedIds.Add(item.Id);

            // BeginUpdate and EndUpdate keep the list from repainting after every added entry.
            clbItems.BeginUpdate();
            clbItems.Items.Clear();
            if (allItems != null)
                foreach (BaseObject item in allItems)
                    clbItems.Items.Add(item, selectedIds.Contains(item.Id));
            clbItems.EndUpdate();
            return true;
        }

        /// <summary>
        /// The checked objects by id.
        /// </summary>
        public Dictionary<string, BaseObject> GetSelectedIds()
        {
            var ids = new Dictionary<string, BaseObject>();
            // Duplicate ids collapse into one key, and the later checked object with that id
            // replaces the earlier one.
            foreach (var item in SelectedItems)
                ids[item.Id] = item;
            return ids;
        }

        /// <summary>
        /// Unchecks every object.
        /// </summary>
        public bool ClearView()
        {
            // Only the ticks are cleared; every entry stays in the list.
            for (int i = 0; i < clbItems.Items.Count; i++)
                clbItems.SetItemChecked(i, false);
            return true;
        }

        private void AddItem()
        {
            var item = ShowCreateScreen();
            // A null result adds nothing; a new object is appended at the end of the list, ticked,
            // rather than placed among the others.
            if (item != null)
                clbItems.Items.Add(item, true);
        }

        private void EditItem()
        {
            var item = clbItems.SelectedItem as BaseObject;
            if (item == null)
                return;
            ShowEditScreen(item);
            // The text may have changed; re-adding the entry repaints it in place.
            var index = clbItems.SelectedIndex;
            // The tick is read before the entry is replaced and set again afterwards, so editing
            // can never change whether the object is linked.
            var isChecked = clbItems.GetItemChecked(index);
            clbItems.Items[index] = item;
            clbItems.SetItemChecked(index, isChecked);
        }

        private void DeleteItem()
        {
            var item = clbItems.SelectedItem as BaseObject;
            if (item == null)
                return;
            // An object still in use is refused with a warning before DeletedItem is asked, and it
            // stays in the list.
            if (HasJoinItems(item))
            {
                MessageBox.Show(this, Translator.Get(ControlText.ManyToManyCheckBox, "ItemInUse"), Translator.Get(ControlText.ManyToManyCheckBox, "DeleteCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The entry is removed only when the subclass reports that the object is gone;
            // otherwise the list is left unchanged.
            if (DeletedItem(item))
                clbItems.Items.Remove(item);
        }
    }
}
