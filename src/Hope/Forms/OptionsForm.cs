/*
 * Lets the user edit settings kept in Config: the database, backup and report-data directories,
 * the calendar font name and size, and several display flags. RefreshView loads the Config values
 * into labelled controls. Each control's ValueChanged re-evaluates HasChanges, so the save button
 * is shown only while some control differs from its accepted value. Save writes each changed value
 * back to Config, accepts it and raises ShowRoomTypeOnCalendarChanged or CalendarFontChanged for
 * listeners. A new database location is stored only once its directory exists and the database
 * file has been copied there. CloseView asks about unsaved changes and warns that a restart is
 * needed after the database location changed.
 */
using System;
using System.Windows.Forms;

using Dradavex.Model;
using Dradavex.Internationalization;
using Dradavex.View.WinForms;
using Dradavex.View.Controls.WithLabel;
using Dradavex.Logging;

namespace Dradavex.Hope.Forms
{
	public partial class OptionsForm : FormBase
	{
        /// <summary>
        /// Set only by Save once a new database location has been stored, and never reset here.
        /// CloseView reads it to show the restart warning.
        /// </summary>
        private bool _hasDatabaseLocationChanged = false;

        /// <summary>
        /// Raised by Save only after the new flag is in Config and accepted, so handlers read the
        /// new value from Config.
        /// </summary>
        public event EmptyEventHandler ShowRoomTypeOnCalendarChanged;
        private void OnShowRoomTypeOnCalendarChanged()
        {
            if (ShowRoomTypeOnCalendarChanged != null)
                ShowRoomTypeOnCalendarChanged();
        }

        /// <summary>
        /// Raised at most once per Save, even when both the font name and the size changed.
        /// </summary>
        public event EmptyEventHandler CalendarFontChanged;
        private void OnCalendarFontChanged()
        {
            if (CalendarFontChanged != null)
                CalendarFontChanged();
        }

        public OptionsForm()
        {
            InitializeComponent();
        }

		protected override void InitializeColors()
		{
		
		}

		protected override void InitializeEvents()
		{
			btnSave.Click += (sender, e) => Save();
            // Every editable control feeds the same handler, so a change to any of them, or
            // undoing it, updates the button.
            ucDatabaseLocation.ValueChanged += new EmptyEventHandler(UpdateSaveButtonVisibility);
            ucDatabaseBackupLocation.ValueChanged += new EmptyEventHandler(UpdateSaveButtonVisibility);
            ucReportDataLocation.ValueChanged += new EmptyEventHandler(UpdateSaveButtonVisibility);
            ucShowRoomTypeOnCalendar.ValueChanged += new EmptyEventHandler(UpdateSaveButtonVisibility);
            ucCalendarFontName.ValueChanged += new EmptyEventHandler(UpdateSaveButtonVisibility);
            ucCalendarFontSize.ValueChanged += new EmptyEventHandler(UpdateSaveButtonVisibility);
            ucShowMoreInformationQuestionMarks.ValueChanged += new EmptyEventHandler(UpdateSaveButtonVisibility);
            ucShowTwitterMessage.ValueChanged += new EmptyEventHandler(UpdateSaveButtonVisibility);
		}

        /// <summary>
        /// After a full Save every control has accepted its value and the button hides. A refused
        /// database location keeps it visible.
        /// </summary>
        private void UpdateSaveButtonVisibility()
        {
            btnSave.Visible = HasChanges();
        }

