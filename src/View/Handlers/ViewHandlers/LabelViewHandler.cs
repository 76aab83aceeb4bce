/*
 * Shows a field's value as text in a labeled grey label, left-aligned and vertically centered.
 * RefreshView writes the value's ToString, or blanks the label when the value is null. OnSaveView
 * writes nothing back, so this handler never changes the field.
 */
using System.Windows.Forms;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Handlers.ViewHandlers
{
    public class LabelViewHandler : ViewHandler
    {
        private Label View
        {
            get { return ((WithLabelBase<Label, string>)_view).InnerControl; }
        }

        public LabelViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute)
            : base(fieldInfo, @readonly, typeAttribute)
        {
        }

        protected override bool HasValue
        {
            // Checks the Text of the labeled wrapper in _view, not the inner label that
            // RefreshView fills.
            get { return _view.Text.Length > 0; }
        }

        protected override void CreateView()
        {
            _view = new WithLabelBase<Label, string>(_fieldInfo.Info);
            View.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            View.BackColor = System.Drawing.Color.Gainsboro;
        }

        public override bool RefreshView(BaseObject baseObject)
        {
            var value = _fieldInfo.Info.GetValue<object>(baseObject);
            if (value != null)
                View.Text = value.ToString();
            else
                ClearView();
            return true;
        }

        protected override bool OnSaveView(BaseObject baseObject)
        {
            // Reports success without touching the object.
            return true;
        }

        public override bool ClearView()
        {
            View.Text = "";
            return true;
        }
    }
}
