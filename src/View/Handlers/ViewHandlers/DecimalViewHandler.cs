/*
 * Binds a nullable decimal field to a labeled numeric spinner that is read-only when the handler
 * is. CreateView builds it and hooks select-on-enter handling to the inner spinner. RefreshView
 * loads the field, or resets only the shown text when the field is null. OnSaveView stores the
 * spinner's Value. HasValue is always true because the spinner always holds a number.
 */
using System.Windows.Forms;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Handlers.ViewHandlers
{
    /// <summary>
    /// Edits a decimal with two places, from int.MinValue up to int.MaxValue.
    /// </summary>
    public class DecimalViewHandler : ViewHandler
    {
        private NumericUpDown View
        {
            get { return ((WithLabelBase<NumericUpDown, decimal>)_view).InnerControl; }
        }

        public DecimalViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute)
            : base(fieldInfo, @readonly, typeAttribute)
        {
        }

        protected override bool HasValue
        {
            get { return true; }
        }

        protected override void CreateView()
        {
            _view = new WithLabelBase<NumericUpDown, decimal>(_fieldInfo.Info);
            // The helper is given the inner spinner, not the labeled wrapper held in _view.
            ViewHelper.HookEventToSelectDeselectOnEnter(View);
            View.ReadOnly = _isReadonly;
            View.Minimum = int.MinValue;
            View.Maximum = int.MaxValue;
            View.DecimalPlaces = 2;
        }

        public override bool RefreshView(BaseObject baseObject)
        {
            var decimalValue = _fieldInfo.Info.GetValue<decimal?>(baseObject);
            if (decimalValue != null)
            {
                View.Value = 0;
                // The value must stay within the bounds set in CreateView. NumericUpDown throws
                // ArgumentOutOfRangeException for a value beyond int.MaxValue, such as 3000000000.
                View.Value = (decimal)decimalValue;
            }
            else
                ClearView();
            return true;
        }

        protected override bool OnSaveView(BaseObject baseObject)
        {
            // Saves Value, not the text, so a field shown blank by ClearView is stored as the
            // spinner's last number rather than null.
            _fieldInfo.Info.SetValue(baseObject, View.Value);
            return true;
        }

        public override bool ClearView()
        {
            View.ResetText();
            return true;
        }
    }
}
