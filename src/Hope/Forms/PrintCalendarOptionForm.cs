/*
 * Dialog for calendar print options: a date range, whether to show guest names, landscape
 * orientation and printer name. Each public property reads or writes the matching labelled control
 * directly, so setting one before the form is shown pre-fills the control, and reading it
 * afterwards returns what the user chose. Both buttons set DialogResult and then close the form.
 */
using System;
using System.Windows.Forms;
using Dradavex.View.Controls.WithLabel;
using Dradavex.View.Icons;
using Dradavex.Internationalization;
using Dradavex.View.WinForms;


namespace Dradavex.Hope.Forms
{
    public partial class PrintCalendarOptionForm : FormBase
    {
        #region Properties
        /// <summary>
        /// The getter unwraps the picker's Value a second time. If that value is a
        /// Nullable&lt;DateTime&gt; with no date, reading it throws InvalidOperationException.
        /// </summary>
        public DateTime RangeStart { get { return ucFrom.Value.Value; } set { ucFrom.Value = value; } }
        public DateTime RangeEnd { get { return ucUntil.Value.Value; } set { ucUntil.Value = value; } }
        public bool ShowGuestNames { get { return ucShowGuestNames.Value; } set { ucShowGuestNames.Value = value; } }
        public bool Landscape { get { return ucLandscape.Value; } set { ucLandscape.Value = value; } }
        public string Printername { get { return ucPrinter.Value; } set { ucPrinter.Value = value; } }

        #endregion
        
        public PrintCalendarOptionForm() {
    	    InitializeComponent();
        }

        protected override void InitializeForm() {
            Icon = IcoVault.SelectionList_16x16;
        }

        protected override void InitializeEvents() {
            // DialogResult is set before Close so that the code that showed the form can tell
            // printing from cancelling.
            btnCancel.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
            btnPrint.Click += delegate { DialogResult = DialogResult.OK; Close(); };
        }

        /// <summary>
        /// Translated texts replace the bracketed placeholder captions that InitializeComponent
        /// assigns.
        /// </summary>
        protected override void InitializeTexts() {
            btnCancel.Text = Translator.Get(ButtonText.Cancel);
            btnPrint.Text = Translator.Get(ButtonText.Print);
            Text = Translator.Get(CustomFormText.PrintCalendarOptionForm, "Title");

            ucFrom.Text = Translator.Get(CustomFormText.PrintCalendarOptionForm, "From");
            ucUntil.Text = Translator.Get(CustomFormText.PrintCalendarOptionForm, "Until");
            ucShowGuestNames.Text = Translator.Get(CustomFormText.PrintCalendarOptionForm, "ShowGuestNames");
            ucPrinter.Text = Translator.Get(CustomFormText.PrintCalendarOptionForm, "Printer");
            ucLandscape.Text = Translator.Get(CustomFormText.PrintCalendarOptionForm, "Landscape");
        }
        
        protected override void InitializeColors() {
        }

        /// <summary>
        /// Both view overrides do no work and always return true.
        /// </summary>
        protected override bool RefreshView() {
            return true;
        }

        protected override bool CloseView() {
            return true;
        }
    }
}
