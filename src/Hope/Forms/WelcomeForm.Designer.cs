namespace Dradavex.Hope.Forms {
  partial class WelcomeForm {
    private System.ComponentModel.IContainer components;

    #region Windows Form Designer generated code
    private void InitializeComponent() {
      this.btnClose = new System.Windows.Forms.Button();
      this.chkShowWelcomeNextTime = new System.Windows.Forms.CheckBox();
      this.lblWelcomeToAltavex = new System.Windows.Forms.Label();
      this.lblDropUsAnEmail = new System.Windows.Forms.Label();
      this.llblUrlContactUs = new System.Windows.Forms.LinkLabel();
      this.grpInformation = new System.Windows.Forms.GroupBox();
      this.lblLanguage = new System.Windows.Forms.Label();
      this.ddLanguages = new System.Windows.Forms.ComboBox();
      this.lblCheckingOutToday = new System.Windows.Forms.Label();
      this.lblCheckingOutTodayLabel = new System.Windows.Forms.Label();
      this.lblArrivingToday = new System.Windows.Forms.Label();
      this.lblArrivingTodayLabel = new System.Windows.Forms.Label();
      this.llblCreateRoom = new System.Windows.Forms.LinkLabel();
      this.lblNumberOfRooms = new System.Windows.Forms.Label();
      this.lblNumberOfRoomsLabel = new System.Windows.Forms.Label();
      this.grpInformation.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnClose
      // 
      this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnClose.Location = new System.Drawing.Point(379, 251);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(75, 23);
      this.btnClose.TabIndex = 0;
      this.btnClose.Text = "Close";
      this.btnClose.UseVisualStyleBackColor = true;
      // 
      // chkShowWelcomeNextTime
      // 
      this.chkShowWelcomeNextTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkShowWelcomeNextTime.AutoSize = true;
      this.chkShowWelcomeNextTime.Checked = true;
      this.chkShowWelcomeNextTime.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkShowWelcomeNextTime.Location = new System.Drawing.Point(12, 256);
      this.chkShowWelcomeNextTime.Name = "chkShowWelcomeNextTime";
      this.chkShowWelcomeNextTime.Size = new System.Drawing.Size(197, 18);
      this.chkShowWelcomeNextTime.TabIndex = 1;
      this.chkShowWelcomeNextTime.Text = "Show 'Welcome Form' on next start";
      this.chkShowWelcomeNextTime.UseVisualStyleBackColor = true;
      // 
      // lblWelcomeToAltavex
      // 
      this.lblWelcomeToAltavex.AutoSize = true;
      this.lblWelcomeToAltavex.Location = new System.Drawing.Point(9, 9);
      this.lblWelcomeToAltavex.Name = "lblWelcomeToAltavex";
      this.lblWelcomeToAltavex.Size = new System.Drawing.Size(143, 16);
      this.lblWelcomeToAltavex.TabIndex = 2;
      this.lblWelcomeToAltavex.Text = "Welcome to Altavex.";
      // 
      // lblDropUsAnEmail
      // 
      this.lblDropUsAnEmail.Location = new System.Drawing.Point(12, 35);
      this.lblDropUsAnEmail.Name = "lblDropUsAnEmail";
      this.lblDropUsAnEmail.Size = new System.Drawing.Size(442, 39);
      this.lblDropUsAnEmail.TabIndex = 3;
      this.lblDropUsAnEmail.Text = "Drop u an email if you have any questions, bugreports, feature request or just something to say. For the different email addresses visit: ";
      // 
      // llblUrlContactUs
      // 
      this.llblUrlContactUs.AutoSize = true;
      this.llblUrlContactUs.Location = new System.Drawing.Point(12, 74);
      this.llblUrlContactUs.Name = "llblUrlContactUs";
      this.llblUrlContactUs.Size = new System.Drawing.Size(240, 16);
      this.llblUrlContactUs.TabIndex = 4;
      this.llblUrlContactUs.TabStop = true;
      this.llblUrlContactUs.Text = "http://www.planner.example/contactus.aspx";
      // 
      // grpInformation
      // 
      this.grpInformation.Controls.Add(this.lblLanguage);
      this.grpInformation.Controls.Add(this.ddLanguages);
      this.grpInformation.Controls.Add(this.lblCheckingOutToday);
      this.grpInformation.Controls.Add(this.lblCheckingOutTodayLabel);
      this.grpInformation.Controls.Add(this.lblArrivingToday);
      this.grpInformation.Controls.Add(this.lblArrivingTodayLabel);
      this.grpInformation.Controls.Add(this.llblCreateRoom);
      this.grpInformation.Controls.Add(this.lblNumberOfRooms);
      this.grpInformation.Controls.Add(this.lblNumberOfRoomsLabel);
      this.grpInformation.Location = new System.Drawing.Point(12, 103);
      this.grpInformation.Name = "grpInformation";
      this.grpInformation.Size = new System.Drawing.Size(442, 137);
      this.grpInformation.TabIndex = 5;
      this.grpInformation.TabStop = false;
      this.grpInformation.Text = "Information";
      // 
      // lblLanguage
      // 
      this.lblLanguage.AutoSize = true;
      this.lblLanguage.Location = new System.Drawing.Point(276, 24);
      this.lblLanguage.Name = "lblLanguage";
      this.lblLanguage.Size = new System.Drawing.Size(58, 14);
      this.lblLanguage.TabIndex = 8;
      this.lblLanguage.Text = "Language:";
      // 
      // ddLanguages
      // 
      this.ddLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ddLanguages.FormattingEnabled = true;
      this.ddLanguages.Location = new System.Drawing.Point(337, 20);
      this.ddLanguages.Name = "ddLanguages";
      this.ddLanguages.Size = new System.Drawing.Size(95, 22);
      this.ddLanguages.TabIndex = 7;
      // 
      // lblCheckingOutToday
      // 
      this.lblCheckingOutToday.Location = new System.Drawing.Point(114, 90);
      this.lblCheckingOutToday.Name = "lblCheckingOutToday";
      this.lblCheckingOutToday.Size = new System.Drawing.Size(318, 38);
      this.lblCheckingOutToday.TabIndex = 6;
      this.lblCheckingOutToday.Text = "Jane Doe";
      // 
      // lblCheckingOutTodayLabel
      // 
      this.lblCheckingOutTodayLabel.AutoSize = true;
      this.lblCheckingOutTodayLabel.Location = new System.Drawing.Point(11, 89);
      this.lblCheckingOutTodayLabel.Name = "lblCheckingOutTodayLabel";
      this.lblCheckingOutTodayLabel.Size = new System.Drawing.Size(102, 14);
      this.lblCheckingOutTodayLabel.TabIndex = 5;
      this.lblCheckingOutTodayLabel.Text = "Checking out today:";
      // 
      // lblArrivingToday
      // 
      this.lblArrivingToday.Location = new System.Drawing.Point(114, 50);
      this.lblArrivingToday.Name = "lblArrivingToday";
      this.lblArrivingToday.Size = new System.Drawing.Size(318, 38);
      this.lblArrivingToday.TabIndex = 4;
      this.lblArrivingToday.Text = "Jane Doe";
      // 
      // lblArrivingTodayLabel
      // 
      this.lblArrivingTodayLabel.AutoSize = true;
      this.lblArrivingTodayLabel.Location = new System.Drawing.Point(11, 49);
      this.lblArrivingTodayLabel.Name = "lblArrivingTodayLabel";
      this.lblArrivingTodayLabel.Size = new System.Drawing.Size(78, 14);
      this.lblArrivingTodayLabel.TabIndex = 3;
      this.lblArrivingTodayLabel.Text = "Arriving today:";
      // 
      // llblCreateRoom
      // 
      this.llblCreateRoom.AutoSize = true;
      this.llblCreateRoom.Location = new System.Drawing.Point(138, 23);
      this.llblCreateRoom.Name = "llblCreateRoom";
      this.llblCreateRoom.Size = new System.Drawing.Size(76, 15);
      this.llblCreateRoom.TabIndex = 2;
      this.llblCreateRoom.TabStop = true;
      this.llblCreateRoom.Text = "Create room";
      // 
      // lblNumberOfRooms
      // 
      this.lblNumberOfRooms.AutoSize = true;
      this.lblNumberOfRooms.Location = new System.Drawing.Point(114, 24);
      this.lblNumberOfRooms.Name = "lblNumberOfRooms";
      this.lblNumberOfRooms.Size = new System.Drawing.Size(25, 14);
      this.lblNumberOfRooms.TabIndex = 1;
      this.lblNumberOfRooms.Text = "000";
      // 
      // lblNumberOfRoomsLabel
      // 
      this.lblNumberOfRoomsLabel.AutoSize = true;
      this.lblNumberOfRoomsLabel.Location = new System.Drawing.Point(11, 24);
      this.lblNumberOfRoomsLabel.Name = "lblNumberOfRoomsLabel";
      this.lblNumberOfRoomsLabel.Size = new System.Drawing.Size(93, 14);
      this.lblNumberOfRoomsLabel.TabIndex = 0;
      this.lblNumberOfRoomsLabel.Text = "Number of rooms:";
      // 
      // WelcomeForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.ClientSize = new System.Drawing.Size(466, 286);
      this.Controls.Add(this.grpInformation);
      this.Controls.Add(this.lblDropUsAnEmail);
      this.Controls.Add(this.llblUrlContactUs);
      this.Controls.Add(this.lblWelcomeToAltavex);
      this.Controls.Add(this.chkShowWelcomeNextTime);
      this.Controls.Add(this.btnClose);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "WelcomeForm";
      this.Text = "WelcomeForm";
      this.grpInformation.ResumeLayout(false);
      this.grpInformation.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private System.Windows.Forms.Button btnClose;
    private System.Windows.Forms.CheckBox chkShowWelcomeNextTime;
    private System.Windows.Forms.Label lblWelcomeToAltavex;
    private System.Windows.Forms.Label lblDropUsAnEmail;
    private System.Windows.Forms.LinkLabel llblUrlContactUs;
    private System.Windows.Forms.GroupBox grpInformation;
    private System.Windows.Forms.Label lblNumberOfRoomsLabel;
    private System.Windows.Forms.LinkLabel llblCreateRoom;
    private System.Windows.Forms.Label lblNumberOfRooms;
    private System.Windows.Forms.Label lblArrivingToday;
    private System.Windows.Forms.Label lblArrivingTodayLabel;
    private System.Windows.Forms.Label lblCheckingOutToday;
    private System.Windows.Forms.Label lblCheckingOutTodayLabel;
    private System.Windows.Forms.Label lblLanguage;
    private System.Windows.Forms.ComboBox ddLanguages;
  }
}
