namespace Dradavex.Hope.Forms
{
	partial class TrialForm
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
			// Child components are released only on explicit disposal, not from the finalizer
			// path.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblLine = new System.Windows.Forms.Label();
            this.btnContinue = new System.Windows.Forms.Button();
            this.lblText = new System.Windows.Forms.Label();
            this.llblBuyProgram = new System.Windows.Forms.LinkLabel();
            this.llblEnterLicenseKey = new System.Windows.Forms.LinkLabel();
            this.lblDash = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblLine.Location = new System.Drawing.Point(4, 102);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(387, 1);
            this.lblLine.TabIndex = 106;
            this.lblLine.Text = "label1";
            // 
            // btnContinue
            // 
            this.btnContinue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnContinue.Location = new System.Drawing.Point(310, 116);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(75, 25);
            this.btnContinue.TabIndex = 105;
            this.btnContinue.TabStop = false;
            this.btnContinue.Text = "Continue";
            this.btnContinue.UseVisualStyleBackColor = true;
            // 
            // lblText
            // 
            this.lblText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblText.BackColor = System.Drawing.Color.Transparent;
            this.lblText.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblText.Location = new System.Drawing.Point(12, 9);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(376, 79);
            this.lblText.TabIndex = 107;
            // 
            // llblBuyProgram
            // 
            this.llblBuyProgram.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.llblBuyProgram.AutoSize = true;
            this.llblBuyProgram.BackColor = System.Drawing.Color.Transparent;
            this.llblBuyProgram.Location = new System.Drawing.Point(12, 119);
            this.llblBuyProgram.Name = "llblBuyProgram";
            this.llblBuyProgram.Size = new System.Drawing.Size(67, 16);
            this.llblBuyProgram.TabIndex = 108;
            this.llblBuyProgram.TabStop = true;
            this.llblBuyProgram.Text = "Buy Now !";
            // 
            // llblEnterLicenseKey
            // 
            this.llblEnterLicenseKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.llblEnterLicenseKey.AutoSize = true;
            this.llblEnterLicenseKey.BackColor = System.Drawing.Color.Transparent;
            this.llblEnterLicenseKey.Location = new System.Drawing.Point(101, 119);
            this.llblEnterLicenseKey.Name = "llblEnterLicenseKey";
            this.llblEnterLicenseKey.Size = new System.Drawing.Size(115, 16);
            this.llblEnterLicenseKey.TabIndex = 109;
            this.llblEnterLicenseKey.TabStop = true;
            this.llblEnterLicenseKey.Text = "Enter License Key";
            // 
            // lblDash
            // 
            this.lblDash.BackColor = System.Drawing.Color.Transparent;
            this.lblDash.Location = new System.Drawing.Point(85, 121);
            this.lblDash.Name = "lblDash";
            this.lblDash.Size = new System.Drawing.Size(10, 16);
            this.lblDash.TabIndex = 110;
            this.lblDash.Text = "-";
            // 
            // TrialForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 153);
            this.Controls.Add(this.lblDash);
            this.Controls.Add(this.llblEnterLicenseKey);
            this.Controls.Add(this.llblBuyProgram);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnContinue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "TrialForm";
            this.Text = "TrialForm";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        /// <summary>
        /// A label one pixel high, drawn as a separator line above the bottom row of controls.
        /// </summary>
        private System.Windows.Forms.Label lblLine;
        /// <summary>
        /// This is the only control here declared protected; the others are private.
        /// </summary>
        protected System.Windows.Forms.Button btnContinue;
		private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.LinkLabel llblBuyProgram;
        private System.Windows.Forms.LinkLabel llblEnterLicenseKey;
        /// <summary>
        /// A fixed "-" between the two links. It is not anchored, while the links are anchored
        /// bottom-left and auto-sized.
        /// </summary>
        private System.Windows.Forms.Label lblDash;
	}
}
