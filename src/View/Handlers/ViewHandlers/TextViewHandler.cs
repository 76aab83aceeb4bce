/*
 * Binds a string field of a BaseObject to a labelled TextBox. CreateView must run first, because
 * the View property casts the _view it assigns. RefreshView copies the field's converted string
 * into the box, or clears the box when that string is empty. OnSaveView writes the trimmed text
 * back, storing null for blank text.
 */
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Handlers.ViewHandlers
{
	public class TextViewHandler : ViewHandler
	{
		private TextBox View
		{
			// Casts _view to the wrapper created in CreateView and returns its inner TextBox.
			get { return ((WithLabelBase<TextBox, string>) _view).InnerControl; }
		}

		public TextViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute) : base(fieldInfo, @readonly, typeAttribute)
		{
		}

		protected override bool HasValue
		{
			get { return _view.Text.Length > 0; }
		}

		protected override void CreateView()
		{
			var withLabel = new WithLabelBase<TextBox, string>(_fieldInfo.Info);

			// A read-only field cannot be filled in by the user, so it is never shown as required.
			if (_isReadonly && withLabel.IsRequired)
			{
				withLabel.IsRequired = false;
			}

			_view = withLabel;

			ViewHelper.HookEventToSelectDeselectOnEnter(View);

			View.ReadOnly = _isReadonly;
			// Input is limited to 255 characters.
			View.MaxLength = 255;
		}

		public override bool RefreshView(BaseObject baseObject)
		{
			// The field value is converted with its own FieldInfo, so type-specific formatting
			// applies before display.
			string text = _fieldInfo.Info.GetValue(baseObject).ConvertToString(_fieldInfo.Info);

			if (!string.IsNullOrEmpty(text))
			{
				View.Text = text;
			}
			else
			{
				ClearView();
			}

			// Reports success for every object, including ones with an empty value.
			return true;
		}

		protected override bool OnSaveView(BaseObject baseObject)
		{
			string value = null;

			// Example: "  abc " saves "abc", while "   " saves null rather than an empty string.
			if (View.Text.Trim().Length > 0)
			{
				value = View.Text.Trim();
			}

			_fieldInfo.Info.SetValue(baseObject, value);

			return true;
		}

		public override bool ClearView()
		{
			View.Clear();
			return true;
		}
	}
}
