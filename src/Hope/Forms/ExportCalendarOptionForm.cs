/*
 * A dialog that collects calendar export options: an export folder, whether to merge adjoining
 * reservations, the colour for occupied days and a set of months. The month list covers the year
 * before the current one through three years ahead. Each item's Tag holds the code year*13+month,
 * and SelectedMonths reads and writes those codes. Checked months are shown with a light-green
 * background. The Export and Cancel buttons set DialogResult and close, and the caller reads the
 * properties after ShowDialog returns.
 */
using System.Windows.Forms;
using Dradavex.Hope.Objects;
using Dradavex.View.WinForms;

namespace Dradavex.Hope.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using Dradavex.Common.Objects;
    using Dradavex.Internationalization;
    using Dradavex.View;
    using Dradavex.View.Controls.WithLabel;

    public class ExportCalendarOptionForm : FormBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportCalendarOptionForm"/> class.
        /// </summary>
        public ExportCalendarOptionForm()
        {
            // This must run before LoadMonths and before the handler is attached, because lvMonths
            // is created here.
            this.InitializeComponent();

            this.LoadMonths();

            // ItemCheck fires before the check state changes, so e.NewValue is used. Unchecking
            // restores the list's own background colour.
            this.lvMonths.ItemCheck += delegate(object sender, ItemCheckEventArgs e) { lvMonths.Items[e.Index].BackColor = e.NewValue == CheckState.Checked ? Color.LightGreen : lvMonths.BackColor; };


        }

        public string ExportPath
        {
            get { return this.ucExportPath.Value; }
            set { this.ucExportPath.Value = value; }
        }

        public bool MergeAdjendingReservations
        {
            get { return this.ucMergeAdjendingReservations.Value; }
            set { this.ucMergeAdjendingReservations.Value = value; }
        }

        public Color OccupiedColor
        {
            get { return this.ucOccupiedColor.Value; }
            set { this.ucOccupiedColor.Value = value; }
        }

        public int[] SelectedMonths
        {
            get
            {
                // The array has one slot per checked item, in the order of CheckedItems; nothing
                // is checked gives an empty array.
                int[] selectedMonths = new int[this.lvMonths.CheckedItems.Count];

                for (int index = 0; index < this.lvMonths.CheckedItems.Count; index++)
                {
                    // Each Tag is the year*13+month code set in LoadMonths.
                    selectedMonths[index] = (int)this.lvMonths.CheckedItems[index].Tag;
                }

                return selectedMonths;
            }
            set
            {
                // Every item is set: months whose code is in value become checked and all others
                // are unchecked, so assigning replaces the whole selection.
                Hash<int> selectedMonths = new Hash<int>(value);
                foreach (ListViewItem item in this.lvMonths.Items)
                {
                    item.Checked = selectedMonths.Contains((int)item.Tag);
                }
            }
        }

        protected override void InitializeForm()
        {
            this.Icon = Dradavex.View.Icons.IcoVault.SelectionList_16x16;
            // These strings name the help pages that the more-info links open.
            this.ucMoreInfo.MoreInformationText = "export.detail.htm";
            this.ucExportPath.Label.MoreInfoText = "export.exportpath.htm";
            this.ucOccupiedColor.Label.MoreInfoText = "export.occupiedcolor.htm";
            this.ucMergeAdjendingReservations.Label.MoreInfoText = "export.mergereservations.htm";
        }

        protected override void InitializeEvents()
        {
            this.btnCancel.Click += (sender, e) =>
            {
                // btnCancel is also the form's CancelButton, so Escape closes the dialog with
                // Cancel as well.
                this.DialogResult = DialogResult.Cancel;
                Close();
            };

            this.btnExport.Click += (sender, e) =>
            {
                this.DialogResult = DialogResult.OK;
                Close();
            };

        }

        protected override void InitializeTexts()
        {
            this.btnCancel.Text = Translator.Get(ButtonText.Cancel);
            this.btnExport.Text = Translator.Get(ButtonText.Export);
            this.Text = Translator.Get(CustomFormText.ExportCalendarOptionForm, "Title");

            this.ucExportPath.Text = Translator.Get(CustomFormText.ExportCalendarOptionForm, "ExportPath");
            this.ucMergeAdjendingReservations.Text = Translator.Get(CustomFormText.ExportCalendarOptionForm, "MergeAdjendingReservations");
            this.ucOccupiedColor.Text = Translator.Get(CustomFormText.ExportCalendarOptionForm, "OccupiedColor");
            this.grpSelectedMonths.Text = Translator.Get(CustomFormText.ExportCalendarOptionForm, "SelectedMonths");
        }

        protected override void InitializeColors()
        {
        }

        private void LoadMonths()
        {
            ListViewItem startLocation = null;

            // If the current year is Y, years Y-1 through Y+3 are listed: 5 years of 12 months, 60
            // items.
            DateTime startDateTime = DateTime.Now.AddYears(-1);
            int startYear = startDateTime.Year;

            while (startYear <= DateTime.Now.AddYears(3).Year)
            {
                for (int month = 1; month <= 12; month++)
                {
                    // Because months run from 1 to 12, a multiplier of 13 keeps the codes unique:
                    // December of year Y is 13Y+12 and January of Y+1 is 13Y+14.
                    ListViewItem item = new ListViewItem(string.Format("{0} {1}", this.GetTranslatedMonthText(month), startYear)) { Tag = (startYear * 13) + month };

                    // Only the current month is focused and remembered so that it can be scrolled
                    // into view.
                    if (startYear == DateTime.Now.Year)
                    {
                        if (month == DateTime.Now.Month)
                        {
                            item.Focused = true;
                            startLocation = item;
                        }
                    }

                    this.lvMonths.Items.Add(item);
                }
                startYear += 1;
            }

            // If no item was chosen, startLocation is still null here. Scrolled once shown: Mono
            // takes TopItem in the List view as a vertical offset and hides the columns.
            this.Shown += delegate { if (startLocation != null) startLocation.EnsureVisible(); };
        }
        /// <summary>
        /// Looks up the key "&lt;English month name&gt;.Long" in the calendar texts, so the list
        /// shows month names in the user's language.
        /// </summary>
        private string GetTranslatedMonthText(int monthIndex)
        {
            return Translator.Get(ControlText.Calendar, string.Format("{0}.Long", Common.DateHelper.GetMonthTextEnglish(monthIndex)));
        }

        #endregion

        #region Methods
        /// <summary>
        /// Both return true with no other work.
        /// </summary>
        protected override bool RefreshView() { return true; }

        protected override bool CloseView() { return true; }
        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. btnExport is the AcceptButton and btnCancel the CancelButton, so Enter
        /// and Escape trigger them. The occupied colour starts as red and the list shows checkboxes
        /// in List view.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnExport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblLine = new System.Windows.Forms.Label();
            this.ucExportPath = new Dradavex.View.Controls.WithLabel.DirectorySelectorWithLabel();
            this.grpSelectedMonths = new System.Windows.Forms.GroupBox();
            this.lvMonths = new System.Windows.Forms.ListView();
            this.ucMergeAdjendingReservations = new Dradavex.View.Controls.WithLabel.CheckBoxWithLabelControl();
            this.ucOccupiedColor = new Dradavex.View.Controls.WithLabel.ColorPickerWithLabelControl();
            this.ucMoreInfo = new Dradavex.View.Controls.Custom.MoreInfoControl();
            this.grpSelectedMonths.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(410, 285);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(83, 25);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "[Save]";
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(499, 285);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(83, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "[Cancel]";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblLine.Location = new System.Drawing.Point(8, 273);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(577, 1);
            this.lblLine.TabIndex = 105;
            this.lblLine.Text = "label1";
            // 
            // ucExportPath
            // 
            this.ucExportPath.BackColor = System.Drawing.Color.Transparent;
            this.ucExportPath.IsRequired = false;
            this.ucExportPath.LabelWidth = 160;
            this.ucExportPath.Location = new System.Drawing.Point(12, 12);
            this.ucExportPath.Name = "ucExportPath";
            this.ucExportPath.OnChangeSetForeColorRed = false;
            this.ucExportPath.PopupText = null;
            this.ucExportPath.Size = new System.Drawing.Size(570, 23);
            this.ucExportPath.TabIndex = 106;
            this.ucExportPath.TabStop = false;
            this.ucExportPath.Value = "";
            // 
            // grpSelectedMonths
            // 
            this.grpSelectedMonths.Controls.Add(this.lvMonths);
            this.grpSelectedMonths.Location = new System.Drawing.Point(12, 99);
            this.grpSelectedMonths.Name = "grpSelectedMonths";
            this.grpSelectedMonths.Size = new System.Drawing.Size(570, 161);
            this.grpSelectedMonths.TabIndex = 107;
            this.grpSelectedMonths.TabStop = false;
            this.grpSelectedMonths.Text = "Months to export";
            // 
            // lvMonths
            // 
            this.lvMonths.CheckBoxes = true;
            this.lvMonths.Location = new System.Drawing.Point(17, 28);
            this.lvMonths.Name = "lvMonths";
            this.lvMonths.Size = new System.Drawing.Size(531, 111);
            this.lvMonths.TabIndex = 0;
            this.lvMonths.UseCompatibleStateImageBehavior = false;
            this.lvMonths.View = System.Windows.Forms.View.List;
            // 
            // ucMergeAdjendingReservations
            // 
            this.ucMergeAdjendingReservations.BackColor = System.Drawing.Color.Transparent;
            this.ucMergeAdjendingReservations.IsRequired = false;
            this.ucMergeAdjendingReservations.LabelWidth = 160;
            this.ucMergeAdjendingReservations.Location = new System.Drawing.Point(12, 70);
            this.ucMergeAdjendingReservations.Name = "ucMergeAdjendingReservations";
            this.ucMergeAdjendingReservations.OnChangeSetForeColorRed = false;
            this.ucMergeAdjendingReservations.PopupText = null;
            this.ucMergeAdjendingReservations.Size = new System.Drawing.Size(252, 23);
            this.ucMergeAdjendingReservations.TabIndex = 108;
            this.ucMergeAdjendingReservations.TabStop = false;
            this.ucMergeAdjendingReservations.Value = false;
            // 
            // ucOccupiedColor
            // 
            this.ucOccupiedColor.BackColor = System.Drawing.Color.Transparent;
            this.ucOccupiedColor.IsRequired = false;
            this.ucOccupiedColor.LabelWidth = 160;
            this.ucOccupiedColor.Location = new System.Drawing.Point(12, 41);
            this.ucOccupiedColor.Name = "ucOccupiedColor";
            this.ucOccupiedColor.OnChangeSetForeColorRed = true;
            this.ucOccupiedColor.PopupText = null;
            this.ucOccupiedColor.Size = new System.Drawing.Size(321, 23);
            this.ucOccupiedColor.TabIndex = 109;
            this.ucOccupiedColor.TabStop = false;
            this.ucOccupiedColor.Value = System.Drawing.Color.Red;
            // 
            // ucMoreInfo
            // 
            this.ucMoreInfo.Location = new System.Drawing.Point(11, 289);
            this.ucMoreInfo.MoreInformationText = null;
            this.ucMoreInfo.Name = "ucMoreInfo";
            this.ucMoreInfo.Size = new System.Drawing.Size(392, 18);
            this.ucMoreInfo.TabIndex = 110;
            // 
            // ExportCalendarOptionForm
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 321);
            this.Controls.Add(this.ucMoreInfo);
            this.Controls.Add(this.ucOccupiedColor);
            this.Controls.Add(this.ucMergeAdjendingReservations);
            this.Controls.Add(this.grpSelectedMonths);
            this.Controls.Add(this.ucExportPath);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ExportCalendarOptionForm";
            this.Text = "[Select range]";
            this.grpSelectedMonths.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblLine;
        private DirectorySelectorWithLabel ucExportPath;
        private System.Windows.Forms.GroupBox grpSelectedMonths;
        private System.Windows.Forms.ListView lvMonths;
        private CheckBoxWithLabelControl ucMergeAdjendingReservations;
        private ColorPickerWithLabelControl ucOccupiedColor;
        private Dradavex.View.Controls.Custom.MoreInfoControl ucMoreInfo;
    }
}
