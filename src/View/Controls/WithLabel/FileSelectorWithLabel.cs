/*
 * Binds the labelled wrapper to a FileSelector: the value is SelectedFile, and changes are
 * reported through the selector's TextChanged event.
 */
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
    public class FileSelectorWithLabel : WithLabelBase<FileSelector, string>
    {
        protected override string GetValue()
        {
            return InnerControl.SelectedFile;
        }

        protected override void SetValue(string value)
        {
            InnerControl.SelectedFile = value;
        }

        protected override void RegisterValueChangedEvent(System.EventHandler handler)
        {
            // TextChanged is used as the value-change signal for the file.
            InnerControl.TextChanged += handler;
        }
    }
}
