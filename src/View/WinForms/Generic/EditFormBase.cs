/*
 * A base dialog for creating or editing one BaseObject, where derived forms override the virtual
 * hooks to move data between controls and the item and to persist or validate it. The constructor
 * snapshots the item's already dirty fields. The Save button, F6 and Ctrl+S all run SaveView,
 * which writes the controls into the item, persists it if it is dirty, refuses an untouched new
 * item, and otherwise only validates it. CloseView compares the item's dirty fields with the
 * snapshot and asks whether to save, discard or stay. Cancel rolls back an existing dirty item
 * before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Objects;
using Dradavex.Security;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Icons;
using Dradavex.View.WinForms.Objects;

namespace Dradavex.View.WinForms.Generic
{
    public class EditFormBase : FormBase
    {
        private IContainer components;
        protected Button btnSave;
        protected Button btnCancel;
        protected Label lblLine;
        
        /// <summary>
        /// When this is null, SaveView and CloseView create one through BaseObject.Create(_type).
        /// </summary>
        protected BaseObject _item;
        protected Type _type;
        /// <summary>
        /// Read only by SaveView, which uses it to set _savedWithNoPersistToDatabase.
        /// </summary>
        protected bool _persistToDatabase;

        /// <summary>
        /// Contains all the fields that had been dirty when the form is instantiated.
        /// </summary>
        private readonly Dictionary<string, object> _originalDirtyFields = new Dictionary<string, object>();
        /// <summary>
        /// Set after a successful persist when the form was opened without persistToDatabase;
        /// CloseView then skips the unsaved-changes question.
        /// </summary>
        private bool _savedWithNoPersistToDatabase;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Save is the AcceptButton and Cancel the CancelButton with DialogResult.Cancel, so Enter
        /// and Escape reach them.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblLine = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSave.Location = new System.Drawing.Point(439, 531);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 25);
            this.btnSave.TabIndex = 100;
            this.btnSave.TabStop = false;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(525, 531);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(83, 25);
            this.btnCancel.TabIndex = 101;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lblLine.Location = new System.Drawing.Point(6, 517);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(608, 1);
            this.lblLine.TabIndex = 102;
            this.lblLine.Text = "label1";
            // 
            // EditFormBase
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(620, 569);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EditFormBase";
            this.Text = "Detail";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Constructor used by designer
        /// </summary>
        public EditFormBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor used to open this detail form for a specific baseObject.
        /// </summary>
        /// <param name="baseObject"></param>
        /// <param name="persistToDatabase"></param>
        public EditFormBase(BaseObject baseObject, bool persistToDatabase)
            : this()
        {
            // In design mode the form keeps no item or type.
            if (this.DesignMode)
                return;

            if (baseObject == null)
                throw new InvalidDataException(String.Format("baseObject == null, formtype: {0}", GetType().FullName));
            
            _persistToDatabase = persistToDatabase;

            _item = baseObject;
            _type = baseObject.GetType();

            // Put the already dirty fields in the dirty changed dictionary.
            foreach (var dirtyField in _item.DirtyFields)
            {
                // An entry without a value object is rejected rather than recorded, because
                // HasChanged compares against its NewValue.
                if (dirtyField.Value == null)
                    throw new InvalidDataException(String.Format("dirtyField.Value == null, itemtype: {0}, dirtyfield: {1}", _type.FullName, dirtyField.Key)); 

                // Only the pending new value is kept for each field, and that is what HasChanged
                // compares later.
                _originalDirtyFields.Add(dirtyField.Key, dirtyField.Value.NewValue);
            }
        }

        protected override void InitializeForm()
        {
            this.Icon = IcoVault.Edit_16x16;

            InitializeControl();

            // SaveView repeats this check, so F6 and Ctrl+S are blocked as well.
            if (!Security.Security.IsAllowedToSave())
                btnSave.Enabled = false;
        }

        protected override void InitializeEvents()
        {
            btnCancel.Click += (sender, e) =>
            {
                //Only rollback for existing items
                if (_item.IsDirty && !_item.IsNew)
                {
                    _item.RollbackChanges();
                }
                // New items keep their edits here, because only existing dirty items are rolled
                // back.
                this.Close();
            };

            btnSave.Click += (sender, e) =>
            {
                SaveViewAndClose();
            };

            this.KeyDown += (sender, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.F6:
                        // F6 and Ctrl+S both save and close; Handled marks the key as consumed.
                        SaveViewAndClose();
                        e.Handled = true;
                        break;
                    case Keys.S:
                        if (e.Control)
                        {
                            SaveViewAndClose();
                            e.Handled = true;
                        }
                        break;
                }
            };

            HookConfig(_type);
        }

        protected override void InitializeTexts()
        {
            btnSave.Text = Translator.Get(ButtonText.Save);
            btnCancel.Text = Translator.Get(ButtonText.Cancel);
            // The title uses Edit for an existing item and Create for a new or missing one,
            // combined with the type's singular name.
            this.Text = Translator.Get(_item != null && !_item.IsNew ? GenericFormText.Edit : GenericFormText.Create, _type, CountType.Singular);
        }

        protected override void InitializeColors()
        {
            _backGradient = Gradient.CreateGradient(Gradient.GradientType.Edit);
        }

        private void SaveViewAndClose()
        {
            // The form closes only on success, so a failed save keeps it open with the input
            // intact.
            if (SaveView())
                this.Close();
        }

        #region Virtual methods

        /// <summary>
        /// The defaults report success and do nothing; derived forms override the hooks they need.
        /// </summary>
        protected virtual bool RefreshControl(BaseObject item)
        {
            return true;
        }

        /// <summary>
        /// Saves the control data to the given item.
        /// </summary>
        /// <param name="item"></param>
        protected virtual bool SaveControl(BaseObject item)
        {
            // If this returns false, SaveView stops and returns false before any persist or
            // validation.
            return true;
        }

        /// <summary>
        /// Clears the current control.
        /// </summary>
        protected virtual bool ClearControl()
        {
            return true;
        }

        protected virtual void InitializeControl()
        {
        }

        protected virtual ResultStatus PersistObject()
        {
            // SaveView treats only HasFailed as a failure and shows GetMessage to the user.
            return new ResultStatus();
        }

        protected virtual ResultStatus ValidateObject()
        {
            return new ResultStatus();
        }

        #endregion virtual methods

        /// <summary>
        /// RefreshView is in use by the derived forms.
        /// </summary>
        protected override bool RefreshView()
        {
            // A new or missing item shows the New icon in place of the Edit icon.
            if (_item == null || _item.IsNew)
                this.Icon = IcoVault.New_16x16;

            // With no item the controls are cleared instead of filled.
            return _item != null ? RefreshControl(_item) : ClearControl();
        }

        protected bool SaveView()
        {
            if (!Security.Security.IsAllowedToSave())
                return false;

            if (_item == null)
                _item = BaseObject.Create(_type);

            // Control values must reach the item first, because the IsDirty and IsNew checks below
            // read the item.
            if (SaveControl(_item))
            {
                //Only save to the database when the _item is dirty.
                if (_item.IsDirty)
                {
                    // Runs for every dirty item whatever _persistToDatabase is, so the override
                    // decides how far persisting goes.
                    var result = PersistObject();
                    if (result.HasFailed)
                    {
                        MessageBox.Show(this, result.GetMessage(), Translator.Get(ValidationText.ValidationFailed), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    // Recording this makes the close that follows skip the save question for
                    // changes that were already accepted.
                    _savedWithNoPersistToDatabase = !_persistToDatabase;

                    this.DialogResult = DialogResult.OK;
                    return true;
                }
                // A new item that SaveControl left clean means nothing was entered, so the save is
                // refused.
                if (_item.IsNew)
                {
                    MessageBox.Show(this, Translator.Get(ValidationText.NoDataEnteredNothingToSave), Translator.Get(ValidationText.ValidationFailed), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // An existing item with no changes is only validated, never persisted, and still
                // closes with OK.
                var validationResult = ValidateObject();
                if (validationResult.HasFailed)
                {
                    MessageBox.Show(this, validationResult.GetMessage(), Translator.Get(ValidationText.ValidationFailed), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                this.DialogResult = DialogResult.OK;
                return true;
            }
            return false;
        }

        protected override bool CloseView()
        {
            /* A new item will be created if no item has previously been provided.
             * Warning: In the rest of the code we should now be able to rely on _item to be not null,
             *          because we would have to save a new item, which means checking against a property-IsNew.
             */
            if (_item == null)
                _item = BaseObject.Create(_type);

            // The return value is ignored; the call only pushes the current control values into
            // the item before the dirty check.
            SaveControl(_item);
            // The question is asked only when HasChanged finds edits made since the form opened.
            if (!_savedWithNoPersistToDatabase && HasChanged())
            {
                var result = MessageBox.Show(Translator.Get(MessageBoxText.SaveChangesQuestion), Translator.Get(MessageBoxText.SaveQuestion),
                                             MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                switch (result)
                {
                    case DialogResult.No:
                        // No discards the edits through RollbackChanges and allows the close.
                        _item.RollbackChanges();
                        return true; // Return true because we want to close.
                    case DialogResult.Yes:
                        // Yes closes only if the save succeeds; a failure keeps the form open.
                        return SaveView();
                    case DialogResult.None:
                    case DialogResult.Cancel:
                    default:
                        // Cancel keeps the form open with the item as edited.
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The item counts as changed only when its dirty fields differ from the snapshot. Example:
        /// opened with Name dirty as "A"; the user changes Name to "B", the counts match and the
        /// key exists, but "B" does not equal "A", so the method returns true. If the user sets it
        /// back to "A", it returns false and no question is asked.
        /// </summary>
        private bool HasChanged()
        {

            /* item is not dirty, we do not have to save. */
            if (!_item.IsDirty) return false;

            /* If the nr of dirty fields is different, the item is dirty. So we have changed. */
            if (_originalDirtyFields.Count != _item.DirtyFields.Count) return true;

            foreach (var originalDirtyField in _originalDirtyFields)
            {
                if (!_item.DirtyFields.ContainsKey(originalDirtyField.Key)) return true;

                // object.Equals compares the values, so boxed numbers or strings with equal
                // content count as unchanged.
                if (!Equals(_item.DirtyFields[originalDirtyField.Key].NewValue, originalDirtyField.Value))
                    return true;
            }

            return false;
        }

        protected override string GetName()
        {
            // A type named X gives "EditForm.X".
            return String.Format("EditForm.{0}", _type.Name);
        }
    }
}
