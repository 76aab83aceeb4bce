/*
 * Binds the labelled wrapper to a DirectorySelector: the value is SelectedPath, and changes are
 * reported through the selector's TextChanged event.
 */
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
    public class DirectorySelectorWithLabel : WithLabelBase<DirectorySelector, string>
    {
        protected override string GetValue()
        {
            return InnerControl.SelectedPath;
        }
        
        protected override void SetValue(string value)
        {
            InnerControl.SelectedPath = value;
        }
        
        protected override void RegisterValueChangedEvent(System.EventHandler handler)
        {
            // TextChanged is used as the value-change signal for the path.
            InnerControl.TextChanged += handler;
        }
    }
}