		protected override void InitializeTexts()
		{
            // The translated texts replace the designer placeholders such as "[Save]".
            btnSave.Text = Translator.Get(ButtonText.Save);
			this.Text = Translator.Get(CustomFormText.OptionForm, "Title");
            ucDatabaseLocation.Text = Translator.Get(CustomFormText.OptionForm, "DatabaseLocation");
			ucDatabaseBackupLocation.Text = Translator.Get(CustomFormText.OptionForm, "DatabaseBackupLocation");
            ucReportDataLocation.Text = Translator.Get(CustomFormText.OptionForm, "ReportDataLocation");
			ucShowRoomTypeOnCalendar.Text = Translator.Get(CustomFormText.OptionForm, "ShowRoomTypeOnCalendar");
			ucShowMoreInformationQuestionMarks.Text = Translator.Get(CustomFormText.OptionForm, "ShowMoreInformationQuestionMarks");
            ucShowTwitterMessage.Text = Translator.Get(CustomFormText.OptionForm, "ShowTwitterMessage");
			ucCalendarFontSize.Text = Translator.Get(CustomFormText.OptionForm, "CalendarFontSize");
			ucCalendarFontName.Text = Translator.Get(CustomFormText.OptionForm, "CalendarFontName");
		}
		
		protected override bool RefreshView()
		{
			ucDatabaseLocation.Value = Config.DatabaseLocation;
			ucDatabaseBackupLocation.Value = Config.DatabaseBackupLocation;
			ucReportDataLocation.Value = Config.ReportDataLocation;
			ucShowRoomTypeOnCalendar.Value = Config.ShowRoomTypeOnCalendar;
			ucShowMoreInformationQuestionMarks.Value = Config.ShowMoreInformationQuestionMarks;
			ucShowTwitterMessage.Value = Config.ShowTwitterMessage;
			ucCalendarFontName.Value = Config.CalendarFontName;
			ucCalendarFontSize.Value = Config.CalendarFontSize;
			// Each value raised ValueChanged before it was accepted, so the button is set again now.
			UpdateSaveButtonVisibility();
			return true;
		}

        /// <summary>
        /// Stops at the first control that reports changes. The result does not depend on the order
        /// of the checks.
        /// </summary>
        private bool HasChanges()
        {
            if (ucDatabaseLocation.HasChanges) return true;
            if (ucDatabaseBackupLocation.HasChanges) return true;
            if (ucReportDataLocation.HasChanges) return true;
            if (ucShowRoomTypeOnCalendar.HasChanges) return true;
            if (ucShowMoreInformationQuestionMarks.HasChanges) return true;
            if (ucShowTwitterMessage.HasChanges) return true;
            if (ucCalendarFontName.HasChanges) return true;
            if (ucCalendarFontSize.HasChanges) return true;
            return false;
        }

