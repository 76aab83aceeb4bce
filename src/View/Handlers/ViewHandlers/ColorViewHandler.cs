/*
 * Binds a Color field to a labeled color picker. Refresh shows the stored color, and save writes
 * the picker's SelectedColor back to the field.
 */
using System.Drawing;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.WithLabel;

namespace Dradavex.View.Handlers.ViewHandlers
{
	public class ColorViewHandler : ViewHandler
	{
		public ColorViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute)
			: base(fieldInfo, @readonly, typeAttribute)
		{ }

		private ColorPicker View { get { return ((Controls.WithLabel.Base.WithLabelBase<ColorPicker, Color>)_view).InnerControl; } }

		protected override bool HasValue { get { return (_view.Text.Length > 0); } }

		protected override void CreateView()
		{
			_view = new Controls.WithLabel.Base.WithLabelBase<ColorPicker, Color>(_fieldInfo.Info);
		}

		public override bool RefreshView(BaseObject baseObject)
		{
			var value = _fieldInfo.Info.GetValue<Color>(baseObject);
			// Only the default Color, which equals Color.Empty, clears the picker. A stored
			// Color.Black does not equal the default, so it is shown as black.
			if (value != default(Color))
				View.SelectedColor = value;
			else
				ClearView();
			return true;
		}

		protected override bool OnSaveView(BaseObject baseObject)
		{
			_fieldInfo.Info.SetValue(baseObject, View.SelectedColor);
			return true;
		}

		public override bool ClearView()
		{
			View.SelectedColor = null;
			return true;
		}
	}
}
