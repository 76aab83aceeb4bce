/*
 * A sorted combo box that never shows its text as highlighted: after each focus, mouse, text or
 * selection event it collapses the text selection, and it marks every key press as handled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
	[DesignerCategory("")]
	public class DropDownEx : ComboBox
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			Size = new Size(118, 21);
			Sorted = true;
			ResumeLayout(false);
		}

		public DropDownEx()
		{
			InitializeComponent();
			KeyDown += (sender, e) => e.Handled = true;
			Enter += (sender, e) => DeselectText();
			SelectedValueChanged += (sender, e) => DeselectText();
			TextChanged += (sender, e) => DeselectText();
			GotFocus += (sender, e) => DeselectText();
			SelectedIndexChanged += (sender, e) => DeselectText();
			MouseDown += (sender, e) => DeselectText();
			Leave += (sender, e) => DeselectText();
		}

		private void DeselectText()
		{
			// A zero-length selection at position 0 leaves the caret at the start with nothing
			// highlighted.
			SelectionStart = 0;
			SelectionLength = 0;
		}
	}
}