		/// <summary>
		/// Yes saves and closes (stays open if Save refused a value), No discards and closes, Cancel
		/// keeps the form open. The restart warning comes after the prompt, so a location saved
		/// through it is covered too.
		/// </summary>
		protected override bool CloseView()
		{
            if (HasChanges())
            {
                var result = MessageBox.Show(
                                    this,
                                    GetMessageBoxText("ChangedDoYouWantToSave"),
                                    GetMessageBoxText("HasChanges"),
                                    MessageBoxButtons.YesNoCancel,
                                    MessageBoxIcon.Question
                                );
                
                if (result == DialogResult.Yes) Save();
                else if (result == DialogResult.Cancel) return false;
                // Save can leave the database location unaccepted, either because its directory is
                // missing or because the copy failed. HasChanges is then still true, and the form
                // stays open so the user can correct the value.
                if (result == DialogResult.Yes && HasChanges()) return false;
            }

            if (_hasDatabaseLocationChanged)
            {
                MessageBox.Show(this, GetMessageBoxText("DatabaseLocationChangedRestartAltavex"), GetMessageBoxText("HasChanges"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return true;
        }

        /// <summary>
        /// Only controls that report HasChanges are written to Config and accepted, so unchanged
        /// settings are left untouched.
        /// </summary>
        private void Save()
        {
            if (ucDatabaseLocation.HasChanges)
            {
                Boolean allOk = true;
                
                // An empty value skips the directory check and goes straight to the copy.
                if (!string.IsNullOrEmpty(ucDatabaseLocation.Value))
                {
                    var dir = new System.IO.DirectoryInfo(ucDatabaseLocation.Value);

                    // A missing directory leaves allOk false. Nothing is copied, Config keeps the
                    // old location and the control keeps its pending change.
                    if (!dir.Exists)
                    {
                        MessageBox.Show(this, GetMessageBoxText("DatabaseLocationUnreachable"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        allOk = false;
                    }
                }

                // The copy runs before Config.DatabaseLocation is overwritten, because the old
                // location is read from it as the copy source; a failed copy keeps the old location.
                if (allOk && CopyDatabase(Config.DatabaseLocation, ucDatabaseLocation.Value))
                {
                    Config.DatabaseLocation = ucDatabaseLocation.Value;
                    _hasDatabaseLocationChanged = true;
                    ucDatabaseLocation.AcceptChanges();
                }
            }

            if (ucDatabaseBackupLocation.HasChanges)
            {
                Config.DatabaseBackupLocation = ucDatabaseBackupLocation.Value;
                ucDatabaseBackupLocation.AcceptChanges();
            }

            if (ucReportDataLocation.HasChanges)
            {
                Config.ReportDataLocation = ucReportDataLocation.Value;
                ucReportDataLocation.AcceptChanges();
            }

            if (ucShowRoomTypeOnCalendar.HasChanges)
            {
                Config.ShowRoomTypeOnCalendar = ucShowRoomTypeOnCalendar.Value;
                ucShowRoomTypeOnCalendar.AcceptChanges();
                OnShowRoomTypeOnCalendarChanged();
            }

            if (ucShowMoreInformationQuestionMarks.HasChanges)
            {
                Config.ShowMoreInformationQuestionMarks = ucShowMoreInformationQuestionMarks.Value;
                ucShowMoreInformationQuestionMarks.AcceptChanges();
            }

            if (ucShowTwitterMessage.HasChanges)
            {
                Config.ShowTwitterMessage = ucShowTwitterMessage.Value;
                ucShowTwitterMessage.AcceptChanges();
            }

            // Changing the name and the size sets this twice but leads to one CalendarFontChanged.
            bool fontChanged = false;
            
            if (ucCalendarFontName.HasChanges)
            {
                fontChanged = true;
                Config.CalendarFontName = ucCalendarFontName.Value;
                ucCalendarFontName.AcceptChanges();
            }

            if (ucCalendarFontSize.HasChanges)
            {
                fontChanged = true;
                Config.CalendarFontSize = ucCalendarFontSize.Value;
                ucCalendarFontSize.AcceptChanges();
            }

            if (fontChanged)
            {
                OnCalendarFontChanged();
            }

            // Runs after all the AcceptChanges calls so the button reflects what is still unsaved.
            UpdateSaveButtonVisibility();
        }

        /// <summary>
        /// Copies only when no database file exists at the target. An existing file there is left
        /// as is. False when a database at the old location could not be copied (logged and
        /// shown); with none there, the new location starts without one.
        /// </summary>
        private bool CopyDatabase(string oldPath, string newPath)
        {
            // Both arguments are directories. GetDatabaseFilePath turns each into the path of the
            // database file inside it.
            var o = Hope.Database.DBService.GetDatabaseFilePath(oldPath);
            var n = Hope.Database.DBService.GetDatabaseFilePath(newPath);
            
            if (!System.IO.File.Exists(n))
            {
                try
                {
                    System.IO.File.Copy(o, n);
                }
                catch(Exception ex)
                {
                    Log.Error<OptionsForm>(string.Format("Copy of database from '{0}' to '{1}' failed: {2}", o, n, ex));
                    // A failed copy blocks the change only when a source file exists. With no
                    // database at the old location, the method falls through and returns true.
                    if (System.IO.File.Exists(o))
                    {
                        MessageBox.Show(this, GetMessageBoxText("DatabaseLocationUnreachable"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            else
            {
                Log.Debug<OptionsForm>(string.Format("Can't copy '{0}' to '{1}'. '{1}' already exists", o, n));
            }
            return true;
        }

        /// <summary>
        /// Prefixes the key, so "HasChanges" is looked up as "MessageBox.HasChanges" in the option
        /// form's texts.
        /// </summary>
        private string GetMessageBoxText(string key)
        {
            return Translator.Get(CustomFormText.OptionForm, string.Format("MessageBox.{0}", key));
        }
	}
}
