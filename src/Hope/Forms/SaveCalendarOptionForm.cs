/*
 * Dialog that collects a date range, a guest-names flag and a file name for saving the calendar.
 * The public properties read and write the labelled controls that InitializeComponent creates, so
 * a caller can preset them and read them back after the dialog closes. InitializeForm,
 * InitializeEvents and InitializeTexts override FormBase hooks for the icon, the button handlers
 * and the translated captions. The dialog ends with OK only when a file name and both dates are
 * filled in.
 */
using System;
using System.Windows.Forms;
using Dradavex.View.Icons;
using Dradavex.Internationalization;
using Dradavex.View.WinForms;


namespace Dradavex.Hope.Forms
{
    /// <summary>
    /// Options for saving the calendar as an image: the range, guest names and the file.
    /// </summary>
    public partial class SaveCalendarOptionForm : FormBase
    {
        #region Properties
        /// <summary>
        /// The picker controls hold a nullable date, and reading .Value of an empty one throws, so
        /// read RangeStart and RangeEnd only after Save has closed the dialog with OK.
        /// </summary>
        public DateTime RangeStart { get { return ucFrom.Value.Value; } set { ucFrom.Value = value; } }
        public DateTime RangeEnd { get { return ucUntil.Value.Value; } set { ucUntil.Value = value; } }
        public bool ShowGuestNames { get { return ucShowGuestNames.Value; } set { ucShowGuestNames.Value = value; } }
        public string Filename { get { return ucFilename.Value; } set { ucFilename.Value = value; } }

        #endregion
        
        public SaveCalendarOptionForm() {
    	    InitializeComponent();
        }

        protected override void InitializeForm() {
            Icon = IcoVault.SelectionList_16x16;
        }

        protected override void InitializeEvents() {
            // The designer also makes this button the form's CancelButton, so pressing Escape goes
            // through the same path.
            btnCancel.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
            // Without a file name or a range there is nothing to save, so the dialog stays open.
            btnSave.Click += delegate
            {
                // A null or empty file name, or an empty From or Until picker, leaves DialogResult
                // unset and the form open.
                if (string.IsNullOrEmpty(Filename) || !ucFrom.Value.HasValue || !ucUntil.Value.HasValue) return;
                DialogResult = DialogResult.OK;
                Close();
            };
        }

        /// <summary>
        /// These calls replace the bracketed placeholder captions set in InitializeComponent; the
        /// form-specific texts are looked up by the form key plus an item name such as "From".
        /// </summary>
        protected override void InitializeTexts() {
            btnCancel.Text = Translator.Get(ButtonText.Cancel);
            btnSave.Text = Translator.Get(ButtonText.Save);
            Text = Translator.Get(CustomFormText.SaveCalendarOptionForm, "Title");

            ucFrom.Text = Translator.Get(CustomFormText.SaveCalendarOptionForm, "From");
            ucUntil.Text = Translator.Get(CustomFormText.SaveCalendarOptionForm, "Until");
            ucShowGuestNames.Text = Translator.Get(CustomFormText.SaveCalendarOptionForm, "ShowGuestNames");
            ucFilename.Text = Translator.Get(CustomFormText.SaveCalendarOptionForm, "Filename");
        }
    }
}
