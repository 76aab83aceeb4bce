namespace Dradavex.Hope.Forms
{
    partial class PrintCalendarOptionForm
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
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblLine = new System.Windows.Forms.Label();
            this.ucShowGuestNames = new Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl();
            this.ucUntil = new Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel();
            this.ucFrom = new Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel();
            this.ucPrinter = new Dradavex.View.Controls.WithLabel.DropDownPrintersWithLabel();
            this.ucLandscape = new Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl();
            this.SuspendLayout();
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.Location = new System.Drawing.Point(410, 115);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(83, 25);
            this.btnPrint.TabIndex = 2;
            this.btnPrint.Text = "[Save]";
            this.btnPrint.UseVisualStyleBackColor = true;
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
            this.lblLine.Text = "label1";
            // 
            // ucShowGuestNames
            // 
            this.ucShowGuestNames.BackColor = System.Drawing.Color.Transparent;
            this.ucShowGuestNames.IsRequired = false;
            this.ucShowGuestNames.LabelWidth = 120;
            this.ucShowGuestNames.Location = new System.Drawing.Point(11, 41);
            this.ucShowGuestNames.Name = "ucShowGuestNames";
            this.ucShowGuestNames.OnChangeSetForeColorRed = false;
            this.ucShowGuestNames.Size = new System.Drawing.Size(138, 23);
            this.ucShowGuestNames.TabIndex = 108;
            this.ucShowGuestNames.TabStop = false;
            this.ucShowGuestNames.Value = false;
            // 
            // ucUntil
            // 
            this.ucUntil.BackColor = System.Drawing.Color.Transparent;
            this.ucUntil.IsRequired = false;
            this.ucUntil.LabelWidth = 120;
            this.ucUntil.Location = new System.Drawing.Point(301, 12);
            this.ucUntil.Name = "ucUntil";
            this.ucUntil.OnChangeSetForeColorRed = false;
            this.ucUntil.Size = new System.Drawing.Size(284, 23);
            this.ucUntil.TabIndex = 107;
            this.ucUntil.TabStop = false;
            // 
            // ucFrom
            // 
            this.ucFrom.BackColor = System.Drawing.Color.Transparent;
            this.ucFrom.IsRequired = false;
            this.ucFrom.LabelWidth = 120;
            this.ucFrom.Location = new System.Drawing.Point(11, 12);
            this.ucFrom.Name = "ucFrom";
            this.ucFrom.OnChangeSetForeColorRed = false;
            this.ucFrom.Size = new System.Drawing.Size(284, 23);
            this.ucFrom.TabIndex = 106;
            this.ucFrom.TabStop = false;
            // 
            // ucPrinter
            // 
            this.ucPrinter.BackColor = System.Drawing.Color.Transparent;
            this.ucPrinter.IsRequired = false;
            this.ucPrinter.LabelWidth = 120;
            this.ucPrinter.Location = new System.Drawing.Point(11, 70);
            this.ucPrinter.Name = "ucPrinter";
            this.ucPrinter.OnChangeSetForeColorRed = true;
            this.ucPrinter.Size = new System.Drawing.Size(282, 23);
            this.ucPrinter.TabIndex = 109;
            this.ucPrinter.TabStop = false;
            this.ucPrinter.Value = "ImagePrinter";
            // 
            // ucLandscape
            // 
            this.ucLandscape.BackColor = System.Drawing.Color.Transparent;
            this.ucLandscape.IsRequired = false;
            this.ucLandscape.LabelWidth = 120;
            this.ucLandscape.Location = new System.Drawing.Point(301, 41);
            this.ucLandscape.Name = "ucLandscape";
            this.ucLandscape.OnChangeSetForeColorRed = false;
            this.ucLandscape.Size = new System.Drawing.Size(138, 23);
            this.ucLandscape.TabIndex = 110;
            this.ucLandscape.TabStop = false;
            this.ucLandscape.Value = false;
            // 
            // PrintCalendarOptionForm
            // 
            this.AcceptButton = this.btnPrint;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 151);
            this.Controls.Add(this.ucLandscape);
            this.Controls.Add(this.ucPrinter);
            this.Controls.Add(this.ucShowGuestNames);
            this.Controls.Add(this.ucUntil);
            this.Controls.Add(this.ucFrom);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPrint);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PrintCalendarOptionForm";
            this.Text = "[Select range]";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblLine;
        private Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl ucShowGuestNames;
        private Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel ucUntil;
        private Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel ucFrom;
        private Dradavex.View.Controls.WithLabel.DropDownPrintersWithLabel ucPrinter;
        private Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl ucLandscape;
    }
}
