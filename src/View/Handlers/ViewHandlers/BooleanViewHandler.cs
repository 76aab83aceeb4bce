/*
 * Binds a boolean field to a labeled checkbox. Refresh reads the field as a nullable bool and
 * shows null as unchecked, and save writes the Checked state back.
 */
using System.Windows.Forms;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.WithLabel;

namespace Dradavex.View.Handlers.ViewHandlers
{
	public class BooleanViewHandler : ViewHandler
	{
		public BooleanViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute)
			: base(fieldInfo, @readonly, typeAttribute)
		{ }

		private CheckBox View { get { return ((Controls.WithLabel.Base.WithLabelBase<CheckBox, bool>)_view).InnerControl; } }

		/// <summary>
		/// A checkbox is always either checked or not, so this handler always reports a value, even
		/// after a null was shown as unchecked.
		/// </summary>
		protected override bool HasValue { get { return true; } }

		protected override void CreateView()
		{
			_view = new Controls.WithLabel.Base.WithLabelBase<CheckBox, bool>(_fieldInfo.Info);
		}

		public override bool RefreshView(BaseObject baseObject)
		{
			var value = _fieldInfo.Info.GetValue<bool?>(baseObject);
			if (value.HasValue)
				View.Checked = value.Value;
			else
				ClearView();
			return true;
		}

		protected override bool OnSaveView(BaseObject baseObject)
		{
			_fieldInfo.Info.SetValue(baseObject, View.Checked);
			return true;
		}

		public override bool ClearView()
		{
			View.Checked = false;
			return true;
		}
	}
}
