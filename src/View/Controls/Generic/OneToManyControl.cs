/*
 * An abstract control that lists the objects on the many side of a relation in a ListView. It
 * floats an "add" link label inside the list, after the last row. Subclasses supply the creation
 * and edit screens. RefreshView must run first: it stores the working collection, sorts it and
 * builds one row per object. Adding, editing and deleting then change that collection and the rows
 * together. SaveView merges the rows' objects into another collection by Id. The link is created
 * lazily and moved whenever rows change or the control is resized. Its text names the element type
 * of the collection read from the parent through the field info.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Dradavex.Common.Objects;
using Dradavex.Internationalization;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;

namespace Dradavex.View.Controls.Generic
{
    public abstract class OneToManyControl : UserControl
    {
        /// <summary>
        /// Collection read from the parent through the field info. In this class it is used only
        /// for the singular type name in the add link.
        /// </summary>
        protected readonly BaseObjectCollection _selectedItems;
        /// <summary>
        /// Working collection set by RefreshView. AddItem and DeleteLink change it directly, so it
        /// must be set before they run.
        /// </summary>
        private BaseObjectCollection _items;
        /// <summary>
        /// Added to lvItems' own Controls, not to the user control, so it is placed in list
        /// coordinates next to the rows.
        /// </summary>
        private LinkLabel _addLink;

        protected readonly BaseObject _parent;
        protected FieldInfo _fieldInfo;

        #region Generated code
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ToolStripMenuItem mnuDelete;
        private System.Windows.Forms.ListView lvItems;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.lvItems = new System.Windows.Forms.ListView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(152, 22);
            this.mnuDelete.Text = "[Delete]";
            // 
            // lvItems
            // 
            this.lvItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvItems.Location = new System.Drawing.Point(0, 0);
            this.lvItems.Name = "lvItems";
            this.lvItems.Scrollable = false;
            this.lvItems.Size = new System.Drawing.Size(150, 85);
            this.lvItems.TabIndex = 2;
            this.lvItems.UseCompatibleStateImageBehavior = false;
            this.lvItems.View = System.Windows.Forms.View.List;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEdit,
            this.mnuDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(153, 70);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(152, 22);
            this.mnuEdit.Text = "[Edit]";
            // 
            // OneToManyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvItems);
            this.Name = "OneToManyControl";
            this.Size = new System.Drawing.Size(150, 85);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// A null return means nothing was created, and AddItem then stops. Every call in this
        /// class passes false.
        /// </summary>
        protected abstract BaseObject ShowCreationScreen(bool persistToDatabase);
        protected abstract void ShowEditScreen(BaseObject item, bool persistToDatabase);

        public int ItemCount { get { return this.lvItems.Items.Count; } }

        /// <summary>
        /// Chains to the parameterless constructor first, so controls and handlers exist before the
        /// fields are set.
        /// </summary>
        public OneToManyControl(BaseObject parent, FieldInfo fieldInfo)
            : this()
        {
            _parent = parent;
            _selectedItems = (BaseObjectCollection)fieldInfo.GetValue(_parent);
            _fieldInfo = fieldInfo;
        }

        public OneToManyControl()
        {
            InitializeComponent();

            InitializeEvents();
            InitializeTexts();
        }

        private void InitializeTexts()
        {
            this.mnuEdit.Text = Translator.Get(MenuText.Edit);
            this.mnuDelete.Text = Translator.Get(MenuText.Delete);
        }

        private void InitializeEvents()
        {
            // A context menu appears only while at least one row is selected.
            this.lvItems.SelectedIndexChanged += (sender, e) => { this.lvItems.ContextMenuStrip = this.lvItems.SelectedItems.Count == 0 ? null : this.contextMenuStrip; };
            this.EnabledChanged += (sender, e) =>
            {
                if (_addLink != null) _addLink.Visible = this.Enabled;
                // Mono shows a link made visible again under the list's items: add it anew on top.
                if (_addLink != null && this.Enabled) { lvItems.Controls.Remove(_addLink); lvItems.Controls.Add(_addLink); }
            };
            // The link position depends on the list height, so it is recomputed on resize.
            this.SizeChanged += (sender, e) => { UpdateLocationAddLink(); };
            this.lvItems.KeyDown += (sender, e) =>
            {
                switch (e.KeyCode)
                {
                    // Back and Delete remove every selected row; Insert opens the creation screen.
                    case Keys.Back: case Keys.Delete: DeleteLink(); break;
                    case Keys.Insert: AddItem(); break;
                }
            };
            this.lvItems.GotFocus += (sender, e) =>
            {
                // An empty list has nothing to focus, so focus moves on to the add link.
                if (lvItems.Items.Count == 0) _addLink.Focus();
            };
            this.mnuDelete.Click += (sender, e) => { DeleteLink(); };
            this.mnuEdit.Click += (sender, e) => { EditLink(); };
            this.lvItems.DoubleClick += (sender, e) => { EditLink(); };
        }

        /// <summary>
        /// Sorts the given collection itself by ToString, while rows show ToShortString. It always
        /// returns true.
        /// </summary>
        public bool RefreshView(BaseObjectCollection items)
        {
            _items = items;
            _items.Sort((item1, item2) => item1.ToString().CompareTo(item2.ToString()));
            lvItems.Items.Clear();
            _items.ForEach(item => lvItems.Items.Add(CreateListViewItem(item)));
            UpdateLocationAddLink();
            return true;
        }

        private ListViewItem CreateListViewItem(BaseObject item)
        {
            return new ListViewItem() { Text = item.ToShortString(), Tag = item };
        }

        /// <summary>
        /// Only clears check marks; rows and the collection stay as they are.
        /// </summary>
        public bool ClearView()
        {
            foreach (ListViewItem lvi in this.lvItems.Items)
                lvi.Checked = false;
            return true;
        }

        /// <summary>
        /// Example: with list height 85, last row bottom 70 and link height 13, y = 73. Since 73 +
        /// 13 + 5 = 91 &gt; 85, the link moves to the top, 10 pixels right of the last row.
        /// </summary>
        private void UpdateLocationAddLink()
        {
            if (_addLink == null)
            {
                _addLink = new LinkLabel()
                {
                    Text = Translator.Get(ControlText.ManyToManyList, "AddItem", Translator.Get(CountType.Singular, _selectedItems.GetSingleType())),
                    AutoSize = true, Visible = this.Enabled
                };
                _addLink.Click += (sender, e) => { this.AddItem(); };
                this.lvItems.Controls.Add(_addLink);
            }
            if (lvItems.Items.Count == 0)
            {
                _addLink.Location = new Point(0, 0);
            }
            else
            {
                var item = lvItems.Items[lvItems.Items.Count - 1];
                var x = item.Bounds.X + 5;
                var y = item.Bounds.Bottom + 3;
                if (y + _addLink.Height + 5 > lvItems.Height)
                {
                    x = item.Bounds.Right + 10;
                    y = 0;
                }
                _addLink.Location = new Point(x, y);
            }
        }

        private void AddItem()
        {
            var item = ShowCreationScreen(false);
            if (item == null) return;
            // Appended at the end, not in sorted order, until the next RefreshView.
            _items.Add(item);
            lvItems.Items.Add(CreateListViewItem(item));
            UpdateLocationAddLink();
        }

        private void EditLink()
        {
            // Editing needs exactly one selected row.
            if (lvItems.SelectedItems.Count != 1) return;
            ShowEditScreen((BaseObject)lvItems.SelectedItems[0].Tag, false);
            // The row text is refreshed from ToShortString after editing, as the rows are made.
            lvItems.SelectedItems[0].Text = ((BaseObject)lvItems.SelectedItems[0].Tag).ToShortString();
        }

        private void DeleteLink()
        {
            foreach (ListViewItem lvi in this.lvItems.SelectedItems)
                DeleteLink(lvi);
        }

        /// <summary>
        /// Removes the object from the working collection and its row, then repositions the link.
        /// </summary>
        private void DeleteLink(ListViewItem lvi)
        {
            _items.Remove(lvi.Tag as BaseObject);
            lvItems.Items.RemoveAt(lvi.Index);
            UpdateLocationAddLink();
        }

        /// <summary>
        /// Example: rows with Ids {1, 3} and items with Ids {1, 2}. Id 3 is not found, so it is
        /// added, and the hash becomes {1, 3}. The backward loop then drops Id 2, leaving {1, 3}.
        /// An object already in items with a matching Id is kept as it is, not replaced by the
        /// row's object. Going backward keeps RemoveAt from shifting entries not yet checked. It
        /// always returns true.
        /// </summary>
        public bool SaveView(BaseObjectCollection items)
        {
            var hash = new Hash<string>();
            foreach (ListViewItem lvi in this.lvItems.Items)
            {
                var item = (BaseObject)lvi.Tag;
                var itemdb = items.FindById(item.Id);
                if (itemdb == null) items.Add(item);
                hash.Add(item.Id);
            }
            for (int i = items.Count - 1; i >= 0; i--)
                if (!hash.Contains(items[i].Id))
                    items.RemoveAt(i);
            return true;
        }
    }
}
