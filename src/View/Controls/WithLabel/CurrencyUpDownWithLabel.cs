/*
 * Decimal up-down with a label, set up for money values. Initialize allows 0 to int.MaxValue with
 * two decimal places and thousands separators, and selects the text on focus. Min/Max properties
 * and change notification pass straight through to the inner NumericUpDown.
 */
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
	public class CurrencyUpDownWithLabel : WithLabelBase<NumericUpDownEx, decimal>
	{
		protected override decimal GetValue()
		{
			return InnerControl.Value;
		}

		/// <summary>
		/// No clamping here: NumericUpDown throws ArgumentOutOfRangeException for a value outside
		/// Minimum..Maximum.
		/// </summary>
		protected override void SetValue(decimal value)
		{
			InnerControl.Value = value;
		}

		public decimal MinimumValue
		{
			get { return InnerControl.Minimum; }
			set { InnerControl.Minimum = value; }
		}

		public decimal MaximumValue
		{
			get { return InnerControl.Maximum; }
			set { InnerControl.Maximum = value; }
		}

		protected override void Initialize()
		{
			ViewHelper.HookEventToSelectDeselectOnEnter(InnerControl);

			InnerControl.Minimum = 0;
			InnerControl.Maximum = int.MaxValue;
			InnerControl.DecimalPlaces = 2;
			InnerControl.ThousandsSeparator = true;
		}

		protected override void RegisterValueChangedEvent(System.EventHandler handler)
		{
			InnerControl.ValueChanged += handler;
		}
	}
}
