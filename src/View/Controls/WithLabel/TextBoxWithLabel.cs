/*
 * Labelled TextBox whose value is a string, with empty text read back as null.
 */
using System.Windows.Forms;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
	public class TextBoxWithLabel : WithLabelBase<TextBox, string>
	{
		protected override string GetValue()
		{
			// Whitespace-only text is not treated as empty and is returned unchanged.
			return InnerControl.Text == string.Empty ? null : InnerControl.Text;
		}

		protected override void SetValue(string value)
		{
			InnerControl.Text = value;
		}
	}
}
