/*
 * A dialog for picking a start and an end date. Two handlers keep the end at least one day after
 * the start whenever both are set. An empty picker reads as DateTime.MinValue, and Select turns an
 * incomplete period into a Cancel result, so callers can treat OK as meaning both dates are
 * present. The designer's bracketed button and form texts are placeholders that InitializeText
 * replaces with translations. The OK and Cancel dialog results are set explicitly by the click
 * handlers, in addition to the buttons' designer settings.
 */
using System;
using Dradavex.View.Controls.WithLabel;
using System.Windows.Forms;
using System.Drawing;
using Dradavex.Internationalization;
using Dradavex.View.Icons;
using Dradavex.Model;

namespace Dradavex.View.WinForms
{
    public class PeriodSelectionForm : DialogFormBase
    {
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
            this.ucStartdate = new Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel();
            this.ucEnddate = new Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel();
            this.lblLine = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ucStartdate
            // 
            this.ucStartdate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ucStartdate.BackColor = System.Drawing.Color.Transparent;
            this.ucStartdate.IsRequired = false;
            this.ucStartdate.LabelWidth = 100;
            this.ucStartdate.Location = new System.Drawing.Point(12, 12);
            this.ucStartdate.Name = "ucStartdate";
            this.ucStartdate.OnChangeSetForeColorRed = false;
            this.ucStartdate.PopupText = null;
            this.ucStartdate.Size = new System.Drawing.Size(303, 23);
            this.ucStartdate.TabIndex = 0;
            this.ucStartdate.TabStop = false;
            // 
            // ucEnddate
            // 
            this.ucEnddate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ucEnddate.BackColor = System.Drawing.Color.Transparent;
            this.ucEnddate.IsRequired = false;
            this.ucEnddate.LabelWidth = 100;
            this.ucEnddate.Location = new System.Drawing.Point(12, 37);
            this.ucEnddate.Name = "ucEnddate";
            this.ucEnddate.OnChangeSetForeColorRed = false;
            this.ucEnddate.PopupText = null;
            this.ucEnddate.Size = new System.Drawing.Size(303, 23);
            this.ucEnddate.TabIndex = 1;
            this.ucEnddate.TabStop = false;
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lblLine.Location = new System.Drawing.Point(10, 67);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(310, 1);
            this.lblLine.TabIndex = 4;
            this.lblLine.Text = "label1";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(237, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "[Cancel]";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSelect.Location = new System.Drawing.Point(151, 80);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 25);
            this.btnSelect.TabIndex = 5;
            this.btnSelect.TabStop = false;
            this.btnSelect.Text = "[Select]";
            this.btnSelect.UseVisualStyleBackColor = true;
            // 
            // PeriodSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 118);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.ucEnddate);
            this.Controls.Add(this.ucStartdate);
            this.Name = "PeriodSelectionForm";
            this.Text = "[PeriodSelection]";
            this.ResumeLayout(false);

        
        }

        private Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel ucStartdate;
        private Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel ucEnddate;
        private System.Windows.Forms.Label lblLine;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSelect;

        #endregion

        /// <summary>
        /// An empty picker reads as DateTime.MinValue.
        /// </summary>
        public DateTime Startdate
        {
            get { return ucStartdate.Value ?? DateTime.MinValue; }
            set { ucStartdate.Value = value; }
        }

        public DateTime Enddate
        {
            get { return ucEnddate.Value ?? DateTime.MinValue; }
            set { ucEnddate.Value = value; }
        }

        public PeriodSelectionForm()
        {
            InitializeComponent();
            
            // A new start date moves the end to the next day when the end is empty or not after
            // the start; for example, start 10 and end 9 gives end 11. A later end is left alone.
            ucStartdate.ValueChanged += () =>
                                            {
                                                if (ucStartdate.Value != null
                                                    && (ucEnddate.Value == null || ucEnddate.Value.Value <= ucStartdate.Value.Value))
                                                {
                                                    ucEnddate.Value = ucStartdate.Value.Value.AddDays(1);
                                                }
                                            };
            // An end date on or before the start is reset to the day after the start. Nothing is
            // checked while either date is empty. If this assignment fires ValueChanged again, the
            // new end is after the start, so the handler stops there.
            ucEnddate.ValueChanged += () =>
                                          {
                                              if (ucEnddate.Value != null
                                                  && ucStartdate.Value != null
                                                  && ucEnddate.Value.Value <= ucStartdate.Value.Value)
                                              {
                                                  ucEnddate.Value = ucStartdate.Value.Value.AddDays(1);
                                              }
                                          };

        }

        /// <summary>
        /// These labels replace the bracketed placeholder texts from the designer.
        /// </summary>
        protected override void InitializeText()
        {
            base.InitializeText();
            btnCancel.Text = Translator.Get(ButtonText.Cancel);
            btnSelect.Text = Translator.Get(ButtonText.Select);
            Text = Translator.Get(CustomFormText.PeriodSelectionForm, "Title");
            ucStartdate.Text = Translator.Get(CustomFormText.PeriodSelectionForm, "Startdate");
            ucEnddate.Text = Translator.Get(CustomFormText.PeriodSelectionForm, "Enddate");
        }

        protected override void InitializeEvents()
        {
            base.InitializeEvents();
            // Cancel sets its result explicitly before closing.
            btnCancel.Click += (sender, e) =>
                                   {
                                       DialogResult = DialogResult.Cancel;
                                       Close();
                                   };
            btnSelect.Click += (sender, e) =>
                                   {
                                       // If either picker is empty, the result is Cancel even
                                       // though the user pressed Select.
                                       if (Startdate == DateTime.MinValue ||
                                           Enddate == DateTime.MinValue)
                                       {
                                           DialogResult = DialogResult.Cancel;
                                       }
                                       else
                                       {
                                           DialogResult = DialogResult.OK;
                                       }
                                       Close();
                                   };
        }
    }
}
