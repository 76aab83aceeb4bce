/*
 * Draws a bold section title with a line under it, followed by a question-mark icon when
 * MoreInfoText is set and the config allows it. Painting measures the text, sets the control's
 * Height from it and records the title and icon rectangles that the mouse handlers test. Clicking
 * the title raises TextClicked when clickable, clicking the icon opens MoreInfoText in an
 * HtmlForm, and hovering either shows a hand cursor. The rectangles come from the last paint, so
 * they stay empty until the control has been painted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Dradavex.View.Icons;
using Dradavex.View.WinForms;
using Dradavex.Model;

namespace Dradavex.View.Controls.Custom
{
    public class SectionHeaderControl : Control
    {
        Rectangle _questionBounds = Rectangle.Empty;
        /// <summary>
        /// True while the pointer is over the control; the icon is drawn in colour then and in grey
        /// otherwise.
        /// </summary>
        bool _mouseInsideBounds;
        int _paddingBottom = 10;
        int _paddingTop = 5;
        Color _color = SystemColors.ActiveCaption;
        bool _isClickable = false;

        public EmptyEventHandler TextClicked;

        protected void OnTextClicked()
        {
            if (TextClicked != null)
            {
                TextClicked();
            }
        }
        
        public bool IsClickable { get { return _isClickable; } set { _isClickable = value; } }

        public string MoreInfoText { get; set; }

        public int ColumnSpan { get { return 2; } }

        public int PaddingBottom { get { return _paddingBottom; } set { _paddingBottom = value; } }

        public int PaddingTop { get { return _paddingTop; } set { _paddingTop = value; } }

        public Color Color { get { return _color; } set { _color = value; Invalidate(); } }

        Rectangle _rText = Rectangle.Empty;

        public SectionHeaderControl()
        {
            // UserPaint together with the empty OnPaintBackground means OnPaint draws everything,
            // starting by clearing to BackColor.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.ForeColor = SystemColors.ActiveCaption;
            this.BackColor = Color.White;
            Height = 44;
            Font = new Font("Georgia", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            TabStop = false;
            Text = "Test header";

            this.MouseMove += delegate(object sender, MouseEventArgs e) { SetMouseCursor(e.Location); };
            this.MouseLeave += delegate(object sender, EventArgs e)
            {
                SetMouseCursor(Point.Empty);
            };

            this.MouseDown += delegate(object sender, MouseEventArgs e)
            {
                if (_rText.Contains(e.Location))
                {
                    this.OnTextClicked();
                }
            };
        }

        private void SetMouseCursor(Point p)
        {
            Cursor cursor = Cursors.Default;
            // Point.Empty, passed from MouseLeave, always gives the default cursor. Invalidate
            // runs only when the cursor really changes, which avoids a repaint on every move.
            if (p != Point.Empty && (_isClickable && _rText.Contains(p) || _questionBounds.Contains(p)))
            {
               cursor = Cursors.Hand;
            }

            if (cursor != this.Cursor)
            {
                this.Cursor = cursor;
                Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            //nothing
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);

            Font fontBold = new Font(Font, FontStyle.Bold);
            Point textPoint = new Point(0, _paddingTop);

            if (_isClickable)
            {
               // Only a clickable header records the title bounds, so TextClicked cannot fire
               // before a paint with IsClickable set.
               _rText = new Rectangle(textPoint, TextRenderer.MeasureText(e.Graphics, Text, fontBold));                
            }
           
            TextRenderer.DrawText(e.Graphics, base.Text, fontBold, textPoint, this.ForeColor);

            Size size = TextRenderer.MeasureText(base.Text, fontBold);

            // The line sits 3 pixels below the text. For example, with PaddingTop 5 and text 20
            // high it lies at y 28, and Height becomes 28 + 10 = 38.
            textPoint.Y += size.Height;

            textPoint.Y += 3;

            e.Graphics.DrawLine(new Pen(_color, 1), 2, textPoint.Y, Width - 6 , textPoint.Y);

            // Setting Height while painting resizes the control to fit the text; with
            // ResizeRedraw, a change causes another paint.
            Height = textPoint.Y + _paddingBottom;
            if (!String.IsNullOrEmpty(MoreInfoText) && Config.ShowMoreInformationQuestionMarks)
            {
                // The icon starts just after the measured title width and is level with the top of
                // the text.
                _questionBounds = new Rectangle(new Point(textPoint.X + size.Width, _paddingTop), PngVault.Question_16x16.Size);
                if (_mouseInsideBounds)
                {
                    e.Graphics.DrawImageUnscaled(PngVault.Question_16x16, _questionBounds);
                }
                else
                {
                    e.Graphics.DrawImageUnscaled(PngVault.QuestionGrey_16x16, _questionBounds);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The base call raises the MouseMove handler added in the constructor first, and after
            // it the hand cursor is forced over the icon.
            base.OnMouseMove(e);
            if (_questionBounds.Contains(e.Location))
            {
                Cursor = Cursors.Hand;
            }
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
            if (_questionBounds.Contains(e.Location))
            {
                HtmlForm form = new HtmlForm(MoreInfoText);
                form.Show(this);
            }
        }
    }
}
