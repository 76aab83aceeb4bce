using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.WithLabel;

namespace Dradavex.Hope.Forms
{
	partial class ExceptionForm
	{
		#region Variables
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Dispose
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionForm));
			this.lvItems = new ListViewSorted();
			this.chDateTime = new System.Windows.Forms.ColumnHeader();
			this.chMessage = new System.Windows.Forms.ColumnHeader();
			this.txtExceptionDetail = new System.Windows.Forms.TextBox();
			this.ucExceptionDetailHeader = new SectionHeaderControl();
			this.ucExceptionListHeader = new SectionHeaderControl();
			this.ucActionList = new ActionListControl();
			this.ucEmailAddress = new TextBoxWithLabel();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.AllowColumnReorder = true;
			this.lvItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lvItems.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lvItems.BackgroundImage")));
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDateTime,
            this.chMessage});
			this.lvItems.FullRowSelect = true;
			this.lvItems.HideSelection = false;
			this.lvItems.Location = new System.Drawing.Point(12, 70);
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(559, 178);
			this.lvItems.TabIndex = 0;
			this.lvItems.UseCompatibleStateImageBehavior = false;
			this.lvItems.View = System.Windows.Forms.View.Details;
			// 
			// chDateTime
			// 
			this.chDateTime.Text = "Date & Time";
			this.chDateTime.Width = 113;
			// 
			// chMessage
			// 
			this.chMessage.Text = "Message";
			this.chMessage.Width = 425;
			// 
			// txtExceptionDetail
			// 
			this.txtExceptionDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtExceptionDetail.Location = new System.Drawing.Point(12, 288);
			this.txtExceptionDetail.Multiline = true;
			this.txtExceptionDetail.Name = "txtExceptionDetail";
			this.txtExceptionDetail.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtExceptionDetail.Size = new System.Drawing.Size(559, 152);
			this.txtExceptionDetail.TabIndex = 1;
			// 
			// ucExceptionDetailHeader
			// 
			this.ucExceptionDetailHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ucExceptionDetailHeader.BackColor = System.Drawing.Color.White;
			this.ucExceptionDetailHeader.Color = System.Drawing.Color.DarkGray;
			this.ucExceptionDetailHeader.Font = new System.Drawing.Font("Georgia", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ucExceptionDetailHeader.ForeColor = System.Drawing.Color.DimGray;
			this.ucExceptionDetailHeader.IsClickable = false;
			this.ucExceptionDetailHeader.Location = new System.Drawing.Point(12, 254);
			this.ucExceptionDetailHeader.MoreInfoText = null;
			this.ucExceptionDetailHeader.Name = "ucExceptionDetailHeader";
			this.ucExceptionDetailHeader.PaddingBottom = 10;
			this.ucExceptionDetailHeader.PaddingTop = 5;
			this.ucExceptionDetailHeader.Size = new System.Drawing.Size(564, 34);
			this.ucExceptionDetailHeader.TabIndex = 2;
			this.ucExceptionDetailHeader.TabStop = false;
			this.ucExceptionDetailHeader.Text = "Error detail";
			// 
			// ucExceptionListHeader
			// 
			this.ucExceptionListHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ucExceptionListHeader.BackColor = System.Drawing.Color.White;
			this.ucExceptionListHeader.Color = System.Drawing.Color.DarkGray;
			this.ucExceptionListHeader.Font = new System.Drawing.Font("Georgia", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ucExceptionListHeader.ForeColor = System.Drawing.Color.DimGray;
			this.ucExceptionListHeader.IsClickable = false;
			this.ucExceptionListHeader.Location = new System.Drawing.Point(12, 36);
			this.ucExceptionListHeader.MoreInfoText = null;
			this.ucExceptionListHeader.Name = "ucExceptionListHeader";
			this.ucExceptionListHeader.PaddingBottom = 10;
			this.ucExceptionListHeader.PaddingTop = 5;
			this.ucExceptionListHeader.Size = new System.Drawing.Size(564, 34);
			this.ucExceptionListHeader.TabIndex = 3;
			this.ucExceptionListHeader.TabStop = false;
			this.ucExceptionListHeader.Text = "Error list";
			// 
			// ucActionList
			// 
			this.ucActionList.Location = new System.Drawing.Point(576, 9);
			this.ucActionList.Name = "ucActionList";
			this.ucActionList.Size = new System.Drawing.Size(172, 434);
			this.ucActionList.TabIndex = 4;
			// 
			// ucEmailAddress
			// 
			this.ucEmailAddress.BackColor = System.Drawing.Color.Transparent;
			this.ucEmailAddress.IsRequired = true;
			this.ucEmailAddress.LabelWidth = 120;
			this.ucEmailAddress.Location = new System.Drawing.Point(12, 7);
			this.ucEmailAddress.Name = "ucEmailAddress";
			this.ucEmailAddress.OnChangeSetForeColorRed = true;
			this.ucEmailAddress.PopupText = null;
			this.ucEmailAddress.Size = new System.Drawing.Size(558, 23);
			this.ucEmailAddress.TabIndex = 5;
			this.ucEmailAddress.TabStop = false;
			// 
			// ExceptionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(756, 452);
			this.Controls.Add(this.ucEmailAddress);
			this.Controls.Add(this.ucActionList);
			this.Controls.Add(this.ucExceptionListHeader);
			this.Controls.Add(this.ucExceptionDetailHeader);
			this.Controls.Add(this.txtExceptionDetail);
			this.Controls.Add(this.lvItems);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ExceptionForm";
			this.Text = "Errors generated by Altavex";
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion

		private ListViewSorted lvItems;
		private System.Windows.Forms.ColumnHeader chDateTime;
		private System.Windows.Forms.ColumnHeader chMessage;
		private System.Windows.Forms.TextBox txtExceptionDetail;
        private SectionHeaderControl ucExceptionDetailHeader;
        private SectionHeaderControl ucExceptionListHeader;
        private ActionListControl ucActionList;
        private TextBoxWithLabel ucEmailAddress;
    }
}
