/*
 * Bridges a ColorPicker, whose selection is a nullable Color, to the labelled-control base, which
 * works on plain Color values. It converts in both directions and forwards the picker's change
 * event as the value-changed event.
 */
using System.Drawing;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
    /// <summary>
    /// Labelled colour picker; no colour chosen reads as Color.Empty.
    /// </summary>
    public class ColorPickerWithLabelControl : WithLabelBase<ColorPicker, Color>
    {
        protected override Color GetValue()
        {
            return InnerControl.SelectedColor ?? Color.Empty;
        }

        protected override void SetValue(Color value)
        {
            // Color.Empty clears the selection instead of being stored, so a get after setting
            // Empty returns Empty again.
            InnerControl.SelectedColor = value.IsEmpty ? (Color?)null : value;
        }

        protected override void RegisterValueChangedEvent(System.EventHandler handler)
        {
            InnerControl.SelectedColorChanged += handler;
        }
    }
}
