using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
    /// <summary>
    /// Field whose value is the object chosen in the select-object control; null means nothing
    /// chosen.
    /// </summary>
    public class DropDownSelectObjectWithLabel : WithLabelBase<DropDownSelectObjectControl, BaseObject>
    {
        public bool HasValue
        {
            get { return Value != null; }
        }

        protected override BaseObject GetValue()
        {
            return InnerControl.SelectedItem;
        }

        protected override void SetValue(BaseObject value)
        {
            InnerControl.RefreshView(value);
        }

        protected override void RegisterValueChangedEvent(System.EventHandler handler)
        {
            // A pick in the list; the inner control's own handler has already taken it as its selection.
            InnerControl.Control.SelectedIndexChanged += handler;
        }
    }
}
