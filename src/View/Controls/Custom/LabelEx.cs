/*
 * A label that can draw a red asterisk for required fields and a question-mark icon that opens
 * help text. OnPaint reserves room at the right for the icon, draws the asterisk just left of that
 * room and stores the icon rectangle. Mouse move uses that rectangle to switch to a hand cursor,
 * and a click opens an HTML window with MoreInfoText only while the hand cursor is showing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Dradavex.View.Icons;
using Dradavex.View.WinForms;

namespace Dradavex.View.Controls.Custom
{
	public class LabelEx : Label
	{
		private Rectangle _questionBounds = Rectangle.Empty;
		private bool _mouseInsideBounds;

		public bool IsRequired { get; set; }
		public string MoreInfoText { get; set; }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			var width = Width;
			var showMoreInfoIcon = ShowMoreInfoIcon();
			if (showMoreInfoIcon)
				width -= (int)(PngVault.QuestionGrey_16x16.Width*1.25);
			if (IsRequired)
			{
				var stringFormat = StringFormat.GenericDefault;
				stringFormat.LineAlignment = StringAlignment.Center;

				var font = new Font(Font.FontFamily, Font.Size*2);
				var measuredString = TextRenderer.MeasureText(e.Graphics, "*", font);
				var layout = new RectangleF(width - (float)measuredString.Width, 0, measuredString.Width, Height);
				e.Graphics.DrawString("*", font, Brushes.Red, layout, stringFormat);
				font.Dispose();
			}

			if (showMoreInfoIcon)
			{
				var y = (Height - PngVault.Question_16x16.Height)/2 - 2;
				_questionBounds = new Rectangle(new Point(width, y), PngVault.Question_16x16.Size);

				// The flag is set when the mouse enters any part of the label, not just the icon,
				// so hovering anywhere on the label shows the coloured icon.
				if (_mouseInsideBounds)
					e.Graphics.DrawImageUnscaled(PngVault.Question_16x16, _questionBounds);
				else
					e.Graphics.DrawImageUnscaled(PngVault.QuestionGrey_16x16, _questionBounds);
			}
		}

		private bool ShowMoreInfoIcon()
		{
			return (string.IsNullOrEmpty(MoreInfoText) == false) && Config.ShowMoreInformationQuestionMarks;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_questionBounds.Contains(e.Location))
				Cursor = Cursors.Hand;
			else
				Cursor = Cursors.Default;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			_mouseInsideBounds = true;
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_mouseInsideBounds = false;
			Invalidate();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (Cursor == Cursors.Hand)
			{
				var htmlForm = new HtmlForm(MoreInfoText);
				htmlForm.Show(this);
			}
		}
	}
}
