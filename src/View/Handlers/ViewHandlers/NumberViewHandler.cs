/*
 * Edits an int field through a NumericUpDown inside a labelled wrapper. CreateView takes the
 * bounds from the field's NumberTypeAttribute. RefreshView loads the stored number, or clears the
 * control when the field is null. OnSaveView writes the control's value back as an int. HasValue
 * is always true because the control always holds a number.
 */
using System.Windows.Forms;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.WithLabel;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Handlers.ViewHandlers
{
    public class NumberViewHandler : ViewHandler
    {
        private NumericUpDown View
        {
            // The cast holds only for the wrapper built in CreateView.
            get { return ((WithLabelBase<NumericUpDown, int>)_view).InnerControl; }
        }

        public NumberViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute) : base(fieldInfo, @readonly, typeAttribute)
        {
        }

        protected override bool HasValue
        {
            get { return true; }
        }

        protected override void CreateView()
        {
            _view = new WithLabelBase<NumericUpDown, int>(_fieldInfo.Info);
            // Hooks the shared select/deselect-on-enter behaviour onto the spinner.
            ViewHelper.HookEventToSelectDeselectOnEnter(View);

            View.ReadOnly = _isReadonly;

            // The type attribute must be a NumberTypeAttribute, or this cast throws.
            var numberTypeAttribute = (NumberTypeAttribute)_typeAttribute;
            View.Maximum = numberTypeAttribute.MaxValue;
            View.Minimum = numberTypeAttribute.MinValue;

        }

        public override bool RefreshView(BaseObject baseObject)
        {
            int? val = _fieldInfo.Info.GetValue<int?>(baseObject);

            if (val != null)
            {
                // The stored number must lie within the attribute's bounds; NumericUpDown rejects
                // values outside Minimum and Maximum.
                View.Value = val.Value;
            }
            else
            {
                ClearView();
            }

            return true;
        }

        protected override bool OnSaveView(BaseObject baseObject)
        {
            // The decimal is cast to int, so any fractional part is dropped.
            _fieldInfo.Info.SetValue<int>(baseObject, (int)View.Value);
            return true;
        }

        public override bool ClearView()
        {
            // Clears the shown text rather than setting a number.
            View.ResetText();
            return true;
        }
    }
}
