/*
 * Lists stored errors newest first, puts the selected errors' text into the detail box and onto
 * the clipboard, and sends all listed errors to a remote report page one at a time. Sending starts
 * from the action's click handler, which requires an e-mail address and saves it to Config. Each
 * round takes the first row's Error into _errorToRemove, and the worker then posts that error and
 * deletes it from the database. The completion handler then removes the row and starts the next
 * round, so _errorToRemove carries the error from the starter to the worker.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dradavex.Actions;
using Dradavex.Common;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom.Objects;
using Dradavex.View.WinForms;
using Dradavex.Security;
using System.Text;
using Action = Dradavex.View.Controls.Generic.Actions.Objects.Action;

namespace Dradavex.Hope.Forms
{
	public partial class ExceptionForm : FormBase
	{
		#region Variables
        /// <summary>
        /// Error the current send round works on; set from the first row before each worker run.
        /// </summary>
        private Error _errorToRemove;
        /// <summary>
        /// Last report text posted; a report equal to it, ignoring case, is not posted again, but
        /// its record is still deleted.
        /// </summary>
        private string _previousErrorString = "";
        #endregion

		#region Constructor
		public ExceptionForm()
		{
			InitializeComponent();
		}
		#endregion

		#region Initialization
		protected override void InitializeTexts()
		{
			ucExceptionDetailHeader.Text =	Translator.Get(CustomFormText.ErrorForm, "ExceptionDetailHeader");
			ucExceptionListHeader.Text =	Translator.Get(CustomFormText.ErrorForm, "ExceptionListHeader");

			Text =								Translator.Get(CustomFormText.ErrorForm, "Title");
			chDateTime.Text =					Translator.Get(CustomFormText.ErrorForm, "DateTimeColumn");
			chMessage.Text =					Translator.Get(CustomFormText.ErrorForm, "MessageColumn");
			ucEmailAddress.Text =				Translator.Get(CustomFormText.ErrorForm, "EmailAddress");
		}

		protected override void InitializeEvents()
		{
			// A selection change refreshes which actions are available, shows the text of every
			// selected error, and copies that text to the clipboard when anything is selected.
			lvItems.SelectedIndexChanged += (sender, e) =>
			                                	{
													ucActionList.SelectionChanged();
													txtExceptionDetail.Text = GetSelectedErrorsAsString();
			                                		if(!string.IsNullOrEmpty(txtExceptionDetail.Text))
														Clipboard.SetText(txtExceptionDetail.Text, TextDataFormat.Text);
			                                	};

			// Gives the action list the selected rows' Error objects; a row whose Tag is not an
			// Error adds null.
			ucActionList.GetBaseObjects += () =>
			                               	{
			                               		var items = new List<BaseObject>();
			                               		foreach (ListViewItem lvi in lvItems.SelectedItems)
			                               			items.Add(lvi.Tag as Error);
			                               		return items;
			                               	};
		}

		protected override void InitializeForm()
		{
			var action = new ActionData
			{
				HeaderText = Translator.Get(ControlText.ActionControl, "SendErrorsToDradavex"),
				InfoText = Translator.Get(ControlText.ActionControl, "SendErrorsToDradavexInfo")
			};
			action.ClickAction += delegate
			{
				// An address is required before sending; it is stored in Config because
				// GetAsString reads it from there for each report.
				if (string.IsNullOrEmpty(ucEmailAddress.Value))
				{
					MessageBox.Show(Translator.Get(CustomFormText.ErrorForm, "EmailAddressRequired"));
					return;
				}
				Config.UserEmailAddress = ucEmailAddress.Value;
				SendErrorToDradavex();
			};
			ucActionList.AddAction(action);


			LoadErrors();
			// The address field is filled from Config after the list has loaded.
			ucEmailAddress.Value = Config.UserEmailAddress;
		}
		#endregion

		#region Load
		/// <summary>
		/// Lists the stored errors, newest first, each row holding its Error in Tag.
		/// </summary>
		private void LoadErrors()
		{
			var errors = DBService.Instance.GetAll<Errors>();
			// Comparing e2 to e1 reverses the order, so an error at 10:05 sorts before one at
			// 09:40.
			errors.Sort((e1, e2) => ((Error)e2).DateTime.CompareTo(((Error)e1).DateTime));
			lvItems.BeginUpdate();
			lvItems.Items.Clear();
			foreach (Error error in errors)
				lvItems.Items.Add(new ListViewItem(new[] {error.DateTime.ToString(), error.Message}) {Tag = error});
			lvItems.EndUpdate();
		}
		#endregion

		#region Get info
		private string GetSelectedErrorsAsString()
		{
			var sb = new StringBuilder();
			foreach (ListViewItem lvi in lvItems.SelectedItems)
			{
				AppendError(lvi, sb);
			}
			return sb.ToString();
		}
		#endregion

		#region Get info
		private void AppendError(ListViewItem lvi, StringBuilder sb)
		{
			if (lvi.Tag == null) sb.Append("lvi.Tag == null");
			else sb.Append(lvi.Tag.ToString());
			// The first line break ends the error's text and the second leaves a blank line before
			// the next selected error.
			sb.AppendLine();
			sb.AppendLine();
		}

		/// <summary>
		/// Report text is the configured e-mail, the license holder's name and then the error's own
		/// text.
		/// </summary>
		private string GetAsString(Error item )
		{
			var sb = new StringBuilder();
			var license = new AltavexLicense();
			sb.AppendFormat("Email: {0}",Config.UserEmailAddress);
			sb.AppendLine();
			sb.AppendFormat("Name: {0}", license.Name);
			sb.AppendLine();
			sb.AppendLine(item.ToString() );
			return sb.ToString();
		}
		#endregion

		#region Stop thread
		/// <summary>
		/// The form may always close, whether or not a send round is running.
		/// </summary>
		protected override bool CloseView()
		{
			return true;
		}
		#endregion

		#region Send error to Dradavex
		/// <summary>
		/// Runs after each send: removes the sent row, then sends the next one until the list is
		/// empty or a send fails.
		/// </summary>
		private void SendErrorToDradavexCompletion(int removedIndex)
		{
			// The worker returns 0 once a row is sent, so the first row is the one removed; after a
			// failed send (-1) the rows stay listed and sending stops.
			if (removedIndex >= 0 && removedIndex < lvItems.Items.Count) lvItems.Items.RemoveAt(removedIndex);
			// Sending continues only after a successful round and while rows remain, so one
			// failure stops the chain with the unsent errors still listed.
			if (removedIndex >= 0 && lvItems.Items.Count > 0) SendErrorToDradavex();
		}

		private void SendErrorToDradavex()
		{
			// The first row is the one sent, matching the index 0 the worker returns to the
			// completion handler.
			if (lvItems.Items.Count > 0) _errorToRemove = lvItems.Items[0].Tag as Error;

			if (_errorToRemove != null)
				ActionEngine.Execute<int>(SendErrorToDradavexThreaded, SendErrorToDradavexCompletion);
		}

		private int SendErrorToDradavexThreaded()
		{
            // Returns 0, which the completion handler uses as the row index to remove, or -1 when
            // sending failed.
            if (_errorToRemove == null) return 0;
            try
            {
                string errorString = GetAsString(_errorToRemove);
                // Identical consecutive reports are posted once.
                if (errorString != null && !errorString.Equals(_previousErrorString, StringComparison.OrdinalIgnoreCase))
                {
                    WebHelper.PostToUrl("http://www.errorreports.example/errorreport.aspx", new List<KeyValuePair<string, string>>
                                                                                       {
                                                                                           new KeyValuePair<string, string>("error", errorString)
                                                                                       });
                    _previousErrorString = errorString;
                }

                // The record is deleted whether or not it was posted, so a skipped duplicate is
                // removed as well.
                DBService.Instance.Delete(_errorToRemove);
            }
            catch (Exception e)
            {
                // Any failure while building, posting or deleting is recorded, and the -1 stops
                // further sending.
                ErrorHelper.AddException(e);
                return -1;
            }
		    return 0;
		}
		#endregion
	}
}
