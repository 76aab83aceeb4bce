using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Internationalization;
using Dradavex.Model.Attributes;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.Generic.Actions.Objects;
using Dradavex.View.Icons;
using Dradavex.View.WinForms.Objects;
using Button = System.Windows.Forms.Button;

namespace Dradavex.View.WinForms.Generic
{
	partial class ListForm<T>
	{
		private IContainer components = null;
		private Button btnClose;
		private Controls.Generic.ListControl ucItems;
		private Label lblLine;
		private Controls.Custom.MoreInfoControl ucMoreInformation;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			btnClose = new System.Windows.Forms.Button();
			ucItems = new Controls.Generic.ListControl();
			lblLine = new System.Windows.Forms.Label();
			ucMoreInformation = new Controls.Custom.MoreInfoControl();
			SuspendLayout();
			// 
			// btnClose
			// 
			btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnClose.Location = new System.Drawing.Point(573, 346);
			btnClose.Name = "btnClose";
			btnClose.Size = new System.Drawing.Size(75, 25);
			btnClose.TabIndex = 1;
			btnClose.TabStop = false;
			btnClose.Text = "Close";
			btnClose.UseVisualStyleBackColor = true;
			// 
			// ucItems
			// 
			ucItems.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			ucItems.BackColor = System.Drawing.Color.Transparent;
			ucItems.Location = new System.Drawing.Point(12, 13);
			ucItems.MultiSelect = true;
			ucItems.Name = "ucItems";
			ucItems.Size = new System.Drawing.Size(634, 306);
			ucItems.TabIndex = 0;
			// 
			// lblLine
			// 
			lblLine.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			lblLine.BackColor = System.Drawing.SystemColors.ActiveBorder;
			lblLine.Location = new System.Drawing.Point(6, 332);
			lblLine.Name = "lblLine";
			lblLine.Size = new System.Drawing.Size(648, 1);
			lblLine.TabIndex = 0;
			lblLine.Text = "label1";
			// 
			// ucMoreInformation
			// 
			ucMoreInformation.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			ucMoreInformation.Location = new System.Drawing.Point(12, 349);
			ucMoreInformation.MoreInformationText = null;
			ucMoreInformation.Name = "ucMoreInformation";
			ucMoreInformation.Size = new System.Drawing.Size(555, 18);
			ucMoreInformation.TabIndex = 104;
			// 
			// ListForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = btnClose;
			ClientSize = new System.Drawing.Size(658, 381);
			Controls.Add(ucMoreInformation);
			Controls.Add(lblLine);
			Controls.Add(ucItems);
			Controls.Add(btnClose);
			Name = "ListForm";
			Text = "GenericListForm";
			ResumeLayout(false);
		}
	}
}
