/*
 * Wraps a DateTimePickerEx in the labelled-control base, so that the labelled value is the
 * picker's nullable date.
 */
using System;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
    public class DateTimePickerWithLabel : WithLabelBase<DateTimePickerEx, DateTime?>
    {
        protected override DateTime? GetValue()
        {
            return InnerControl.Value;
        }

        protected override void SetValue(DateTime? value)
        {
            InnerControl.Value = value;
        }

        /// <summary>
        /// Base hooks this to learn when the date changes.
        /// </summary>
        protected override void RegisterValueChangedEvent(EventHandler handler)
        {
            InnerControl.ValueChanged += handler;
        }
    }
}
