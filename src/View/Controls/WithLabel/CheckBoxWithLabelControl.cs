/*
 * Binds the labelled wrapper to a CheckBox: the value is its Checked state, and changes are
 * reported through CheckedChanged.
 */
using System.Windows.Forms;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
    public class CheckBoxWithLabelControl : WithLabelBase<CheckBox, bool>
    {
        protected override bool GetValue()
        {
            return InnerControl.Checked;
        }

        protected override void SetValue(bool value)
        {
            InnerControl.Checked = value;
        }

        /// <summary>
        /// Subscribes the handler directly to CheckedChanged.
        /// </summary>
        protected override void RegisterValueChangedEvent(System.EventHandler handler)
        {
            InnerControl.CheckedChanged += handler;
        }
    }
}
