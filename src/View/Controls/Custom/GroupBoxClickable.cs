/*
 * A group box whose caption behaves like a link. Hovering over the caption area switches to a hand
 * cursor and a bold italic font, and a click while the hand cursor is showing raises TextClicked.
 * The caption's hit rectangle is recomputed only when Text or Font is set through the properties
 * declared here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model;

namespace Dradavex.View.Controls.Custom
{
    public class GroupBoxClickable : GroupBox
    {
        public EmptyEventHandler TextClicked;
        private Rectangle _textPosition;

        protected void OnTextClicked()
        {
            if (TextClicked != null) TextClicked();
        }

        public new string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Recalculate();
            }
        }

        public new Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                Recalculate();
            }
        }

        public GroupBoxClickable()
        {
            // Stays empty until Text or Font is assigned through the hiding properties below, so
            // until then no point counts as the caption.
            _textPosition = Rectangle.Empty;

            MouseMove += (sender, e) =>
            {
                if (_textPosition.Contains(e.Location))
                    Cursor = Cursors.Hand;
                else
                    Cursor = Cursors.Default; 
            };

            MouseLeave += (sender, e) =>
            {
                Cursor = Cursors.Default;
            };

            Click += (sender, e) =>
            {
                // The click is tied to the cursor state that MouseMove set, instead of testing the
                // position again.
                if (Cursor == Cursors.Hand)
                    OnTextClicked();
            };

            this.CursorChanged += (sender, e) =>
            {
                // Assigning Font goes through the hiding property, so Recalculate runs and the hit
                // rectangle widens or narrows with the bold style.
                if (Cursor == Cursors.Hand)
                    Font = new Font(Font, FontStyle.Bold | FontStyle.Italic);
                else
                    Font = new Font(Font, FontStyle.Italic);
            };
        }

        private void Recalculate()
        {
            var textSize = TextRenderer.MeasureText(Text, Font);

            // Caption text measuring 60x15 gives a hit area from (10,0) to (70,15).
            _textPosition = new Rectangle(10, 0, textSize.Width, textSize.Height);
        }
    }
}
