/*
 * Dialog for creating many rooms at once: the user types one room name per line. Save creates and
 * saves a Room for each non-blank line through DBService. Lines whose save fails stay in the text
 * box, and their messages are shown together in one error box so they can be corrected and saved
 * again. If none fail, the dialog closes.
 */
#region

using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.View.WinForms;

#endregion

namespace Dradavex.Hope.Forms
{
    public class MassCreateRoomForm : FormBase
    {

        #region Control Declarations

        private IContainer components;
        private TextBox txtRooms;
        private Label lblLine;
        private Button btnClose;
        private Button btnSave;
        private Label lblHeader;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// lblLine is a one-pixel-high label used as a separator; the "label1" and button texts set
        /// here are replaced by InitializeTexts.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
                typeof(MassCreateRoomForm));
            this.txtRooms = new System.Windows.Forms.TextBox();
            this.lblLine = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblHeader = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtRooms
            // 
            this.txtRooms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRooms.Location = new System.Drawing.Point(12, 45);
            this.txtRooms.Multiline = true;
            this.txtRooms.Name = "txtRooms";
            this.txtRooms.Size = new System.Drawing.Size(400, 234);
            this.txtRooms.TabIndex = 0;
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lblLine.Location = new System.Drawing.Point(9, 292);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(406, 1);
            this.lblLine.TabIndex = 2;
            this.lblLine.Text = "label1";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(337, 306);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 25);
            this.btnClose.TabIndex = 3;
            this.btnClose.TabStop = false;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(256, 306);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 25);
            this.btnSave.TabIndex = 4;
            this.btnSave.TabStop = false;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // lblHeader
            // 
            this.lblHeader.Location = new System.Drawing.Point(12, 9);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(400, 33);
            this.lblHeader.TabIndex = 5;
            this.lblHeader.Text = "label1";
            // 
            // MassCreateRoomForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 343);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtRooms);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MassCreateRoomForm";
            this.Text = "MassCreateRoomForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public MassCreateRoomForm()
        {
            InitializeComponent();
        }

        protected override void InitializeTexts()
        {
            this.Text = Translator.Get(CustomFormText.MassCreateRoomForm, "Title");
            this.lblHeader.Text = Translator.Get(CustomFormText.MassCreateRoomForm, "Header");

            this.btnSave.Text = Translator.Get(ButtonText.Save);
            this.btnClose.Text = Translator.Get(ButtonText.Close);
        }

        protected override void InitializeEvents()
        {
            this.btnClose.Click += delegate { Close(); };

            this.btnSave.Click += delegate { SaveViewAndClose(); };
        }

        private void SaveViewAndClose()
        {
            // An empty box does nothing: nothing is saved, no message appears and the form stays
            // open.
            if (string.IsNullOrEmpty(this.txtRooms.Text))
            {
                return;
            }

            // Used as a format string, with the typed line as argument 0 and the save message as
            // argument 1.
            string validationMessage = Translator.Get(ValidationText.CouldNotCreateRoom);

            StringBuilder exceptions = new StringBuilder();
            StringBuilder newInput = new StringBuilder();

            // Every line but a blank one is saved as typed, duplicates too; only the save result
            // decides whether it counts as a failure.
            foreach (string room in txtRooms.Lines)
            {
                if (room.Trim().Length == 0)
                    continue;
                Room item = new Room();
                item.Name = room;
                var result = DBService.Instance.Save(item);

                if (result.HasFailed)
                {
                    exceptions.AppendLine(String.Format(validationMessage, room, result.GetMessage()));
                    newInput.AppendLine(room);
                }
            }

            if (exceptions.Length > 0)
            {
                this.txtRooms.Text = newInput.ToString();
                MessageBox.Show(this, exceptions.ToString(), Translator.Get(ValidationText.ValidationFailed), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                this.Close();
            }
        }
    }
}
