/*
 * Edits a nullable decimal field as an amount in a labeled numeric spinner with two decimals,
 * thousands separators and a range from 0 to int.MaxValue. CreateView builds the spinner, which is
 * read-only when the handler is. RefreshView copies the field in, or blanks the shown text when it
 * is null. OnSaveView writes the spinner's Value back.
 */
using System.Windows.Forms;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Handlers.ViewHandlers
{
    public class CurrencyViewHandler : ViewHandler
    {
        private NumericUpDown View
        {
            get { return ((WithLabelBase<NumericUpDown, decimal>)_view).InnerControl; }
        }

        public CurrencyViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute)
            : base(fieldInfo, @readonly, typeAttribute)
        {
        }

        protected override bool HasValue
        {
            // Always true: the spinner holds a number even after ClearView blanks its text.
            get { return true; }
        }

        protected override void CreateView()
        {
            _view = new WithLabelBase<NumericUpDown, decimal>(_fieldInfo.Info);
            View.ReadOnly = _isReadonly;
            View.Minimum = 0;
            View.Maximum = int.MaxValue;
            View.DecimalPlaces = 2;
            View.ThousandsSeparator = true;
        }

        public override bool RefreshView(BaseObject baseObject)
        {
            var currencyValue = _fieldInfo.Info.GetValue<decimal?>(baseObject);
            if (currencyValue != null)
            {
                View.Value = 0;
                // The stored amount must lie within 0..int.MaxValue. NumericUpDown throws
                // ArgumentOutOfRangeException for anything else, for example -5.
                View.Value = (decimal)currencyValue;
            }
            else
                ClearView();
            return true;
        }

        protected override bool OnSaveView(BaseObject baseObject)
        {
            // Writes the spinner's Value whatever text is shown, so a null field is never stored
            // from here.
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
