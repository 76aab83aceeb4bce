namespace Dradavex.View.Controls.Generic.Base
{
	partial class DetailFilterControlBase
	{
		/// <summary>
		/// Component designer variables
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any used resources.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer

		private void InitializeComponent()
		{
			this.llblFilter = new System.Windows.Forms.LinkLabel();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// llblFilter
			// 
			this.llblFilter.Dock = System.Windows.Forms.DockStyle.Right;
			this.llblFilter.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.llblFilter.Location = new System.Drawing.Point(242, 0);
			this.llblFilter.Margin = new System.Windows.Forms.Padding(0);
			this.llblFilter.Name = "llblFilter";
			this.llblFilter.Padding = new System.Windows.Forms.Padding(0, 0, 22, 0);
			this.llblFilter.Size = new System.Drawing.Size(284, 21);
			this.llblFilter.TabIndex = 0;
			this.llblFilter.TabStop = true;
			this.llblFilter.Text = "[[Show results]]";
			this.llblFilter.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.llblFilter);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 49);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(526, 21);
			this.pnlBottom.TabIndex = 6;
			// 
			// DetailFilterControlBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlBottom);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "DetailFilterControlBase";
			this.Size = new System.Drawing.Size(526, 70);
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
		private System.Windows.Forms.LinkLabel llblFilter;
		private System.Windows.Forms.Panel pnlBottom;

	}
}
