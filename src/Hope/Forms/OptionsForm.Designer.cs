namespace Dradavex.Hope.Forms
{
	partial class OptionsForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			// The base form is disposed after the designer components, even when disposing is
			// false.
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.ucReportDataLocation = new Dradavex.View.Controls.WithLabel.DirectorySelectorWithLabel();
            this.ucDatabaseBackupLocation = new Dradavex.View.Controls.WithLabel.DirectorySelectorWithLabel();
            this.ucCalendarFontName = new Dradavex.View.Controls.WithLabel.DropDownFontsWithLabelControl();
            this.ucCalendarFontSize = new Dradavex.View.Controls.WithLabel.IntegerUpDownWithLabel();
            this.ucShowRoomTypeOnCalendar = new Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl();
            this.btnSave = new System.Windows.Forms.Button();
            this.ucDatabaseLocation = new Dradavex.View.Controls.WithLabel.DirectorySelectorWithLabel();
            this.ucShowMoreInformationQuestionMarks = new Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl();
            this.ucShowTwitterMessage = new Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl();
            this.SuspendLayout();
            // 
            // ucReportDataLocation
            // 
            this.ucReportDataLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucReportDataLocation.BackColor = System.Drawing.Color.Transparent;
            this.ucReportDataLocation.IsRequired = false;
            this.ucReportDataLocation.LabelWidth = 160;
            this.ucReportDataLocation.Location = new System.Drawing.Point(12, 68);
            this.ucReportDataLocation.Name = "ucReportDataLocation";
            this.ucReportDataLocation.OnChangeSetForeColorRed = true;
            this.ucReportDataLocation.PopupText = null;
            this.ucReportDataLocation.Size = new System.Drawing.Size(498, 23);
            this.ucReportDataLocation.TabIndex = 6;
            this.ucReportDataLocation.TabStop = false;
            this.ucReportDataLocation.Value = "";
            // 
            // ucDatabaseBackupLocation
            // 
            this.ucDatabaseBackupLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucDatabaseBackupLocation.BackColor = System.Drawing.Color.Transparent;
            this.ucDatabaseBackupLocation.IsRequired = false;
            this.ucDatabaseBackupLocation.LabelWidth = 160;
            this.ucDatabaseBackupLocation.Location = new System.Drawing.Point(12, 39);
            this.ucDatabaseBackupLocation.Name = "ucDatabaseBackupLocation";
            this.ucDatabaseBackupLocation.OnChangeSetForeColorRed = true;
            this.ucDatabaseBackupLocation.PopupText = null;
            this.ucDatabaseBackupLocation.Size = new System.Drawing.Size(498, 23);
            this.ucDatabaseBackupLocation.TabIndex = 5;
            this.ucDatabaseBackupLocation.TabStop = false;
            this.ucDatabaseBackupLocation.Value = "";
            // 
            // ucCalendarFontName
            // 
            this.ucCalendarFontName.BackColor = System.Drawing.Color.Transparent;
            this.ucCalendarFontName.IsRequired = false;
            this.ucCalendarFontName.LabelWidth = 160;
            this.ucCalendarFontName.Location = new System.Drawing.Point(12, 97);
            this.ucCalendarFontName.Name = "ucCalendarFontName";
            this.ucCalendarFontName.OnChangeSetForeColorRed = true;
            this.ucCalendarFontName.PopupText = null;
            this.ucCalendarFontName.Size = new System.Drawing.Size(367, 23);
            this.ucCalendarFontName.TabIndex = 4;
            this.ucCalendarFontName.TabStop = false;
            // 
            // ucCalendarFontSize
            // 
            this.ucCalendarFontSize.BackColor = System.Drawing.Color.Transparent;
            this.ucCalendarFontSize.IsRequired = false;
            this.ucCalendarFontSize.LabelWidth = 160;
            this.ucCalendarFontSize.Location = new System.Drawing.Point(12, 126);
            this.ucCalendarFontSize.MaximumValue = 100;
            this.ucCalendarFontSize.MinimumValue = 1;
            this.ucCalendarFontSize.Name = "ucCalendarFontSize";
            this.ucCalendarFontSize.OnChangeSetForeColorRed = true;
            this.ucCalendarFontSize.PopupText = null;
            this.ucCalendarFontSize.Size = new System.Drawing.Size(223, 23);
            this.ucCalendarFontSize.TabIndex = 3;
            this.ucCalendarFontSize.TabStop = false;
            this.ucCalendarFontSize.Value = 0;
            // 
            // ucShowRoomTypeOnCalendar
            // 
            this.ucShowRoomTypeOnCalendar.BackColor = System.Drawing.Color.Transparent;
            this.ucShowRoomTypeOnCalendar.IsRequired = false;
            this.ucShowRoomTypeOnCalendar.LabelWidth = 160;
            this.ucShowRoomTypeOnCalendar.Location = new System.Drawing.Point(12, 155);
            this.ucShowRoomTypeOnCalendar.Name = "ucShowRoomTypeOnCalendar";
            this.ucShowRoomTypeOnCalendar.OnChangeSetForeColorRed = true;
            this.ucShowRoomTypeOnCalendar.PopupText = null;
            this.ucShowRoomTypeOnCalendar.Size = new System.Drawing.Size(223, 23);
            this.ucShowRoomTypeOnCalendar.TabIndex = 2;
            this.ucShowRoomTypeOnCalendar.TabStop = false;
            this.ucShowRoomTypeOnCalendar.Value = false;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(422, 245);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "[Save]";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Visible = false;
            // 
            // ucDatabaseLocation
            // 
            this.ucDatabaseLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucDatabaseLocation.BackColor = System.Drawing.Color.Transparent;
            this.ucDatabaseLocation.IsRequired = false;
            this.ucDatabaseLocation.LabelWidth = 160;
            this.ucDatabaseLocation.Location = new System.Drawing.Point(12, 10);
            this.ucDatabaseLocation.Name = "ucDatabaseLocation";
            this.ucDatabaseLocation.OnChangeSetForeColorRed = true;
            this.ucDatabaseLocation.PopupText = null;
            this.ucDatabaseLocation.Size = new System.Drawing.Size(498, 23);
            this.ucDatabaseLocation.TabIndex = 0;
            this.ucDatabaseLocation.TabStop = false;
            this.ucDatabaseLocation.Value = "";
            // 
            // ucShowMoreInformationQuestionMarks
            // 
            this.ucShowMoreInformationQuestionMarks.BackColor = System.Drawing.Color.Transparent;
            this.ucShowMoreInformationQuestionMarks.IsRequired = false;
            this.ucShowMoreInformationQuestionMarks.LabelWidth = 160;
            this.ucShowMoreInformationQuestionMarks.Location = new System.Drawing.Point(12, 184);
            this.ucShowMoreInformationQuestionMarks.Name = "ucShowMoreInformationQuestionMarks";
            this.ucShowMoreInformationQuestionMarks.OnChangeSetForeColorRed = true;
            this.ucShowMoreInformationQuestionMarks.PopupText = null;
            this.ucShowMoreInformationQuestionMarks.Size = new System.Drawing.Size(223, 23);
            this.ucShowMoreInformationQuestionMarks.TabIndex = 7;
            this.ucShowMoreInformationQuestionMarks.TabStop = false;
            this.ucShowMoreInformationQuestionMarks.Value = true;
            // 
            // ucShowTwitterMessage
            // 
            this.ucShowTwitterMessage.BackColor = System.Drawing.Color.Transparent;
            this.ucShowTwitterMessage.IsRequired = false;
            this.ucShowTwitterMessage.LabelWidth = 160;
            this.ucShowTwitterMessage.Location = new System.Drawing.Point(12, 213);
            this.ucShowTwitterMessage.Name = "ucShowTwitterMessage";
            this.ucShowTwitterMessage.OnChangeSetForeColorRed = true;
            this.ucShowTwitterMessage.PopupText = null;
            this.ucShowTwitterMessage.Size = new System.Drawing.Size(223, 23);
            this.ucShowTwitterMessage.TabIndex = 8;
            this.ucShowTwitterMessage.TabStop = false;
            this.ucShowTwitterMessage.Value = true;
            // 
            // OptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(522, 280);
            this.Controls.Add(this.ucShowTwitterMessage);
            this.Controls.Add(this.ucShowMoreInformationQuestionMarks);
            this.Controls.Add(this.ucReportDataLocation);
            this.Controls.Add(this.ucDatabaseBackupLocation);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.ucCalendarFontName);
            this.Controls.Add(this.ucDatabaseLocation);
            this.Controls.Add(this.ucCalendarFontSize);
            this.Controls.Add(this.ucShowRoomTypeOnCalendar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(538, 262);
            this.Name = "OptionsForm";
            this.Text = "OptionsForm";
            this.ResumeLayout(false);

		}
		/// <summary>
		/// IsRequired is false, so an empty path can be entered. Save treats an empty path as
		/// valid.
		/// </summary>
		private Dradavex.View.Controls.WithLabel.DirectorySelectorWithLabel ucDatabaseLocation;
        /// <summary>
        /// Starts hidden; it appears only after a control reports a change.
        /// </summary>
        private System.Windows.Forms.Button btnSave;
		private Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl ucShowRoomTypeOnCalendar;
		private Dradavex.View.Controls.WithLabel.DropDownFontsWithLabelControl ucCalendarFontName;
		/// <summary>
		/// The designer limits the size to 1 through 100 and starts it at 0. RefreshView then
		/// replaces that with the configured size.
		/// </summary>
		private Dradavex.View.Controls.WithLabel.IntegerUpDownWithLabel ucCalendarFontSize;
		private Dradavex.View.Controls.WithLabel.DirectorySelectorWithLabel ucDatabaseBackupLocation;
        private Dradavex.View.Controls.WithLabel.DirectorySelectorWithLabel ucReportDataLocation;
        /// <summary>
        /// Both display checkboxes default to true in the designer until RefreshView loads Config.
        /// </summary>
        private Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl ucShowMoreInformationQuestionMarks;
        private Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl ucShowTwitterMessage;
	}
}
