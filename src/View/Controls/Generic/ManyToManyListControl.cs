/*
 * A WinForms user control that shows one side of a many-to-many relation as a list of objects,
 * with an "add" link floating inside the list. RefreshView takes a collection, keeps that same
 * collection and sorts it. AddItem and DeleteLink then change both that collection and the list
 * rows. SaveView copies the listed rows into a target collection by Id. A subclass supplies
 * ShowSelectionScreen to pick objects to add. RefreshView must run before adding or deleting,
 * since both use _items.
 */
using System;
using System.Windows.Forms;

using Dradavex.Common.Objects;
using Dradavex.Internationalization;
using Dradavex.Model.Objects;

namespace Dradavex.View.Controls.Generic
{
    /// <summary>
    ///     Control to display a listview with the standard options in it.
    /// </summary>
    public abstract class ManyToManyListControl : UserControl
    {
        /// <summary>
        /// Created lazily by UpdateLocationAddLink and hosted inside lvItems' own controls, so it
        /// sits among the items rather than beside the list.
        /// </summary>
        private LinkLabel _addLink;
        /// <summary>
        /// Same reference as the collection passed to RefreshView; null until that call, then
        /// edited in place by AddItem and DeleteLink.
        /// </summary>
        private BaseObjectCollection _items;
        private ListView lvItems;

        private ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuDelete;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;

        /// <summary>
        ///     This list is read-only
        /// </summary>
        protected readonly BaseObjectCollection _selectedItems;


        /// <summary>
        /// Returns the objects to add, or null when nothing is chosen; AddItem appends each
        /// returned object as it is.
        /// </summary>
        protected abstract BaseObjectCollection ShowSelectionScreen();

        public BaseObjectCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the child controls exist; the sorted
        /// collection's type later names the add link through GetSingleType.
        /// </summary>
        public ManyToManyListControl(BaseObjectCollection selectedItems)
            : this()
        {
            _selectedItems = selectedItems;
            _selectedItems.Sort(delegate(BaseObject a, BaseObject b)
                                    {
                                        return a.ToShortString().CompareTo(b.ToShortString());
                                    });
        }

        public ManyToManyListControl()
        {
            InitializeComponent();
            InitializeEvents();
            InitializeTexts();
        }

        void InitializeTexts()
        {
            mnuEdit.Text = Translator.Get(MenuText.Edit);
            mnuDelete.Text = Translator.Get(MenuText.Delete);
        }

        public void InitializeEvents()
        {
            // The Delete menu is attached only while a row is selected, so right-clicking empty
            // space shows no menu.
            lvItems.SelectedIndexChanged += delegate
                                            {
                                                if(lvItems.SelectedItems.Count == 0)
                                                    lvItems.ContextMenuStrip = null;
                                                else
                                                    lvItems.ContextMenuStrip = contextMenuStrip;
                                            };

            EnabledChanged +=
                delegate
                {
                    if (_addLink != null)
                        _addLink.Visible = Enabled;
                    // Mono shows a link made visible again under the list's items: add it anew on top.
                    if (_addLink != null && Enabled)
                    {
                        lvItems.Controls.Remove(_addLink);
                        lvItems.Controls.Add(_addLink);
                    }
                };

            SizeChanged +=
            delegate
                {
                    UpdateLocationAddLink();
                };

            lvItems.KeyDown +=
                delegate(object sender, KeyEventArgs e)
                    {
                // Back and Delete remove the selected rows; Insert opens the subclass's selection
                // screen.
                switch (e.KeyCode)
                {
                    case Keys.Back:
                    case Keys.Delete:
                        DeleteLink();
                        break;
                    case Keys.Insert:
                        AddItem();
                        break;

                }
            };

            //Focus default set
            lvItems.GotFocus +=
                delegate
                {
                    // With no rows there is nothing to focus in the list, so focus passes to the
                    // add link.
                    if (lvItems.Items.Count == 0)
                        _addLink.Focus();
                };

            mnuDelete.Click +=
            delegate
                {
                    DeleteLink();
                };
        }

        public bool RefreshView(BaseObjectCollection items)
        {
            _items = items;

            // Rows are ordered by ToString but display ToShortString, so the shown text need not
            // look alphabetical; the sort reorders the caller's collection too.
            _items.Sort(delegate(BaseObject item1, BaseObject item2)
                            {
                                return item1.ToString().CompareTo(item2.ToString());
                            });

            lvItems.Items.Clear();
            _items.ForEach(delegate(BaseObject item)
                               {
                                   lvItems.Items.Add(CreateListViewItem(item));
                               });

            UpdateLocationAddLink();

            return true;
        }

