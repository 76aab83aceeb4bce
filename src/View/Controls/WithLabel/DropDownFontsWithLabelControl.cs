/*
 * A labeled combo box that lists the installed font families offering a regular style, and whose
 * value is the selected family name. With nothing selected the value is null and HasValue is
 * false, and changes are reported through SelectedIndexChanged.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
	public class DropDownFontsWithLabelControl : WithLabelBase<ComboBox, string>
	{
		public bool HasValue { get { return (Value != null); } }

		public DropDownFontsWithLabelControl()
		{
			foreach (var ff in new InstalledFontCollection().Families)
			{
				if (ff.IsStyleAvailable(FontStyle.Regular))
					InnerControl.Items.Add(ff.Name);
			}
		}

		protected override string GetValue()
		{
			return InnerControl.SelectedItem as string;
		}

		protected override void SetValue(string value)
		{
			InnerControl.SelectedItem = value;
		}

		protected override void RegisterValueChangedEvent(System.EventHandler handler)
		{
			InnerControl.SelectedIndexChanged += handler;
		}
	}
}
