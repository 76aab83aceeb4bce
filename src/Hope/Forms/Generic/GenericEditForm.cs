/*
 * Sets up the shared edit form to use the application's DBService singleton. Reservations get a
 * red background when the form loads. PersistObject saves the item only when the form was built to
 * persist to the database, and otherwise just validates it. ValidateObject always validates.
 */
using System;
using System.Drawing;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.Hope.Objects;
using Database = Dradavex.Hope.Database;

namespace Dradavex.Hope.Forms.Generic
{
	public class GenericEditForm : Dradavex.View.WinForms.Generic.EditForm
	{
		#region Constructors
		public GenericEditForm()
			:base()
		{}
		public GenericEditForm(BaseObject item, bool persistToDatabase)
			:base(item, persistToDatabase)
		{}
		#endregion

		#region Load
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (_type == typeof(Reservation))
				BackColor = Color.Red;
		}
		#endregion

		#region Save and Delete Database & Validation
		/// <summary>
		/// When persistence is off, nothing is written, and the validation result is returned as if
		/// it were the save result.
		/// </summary>
		protected override ResultStatus PersistObject()
		{
			if (_persistToDatabase)
				return Database.DBService.Instance.Save(_item);
			return Database.DBService.Instance.ValidateItem(_item);
		}
		protected override ResultStatus ValidateObject()
		{
			return Database.DBService.Instance.ValidateItem(_item);
		}
		#endregion
	}
}
