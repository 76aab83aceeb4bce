/*
 * Hosts a list control for one type, filled through the abstract GetItems, with New, Edit, Delete
 * and Recycle bin actions whose work derived forms supply through the other abstract methods. Each
 * action runs its hook, then reloads the list, naming the object that should be selected
 * afterwards. A choice made by Select, Enter or the list's ItemSelected event copies the list's
 * selection into a private list, sets OK and closes the form. Size and place are stored under a
 * fixed name joined to the type's name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dradavex.Internationalization;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic;
using Dradavex.View.Controls.Generic.Actions.Objects;
using Dradavex.View.Icons;
using Dradavex.View.WinForms.Objects;
using Action = Dradavex.View.Controls.Generic.Actions.Objects.Action;
using ListControl = Dradavex.View.Controls.Generic.ListControl;

namespace Dradavex.View.WinForms.Generic
{
    /// <summary>
    /// Lets the user pick one object (or, with MultiSelect, several) of a type from a searchable
    /// list, where objects can also be added, edited and deleted. Select (or a double click)
    /// closes with OK and the choice in SelectedItem / SelectedItems.
    /// </summary>
    public abstract class SelectionForm : FormBase
    {
        protected Type _type;

        private ListControl ucItems;
        private Button btnSelect;
        private Button btnCancel;
        private Label lblLine;
        /// <summary>
        /// Filled only by SelectAndClose and replaced on each choice. It stays empty when the form
        /// closes by Cancel or the close box.
        /// </summary>
        private readonly List<BaseObject> _selectedItems = new List<BaseObject>();

        protected SelectionForm(Type type)
        {
            _type = type;
            InitializeComponent();
        }

        protected abstract BaseObjectCollection GetItems();
        protected abstract BaseObject AddItem();
        protected abstract void EditItem(BaseObject item);
        protected abstract void DeleteItem(BaseObject item);
        protected abstract void RecycleBin();

        public bool MultiSelect
        {
            get { return ucItems.MultiSelect; }
            set { ucItems.MultiSelect = value; }
        }

        /// <summary>
        /// The chosen object once the form closed with OK, else null.
        /// </summary>
        public BaseObject SelectedItem
        {
            // Only the first chosen object; with MultiSelect the others are in SelectedItems.
            get { return _selectedItems.Count > 0 ? _selectedItems[0] : null; }
        }

        public List<BaseObject> SelectedItems
        {
            get { return _selectedItems; }
        }

        protected override void InitializeForm()
        {
            Icon = IcoVault.SelectionList_16x16;
        }

        protected override void InitializeEvents()
        {
            var group = new ActionGroup();
            // Going by the dependency states, Edit needs a single selected object and Delete at
            // least one, while New and Recycle bin need none.
            group.Actions.Add(new Action(Translator.Get(ButtonText.New), PngVault.New_16x16, AddItemAndReloadView, DependencyState.None, ActionType.SaveAction, new HotKey(Keys.N, true)));
            group.Actions.Add(new Action(Translator.Get(ButtonText.Edit), PngVault.Edit_16x16, EditItemAndReloadView, DependencyState.SingleObjectSelected, ActionType.SaveAction, new HotKey(Keys.F2)));
            group.Actions.Add(new Action(Translator.Get(ButtonText.Delete), PngVault.Delete_16x16, DeleteItemAndReloadView, DependencyState.ObjectSelected, ActionType.SaveAction, new HotKey(Keys.Delete)));
            var actions = new ActionGroups { group };
            group = new ActionGroup();
            group.Actions.Add(new Action(Translator.Get(ButtonText.RecycleBin), PngVault.RecycleBin_16x16, RecycleBinAndReloadView, DependencyState.None, ActionType.Default, new HotKey(Keys.R, true)));
            actions.Add(group);
            ucItems.ActionControl.AddActions(actions);

            ucItems.ItemSelected += SelectAndClose;
            // Keeps Select enabled only while something is selected; RefreshView does the same
            // after each reload.
            ucItems.ItemSelectedChanged += () => btnSelect.Enabled = ucItems.SelectedObjects.Count > 0;
            btnSelect.Click += (sender, e) => SelectAndClose();
            btnCancel.Click += (sender, e) => Close();
            // Enter confirms the choice. Every other key goes to the action control, so hot keys
            // such as F2 and Delete work wherever the focus is, since FormBase turns on
            // KeyPreview.
            KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    SelectAndClose();
                else
                    ucItems.ActionControl.ProcessKey(e);
            };

            // Runs during load, before the form is shown, so the stored size and place apply at
            // once.
            HookConfig(_type);
        }

        protected override void InitializeTexts()
        {
            btnSelect.Text = Translator.Get(ButtonText.Select);
            btnCancel.Text = Translator.Get(ButtonText.Cancel);
            // The title uses the singular or plural form by MultiSelect, so MultiSelect must be
            // set before the form loads.
            Text = Translator.Get(GenericFormText.Selection, _type, MultiSelect ? CountType.Plural : CountType.Singular);
        }

        protected override void InitializeColors()
        {
            _backGradient = Gradient.CreateGradient(Gradient.GradientType.List);
        }

        protected override bool RefreshView()
        {
            return RefreshView(null);
        }

        private bool RefreshView(BaseObject selectedItem)
        {
            // The given object, or null for none, is handed to LoadData as the one to select after
            // the reload.
            ucItems.LoadData(_type, GetItems(), selectedItem);
            btnSelect.Enabled = ucItems.SelectedObjects.Count > 0;
            return true;
        }

        protected override string GetName()
        {
            return "SelectionForm";
        }

        private void SelectAndClose()
        {
            var selected = ucItems.SelectedObjects;
            // With nothing selected the form stays open and any previous choice is kept.
            if (selected.Count == 0)
                return;
            _selectedItems.Clear();
            _selectedItems.AddRange(selected);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void AddItemAndReloadView()
        {
            // The object returned by AddItem is selected after the reload; a null result reloads
            // with no preset selection.
            RefreshView(AddItem());
        }

        private void EditItemAndReloadView()
        {
            var item = ucItems.SelectedObject;
            if (item == null)
                return;
            EditItem(item);
            // The edited object stays selected after the reload.
            RefreshView(item);
        }

        private void DeleteItemAndReloadView()
        {
            foreach (var item in ucItems.SelectedObjects)
                DeleteItem(item);
            // Deleted objects cannot be selected again, so the reload has no preset selection.
            RefreshView(null);
        }

        private void RecycleBinAndReloadView()
        {
            // Taken before the recycle bin hook runs, so the object selected beforehand is
            // selected again after the reload.
            var item = ucItems.SelectedObject;
            RecycleBin();
            RefreshView(item);
        }

        /// <summary>
        /// Builds the controls in code. The English button texts set here are replaced by
        /// translated ones in InitializeTexts. btnCancel's DialogResult, together with
        /// CancelButton, makes both Escape and the button close with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            ucItems = new ListControl();
            btnSelect = new Button();
            btnCancel = new Button();
            lblLine = new Label();
            SuspendLayout();

            ucItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ucItems.BackColor = System.Drawing.Color.Transparent;
            ucItems.Location = new System.Drawing.Point(12, 13);
            ucItems.Size = new System.Drawing.Size(634, 306);
            ucItems.TabIndex = 0;

            lblLine.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblLine.BackColor = System.Drawing.SystemColors.ActiveBorder;
            lblLine.Location = new System.Drawing.Point(6, 332);
            lblLine.Size = new System.Drawing.Size(648, 1);

            btnSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSelect.Location = new System.Drawing.Point(492, 346);
            btnSelect.Size = new System.Drawing.Size(75, 25);
            btnSelect.TabIndex = 1;
            btnSelect.Text = "Select";

            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(573, 346);
            btnCancel.Size = new System.Drawing.Size(75, 25);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(658, 381);
            Controls.Add(lblLine);
            Controls.Add(btnSelect);
            Controls.Add(btnCancel);
            Controls.Add(ucItems);
            Name = "SelectionForm";
            ResumeLayout(false);
        }
    }
}
