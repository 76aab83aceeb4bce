namespace Dradavex.View.Controls.Custom
{
	partial class FontSelectorControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any used resources.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer

		private void InitializeComponent()
		{
			this.ucFontSize = new Dradavex.View.Controls.WithLabel.IntegerUpDownWithLabel();
			this.ucFontName = new Dradavex.View.Controls.WithLabel.DropDownWithLabelControl();
			this.SuspendLayout();
			// 
			// ucFontSize
			// 
			this.ucFontSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ucFontSize.BackColor = System.Drawing.Color.Transparent;
			this.ucFontSize.IsRequired = false;
			this.ucFontSize.LabelWidth = 50;
			this.ucFontSize.Location = new System.Drawing.Point(243, 0);
			this.ucFontSize.MaximumValue = 100;
			this.ucFontSize.MinimumValue = 0;
			this.ucFontSize.Name = "ucFontSize";
			this.ucFontSize.OnChangeSetForeColorRed = true;
			this.ucFontSize.Size = new System.Drawing.Size(97, 23);
			this.ucFontSize.TabIndex = 0;
			this.ucFontSize.TabStop = false;
			this.ucFontSize.Value = 0;
			// 
			// ucFontName
			// 
			this.ucFontName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ucFontName.BackColor = System.Drawing.Color.Transparent;
			this.ucFontName.IsRequired = false;
			this.ucFontName.LabelWidth = 100;
			this.ucFontName.Location = new System.Drawing.Point(0, 0);
			this.ucFontName.Name = "ucFontName";
			this.ucFontName.OnChangeSetForeColorRed = true;
			this.ucFontName.Size = new System.Drawing.Size(237, 23);
			this.ucFontName.TabIndex = 1;
			this.ucFontName.TabStop = false;
			// 
			// FontSelectorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ucFontName);
			this.Controls.Add(this.ucFontSize);
			this.Name = "FontSelectorControl";
			this.Size = new System.Drawing.Size(340, 21);
			this.ResumeLayout(false);

		}

		#endregion

		private WithLabel.IntegerUpDownWithLabel ucFontSize;
		private WithLabel.DropDownWithLabelControl ucFontName;
	}
}
