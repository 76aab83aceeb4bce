using System.Windows.Forms;
using Dradavex.Internationalization;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Forms.Generic
{
	/// <summary>
	/// Shows an object read-only: the generic edit form with its fields disabled and only a close
	/// button. Nothing can change, so nothing is saved.
	/// </summary>
	public class GenericViewForm : Dradavex.View.WinForms.Generic.EditForm
	{
		public GenericViewForm(BaseObject item)
			: base(item, false)
		{
		}

		protected override void InitializeForm()
		{
			base.InitializeForm();
			btnSave.Visible = false;
			foreach (Control control in Controls)
			{
				if (control != btnCancel && control != btnSave && control != lblLine)
					control.Enabled = false;
			}
		}

		protected override void InitializeTexts()
		{
			base.InitializeTexts();
			btnCancel.Text = Translator.Get(ButtonText.Close);
			Text = Translator.Get(GenericFormText.View, _type, CountType.Singular);
		}
	}
}
