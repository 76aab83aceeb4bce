/*
 * Binds a labeled combo box to any object. The value read is the selected item, HasValue is true
 * while an item is selected, and setting a value selects that item.
 */
using System.Windows.Forms;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
    public class DropDownWithLabelControl : WithLabelBase<ComboBox, object>
    {
        public bool HasValue
        {
            get { return Value != null; }
        }

        protected override object GetValue()
        {
            return InnerControl.SelectedItem;
        }

        protected override void SetValue(object value)
        {
            InnerControl.SelectedItem = value;
        }
    }
}
