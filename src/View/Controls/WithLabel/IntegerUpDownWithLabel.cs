/*
 * Integer up-down with a label. It stores values in the inner NumericUpDown's decimal Value and
 * converts them to and from int.
 */
using System.Windows.Forms;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
	public class IntegerUpDownWithLabel : WithLabelBase<NumericUpDown, int>
	{
		protected override int GetValue()
		{
			// The cast truncates any fraction toward zero, e.g. 3.7 becomes 3.
			return (int) InnerControl.Value;
		}

		protected override void SetValue(int value)
		{
			// Values outside Minimum..Maximum are clamped to the nearer bound instead of letting
			// NumericUpDown throw.
			if (value < InnerControl.Minimum)
			{
				InnerControl.Value = InnerControl.Minimum;
			}
			else if (value > InnerControl.Maximum)
			{
				InnerControl.Value = InnerControl.Maximum;
			}
			else 
			{
				InnerControl.Value = value;
			}
		}

		/// <summary>
		/// The int bounds widen implicitly to decimal when set, and truncate when read back.
		/// </summary>
		public int MinimumValue
		{
			get { return (int) InnerControl.Minimum; }
			set { InnerControl.Minimum = value; }
		}

		public int MaximumValue
		{
			get { return (int) InnerControl.Maximum; }
			set { InnerControl.Maximum = value; }
		}

		protected override void RegisterValueChangedEvent(System.EventHandler handler)
		{
			InnerControl.ValueChanged += handler;
		}
	}
}
