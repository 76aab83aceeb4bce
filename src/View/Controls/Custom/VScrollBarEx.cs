/*
 * Vertical scroll bar whose Maximum and Value hide the base properties, so callers work with the
 * highest value that scrolling can actually reach, and out-of-range values are clamped.
 */
using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
	public class VScrollBarEx : VScrollBar
	{
		/// <summary>
		/// With LargeChange 5, scrolling stops at base.Maximum - 4. Setting Maximum to 100 stores
		/// 104, so a user can still reach 100.
		/// </summary>
		public new int Maximum
		{
			get { return base.Maximum - 4; }
			set { base.Maximum = value + 4; }
		}

		public new int Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				// Compares against the hidden Maximum, so 120 becomes 100 in the example above.
				if (value > Maximum)
				{
					base.Value = Maximum;
				}
				else if (value < Minimum)
				{
					base.Value = Minimum;
				}
				else
				{
					base.Value = value;	
				}
			}
		}

		public VScrollBarEx()
		{
			SmallChange = 1;
			LargeChange = 5;

			Minimum = 0;
		}
	}
}
