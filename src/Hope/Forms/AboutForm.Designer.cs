namespace Dradavex.Hope.Forms
{
    partial class AboutForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLine = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpLicenseFile = new System.Windows.Forms.GroupBox();
            this.txtLicenseFile = new System.Windows.Forms.TextBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblLicense = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.grpLicenseFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblLine.Location = new System.Drawing.Point(4, 220);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(783, 1);
            this.lblLine.TabIndex = 104;
            this.lblLine.Text = "label1";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(706, 234);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 25);
            this.btnClose.TabIndex = 103;
            this.btnClose.TabStop = false;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // grpLicenseFile
            // 
            this.grpLicenseFile.BackColor = System.Drawing.Color.Transparent;
            this.grpLicenseFile.Controls.Add(this.txtLicenseFile);
            this.grpLicenseFile.Location = new System.Drawing.Point(188, 59);
            this.grpLicenseFile.Name = "grpLicenseFile";
            this.grpLicenseFile.Size = new System.Drawing.Size(590, 149);
            this.grpLicenseFile.TabIndex = 105;
            this.grpLicenseFile.TabStop = false;
            this.grpLicenseFile.Text = "License";
            // 
            // txtLicenseFile
            // 
            this.txtLicenseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLicenseFile.Location = new System.Drawing.Point(18, 30);
            this.txtLicenseFile.Multiline = true;
            this.txtLicenseFile.Name = "txtLicenseFile";
            this.txtLicenseFile.Size = new System.Drawing.Size(553, 100);
            this.txtLicenseFile.TabIndex = 0;
            // 
            // lblVersion
            // 
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Location = new System.Drawing.Point(186, 14);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(594, 20);
            this.lblVersion.TabIndex = 106;
            this.lblVersion.Tag = "";
            this.lblVersion.Text = "Version: x.Y";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLicense
            // 
            this.lblLicense.BackColor = System.Drawing.Color.Transparent;
            this.lblLicense.Location = new System.Drawing.Point(186, 36);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(594, 20);
            this.lblLicense.TabIndex = 107;
            this.lblLicense.Tag = "";
            this.lblLicense.Text = "Valid license";
            this.lblLicense.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picLogo
            // 
            this.picLogo.BackColor = System.Drawing.Color.Transparent;
            this.picLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picLogo.Image = global::Dradavex.Hope.Launcher.Properties.Resources.Altavex_Logo___With_Text;
            this.picLogo.Location = new System.Drawing.Point(0, 2);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(176, 206);
            this.picLogo.TabIndex = 108;
            this.picLogo.TabStop = false;
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(793, 271);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.lblLicense);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.grpLicenseFile);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "AboutForm";
            this.Text = "AboutForm";
            this.grpLicenseFile.ResumeLayout(false);
            this.grpLicenseFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblLine;
        protected System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.GroupBox grpLicenseFile;
        private System.Windows.Forms.TextBox txtLicenseFile;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblLicense;
        private System.Windows.Forms.PictureBox picLogo;
    }
}
