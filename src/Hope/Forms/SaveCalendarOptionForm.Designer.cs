namespace Dradavex.Hope.Forms
{
    partial class SaveCalendarOptionForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblLine = new System.Windows.Forms.Label();
            this.ucShowGuestNames = new Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl();
            this.ucUntil = new Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel();
            this.ucFrom = new Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel();
            this.ucFilename = new Dradavex.View.Controls.WithLabel.FileSelectorWithLabel();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(410, 115);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(83, 25);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "[Save]";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(499, 115);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(83, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "[Cancel]";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblLine.Location = new System.Drawing.Point(8, 103);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(577, 1);
            this.lblLine.TabIndex = 105;
            // 
            // ucFrom
            // 
            this.ucFrom.BackColor = System.Drawing.Color.Transparent;
            this.ucFrom.IsRequired = true;
            this.ucFrom.LabelWidth = 120;
            this.ucFrom.Location = new System.Drawing.Point(11, 12);
            this.ucFrom.Name = "ucFrom";
            this.ucFrom.Size = new System.Drawing.Size(284, 23);
            this.ucFrom.TabIndex = 106;
            this.ucFrom.TabStop = false;
            // 
            // ucUntil
            // 
            this.ucUntil.BackColor = System.Drawing.Color.Transparent;
            this.ucUntil.IsRequired = true;
            this.ucUntil.LabelWidth = 120;
            this.ucUntil.Location = new System.Drawing.Point(301, 12);
            this.ucUntil.Name = "ucUntil";
            this.ucUntil.Size = new System.Drawing.Size(284, 23);
            this.ucUntil.TabIndex = 107;
            this.ucUntil.TabStop = false;
            // 
            // ucShowGuestNames
            // 
            this.ucShowGuestNames.BackColor = System.Drawing.Color.Transparent;
            this.ucShowGuestNames.LabelWidth = 120;
            this.ucShowGuestNames.Location = new System.Drawing.Point(11, 41);
            this.ucShowGuestNames.Name = "ucShowGuestNames";
            this.ucShowGuestNames.Size = new System.Drawing.Size(138, 23);
            this.ucShowGuestNames.TabIndex = 108;
            this.ucShowGuestNames.TabStop = false;
            this.ucShowGuestNames.Value = false;
            // 
            // ucFilename
            // 
            this.ucFilename.BackColor = System.Drawing.Color.Transparent;
            this.ucFilename.IsRequired = true;
            this.ucFilename.LabelWidth = 120;
            this.ucFilename.Location = new System.Drawing.Point(11, 70);
            this.ucFilename.Name = "ucFilename";
            this.ucFilename.Size = new System.Drawing.Size(574, 23);
            this.ucFilename.TabIndex = 109;
            this.ucFilename.TabStop = false;
            // 
            // SaveCalendarOptionForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 151);
            this.Controls.Add(this.ucFilename);
            this.Controls.Add(this.ucShowGuestNames);
            this.Controls.Add(this.ucUntil);
            this.Controls.Add(this.ucFrom);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SaveCalendarOptionForm";
            this.Text = "[Save calendar]";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblLine;
        private Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl ucShowGuestNames;
        private Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel ucUntil;
        private Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel ucFrom;
        private Dradavex.View.Controls.WithLabel.FileSelectorWithLabel ucFilename;
    }
}
