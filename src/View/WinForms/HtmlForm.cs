/*
 * A dialog that shows a local help page. The file name passed in is resolved through FileHelper,
 * and the page is loaded as document text. Navigation, drag-and-drop and browser shortcuts are
 * turned off in the designer, and the title is translated.
 */
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Internationalization;

namespace Dradavex.View.WinForms
{
    public class HtmlForm : FormBase
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblLine;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.WebBrowser wbHtml;

        public HtmlForm(string htmlLocation)
        {
            InitializeComponent();
            // The page's markup is read from the more-information location and passed in as a
            // string, not opened as a URL.
            wbHtml.DocumentText = FileHelper.GetContentFile(FileHelper.GetMoreInformationLocation(htmlLocation));
        }

        protected override void InitializeEvents()
        {
            base.InitializeEvents();
            // BeginInvoke puts off Close until the click handling has finished.
            btnClose.Click += (sender, e) => BeginInvoke(new MethodInvoker(Close));
        }

        protected override void InitializeTexts()
        {
            base.InitializeTexts();
            // The translated title replaces the designer's placeholder text.
            Text = Translator.Get(LabelText.MoreInformation);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer-created components are disposed only on an explicit Dispose, not during
            // finalization.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HtmlForm));
            this.lblLine = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.wbHtml = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lblLine.Location = new System.Drawing.Point(6, 388);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(774, 1);
            this.lblLine.TabIndex = 2;
            this.lblLine.Text = "label1";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(699, 402);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 25);
            this.btnClose.TabIndex = 3;
            this.btnClose.TabStop = false;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // wbHtml
            // 
            this.wbHtml.AllowNavigation = false;
            this.wbHtml.AllowWebBrowserDrop = false;
            this.wbHtml.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wbHtml.Location = new System.Drawing.Point(12, 12);
            this.wbHtml.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbHtml.Name = "wbHtml";
            this.wbHtml.Size = new System.Drawing.Size(762, 363);
            this.wbHtml.TabIndex = 4;
            this.wbHtml.WebBrowserShortcutsEnabled = false;
            // 
            // HtmlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(784, 437);
            this.Controls.Add(this.wbHtml);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HtmlForm";
            this.Text = "HtmlForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
