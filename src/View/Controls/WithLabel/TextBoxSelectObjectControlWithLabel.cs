/*
 * Labelled wrapper around a TextBoxSelectObjectControl whose value is the selected BaseObject.
 * Reads take the inner control's SelectedItem, and writes redraw the inner control for the given
 * object. AfterShowItem is relayed from the inner control only when the FieldInfo constructor is
 * used.
 */
using Dradavex.Model;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
	public class TextBoxSelectObjectControlWithLabel : WithLabelBase<TextBoxSelectObjectControl, BaseObject>
	{
		public event EmptyEventHandler AfterShowItem;

		private void OnAfterShowItem()
		{
			var handler = AfterShowItem;
			if (handler != null) handler();
		}
		
		public TextBoxSelectObjectControlWithLabel(FieldInfo fieldInfo) : base(fieldInfo)
		{
			InnerControl.AfterShowItem += OnAfterShowItem;
		}

		/// <summary>
		/// Does not subscribe to the inner AfterShowItem, so the relayed event never fires for
		/// instances built this way.
		/// </summary>
		public TextBoxSelectObjectControlWithLabel()
		{
		}

		protected override BaseObject GetValue()
		{
			return InnerControl.SelectedItem;
		}

		protected override void SetValue(BaseObject value)
		{
			InnerControl.RefreshView(value);
		}

		public bool HasValue
		{
			// Tests the base Value property for null.
			get { return Value != null; }
		}
	}
}
