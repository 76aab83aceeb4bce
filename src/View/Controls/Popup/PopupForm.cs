/*
 * A borderless, taskbar-less form hosts a T created in the constructor and places it just below an
 * anchor control, with its right edge aligned to the anchor's right edge. ShowPopup sizes the form
 * to the inner control, then computes a screen position from the anchor's parent chain plus the
 * owning form's title bar. The popup hides when it loses activation, or when the inner control
 * raises ValueSelected. Only the ValueSelected path raises PopupHidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model;
using Dradavex.View.Controls.Popup.Controls.Interfaces;

namespace Dradavex.View.Controls.Popup
{
	public class PopupForm<T> : Form where T : Control, IPopup, new() 
	{
		public event EmptyEventHandler PopupHidden;

		protected void OnPopupHidden()
		{
			var handler = PopupHidden;
			if (handler != null) handler();
		}

		private readonly Control _parentControl;
		private readonly Control _innerControl;
		private readonly Form _parentForm;

		public T InnerControl
		{
			get { return (T)_innerControl; }
		}

		public PopupForm(Control parentControl)
		{
			StartPosition = FormStartPosition.Manual;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;

			_innerControl = new T();
			Controls.Add(_innerControl);

			_parentControl = parentControl;
			// FindForm runs once here, so the anchor must already sit on a form. Otherwise
			// ShowPopup's title-bar math has no form to measure.
			_parentForm = _parentControl.FindForm();

			Deactivate += (sender, e) => Hide();
			((IPopup)_innerControl).ValueSelected += () =>
			                               	{
			                               		OnPopupHidden();
			                               		Hide();
			                               	};
		}

		/// <summary>
		/// Adds each Location up the parent chain, including the top-level form's screen Location.
		/// The result is measured from the form's outer corner and does not include the title bar.
		/// It also writes a trace line to the console.
		/// </summary>
		public Point GetLocation(Control c)
		{
			Console.WriteLine(c.GetType().Name + ", location: " + c.Location);

			if (c.Parent != null)
			{
				var parentLocation = GetLocation(c.Parent);
				var childLocation = c.Location;
				return new Point(childLocation.X + parentLocation.X, c.Location.Y + parentLocation.Y);
			}

			return c.Location;
		}

		public void ShowPopup()
		{
			Size = _innerControl.Size;
			var location = GetLocation(_parentControl);

			// Example: anchor at form offset (10,20), form at (100,200), title bar 30, anchor
			// 80x20, inner width 150 gives X = 110+80-150+2 = 42 and Y = 220+30+20+3 = 273.
			location.Y += GetFormTitlebarHeight();
			location.Y += _parentControl.Height;
			location.X += _parentControl.Width - _innerControl.Width + 2;
			location.Y += 3;

			Location = location;

			Show();
		}

		private int GetFormTitlebarHeight()
		{
			int borderWidth = GetFormBorderWidth();
			// Assumes the bottom border is as thick as each side border, so the remaining vertical
			// difference is the title bar.
			return _parentForm.Height - _parentForm.ClientSize.Height - 2 * borderWidth;
		}

		private int GetFormBorderWidth()
		{
			return (_parentForm.Width - _parentForm.ClientSize.Width) / 2;
		}
	}
}