        ListViewItem CreateListViewItem(BaseObject item)
        {
            // The Tag keeps the object so deletion and SaveView can map a row back to it by Id.
            return new ListViewItem { Text = item.ToShortString(), Tag = item };
        }


        /// <summary>
        /// Only unchecks rows; it removes no rows and leaves _items untouched.
        /// </summary>
        public bool ClearView()
        {
            foreach (ListViewItem item in lvItems.Items)
            {
                item.Checked = false;
            }
            return true;
        }

        void UpdateLocationAddLink()
        {
            if (_addLink == null)
            {
                // The first call builds the link; it starts visible only if the control is
                // enabled.
                _addLink = new LinkLabel
                                     {
                                         Text =
                                             Translator.Get(ControlText.ManyToManyList, "AddItem",
                                                            Translator.Get(CountType.Singular,
                                                                           _selectedItems.GetSingleType())),
                                         AutoSize = true,
                                         Visible = Enabled
                                     };

                _addLink.Click +=
                    delegate
                        {
                            AddItem();
                        };
                lvItems.Controls.Add(_addLink);
            }

            // Empty list: the link takes the first item's place at the top-left.
            if (lvItems.Items.Count == 0)
            {
                _addLink.Location = new System.Drawing.Point(0, 0);
            }
            else
            {
                ListViewItem lastItem = lvItems.Items[lvItems.Items.Count - 1];
                var itemPoint = lastItem.Bounds.Location;
                var x = itemPoint.X + 5;
                var y = lastItem.Bounds.Bottom + 3;

                // Example with list height 85 and link height 17. If the last item's Bottom is 60,
                // then y is 63 and 63+17+5=85, which does not exceed 85, so the link stays below
                // the item. If Bottom is 62, then y is 65 and 87 exceeds 85. The link then moves
                // to the top of a new column, 10 px right of the item.
                if (y + _addLink.Height + 5 > lvItems.Height)
                {
                    x = lastItem.Bounds.Right + 10;
                    y = 0;
                }

                _addLink.Location = new System.Drawing.Point(x, y);
            }
        }

        void AddItem()
        {
            BaseObjectCollection items = ShowSelectionScreen();
            if(items == null)
                return;

            // New objects are appended unsorted to both _items and the list; the next RefreshView
            // re-sorts them.
            foreach (BaseObject item in items)
            {
                _items.Add(item);
                lvItems.Items.Add(CreateListViewItem(item));
            }

            UpdateLocationAddLink();
        }

        void DeleteLink()
        {
            foreach (ListViewItem item in lvItems.SelectedItems)
            {
                DeleteLink(item);
            }
        }

        void DeleteLink(ListViewItem lvi)
        {
            BaseObject bo = (BaseObject)lvi.Tag;
            // Matching is by Id, not reference; if no object in _items has that Id, the row is
            // left in place.
            int index = _items.FindIndexById(bo.Id);
            if (index >= 0)
            {
                _items.RemoveAt(index);
                lvItems.Items.RemoveAt(lvi.Index);
                UpdateLocationAddLink();
            }
        }

        public bool SaveView(BaseObjectCollection items)
        {
            // Two passes: add listed objects missing from the target, recording every listed Id,
            // then drop target entries whose Id was not recorded.
            Hash<string> selectedItemsAfter = new Hash<string>();
            foreach (ListViewItem item in lvItems.Items)
            {
                var listedItem = (BaseObject)item.Tag;
                var existingItem = items.FindById(listedItem.Id);
                // An object already in the target with the same Id is kept as is, not replaced by
                // the listed one.
                if (existingItem == null)
                    items.Add(listedItem);
                selectedItemsAfter.Add(listedItem.Id);
            }

            // Walking backward keeps RemoveAt from shifting entries not yet checked. Example:
            // target {1,2} and rows {2,3} first give {1,2,3}, then removing Id 1 leaves {2,3}.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (!selectedItemsAfter.Contains(items[i].Id))
                    items.RemoveAt(i);
            }

            return true;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lvItems = new System.Windows.Forms.ListView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvItems.Location = new System.Drawing.Point(0, 0);
            this.lvItems.Name = "lvItems";
            this.lvItems.Scrollable = false;
            this.lvItems.Size = new System.Drawing.Size(155, 85);
            this.lvItems.TabIndex = 1;
            this.lvItems.UseCompatibleStateImageBehavior = false;
            this.lvItems.View = System.Windows.Forms.View.List;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(153, 48);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(152, 22);
            this.mnuDelete.Text = "[Delete]";
            // 
            // mnuEdit
            // 
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(152, 22);
            this.mnuEdit.Text = "Edit";
            // 
            // ManyToManyListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvItems);
            this.Name = "ManyToManyListControl";
            this.Size = new System.Drawing.Size(155, 85);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
