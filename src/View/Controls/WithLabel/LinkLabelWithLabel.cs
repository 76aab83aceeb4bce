/*
 * Shows a string as a labeled link, where empty link text reads back as null, and runs a
 * parameterless callback when the link is clicked.
 */
using System.Windows.Forms;
using Dradavex.Model;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
    public class LinkLabelWithLabel : WithLabelBase<LinkLabel, string>
    {
        protected override string GetValue()
        {
            return InnerControl.Text == string.Empty ? null : InnerControl.Text;
        }

        protected override void SetValue(string value)
        {
            InnerControl.Text = value;
        }

        public void SetClickAction(EmptyEventHandler clickAction)
        {
            // Each call adds another handler; actions set by earlier calls keep running on every
            // click.
            InnerControl.Click += (sender, e) => clickAction();
        }
    }
}
