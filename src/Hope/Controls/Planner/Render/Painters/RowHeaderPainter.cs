/*
 * Paints a row header's two-part text: the main text at the left and the subtext straight after
 * it, each fitted to its area. When no button is pressed and the pointer is at the row's height,
 * both use the highlight colour, with an underline when the pointer is inside the header itself;
 * otherwise they are drawn in slate greys. HeaderText holds a separate text style whose setter
 * forces a full planner redraw.
 */
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Hope.Controls.Planner.Render.Painters.Base;
using Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects;

namespace Dradavex.Hope.Controls.Planner.Render.Painters
{
    public class RowHeaderPainter : Painter
    {
        private TextMouseState _headerText;

        public TextMouseState HeaderText
        {
            get { return _headerText; }
            set
            {
                _headerText = value;
                // Replacing the style redraws the whole planner so the change shows at once.
                RedrawAll();
            }
        }

        public RowHeaderPainter(CalendarControl planner)
            : base(planner)
        {
            _headerText = new TextMouseState(_planner, Color.DarkSlateGray, new Font(_planner.Font.FontFamily, 8f),
                                             Color.Black, new Font(_planner.Font, FontStyle.Underline),
                                             TextFormatFlags.VerticalCenter);
        }

        public void PaintRowHeaderText(Graphics g, string maintext, string subtext, Rectangle r)
        {
            Font font = _planner.Font;
            Size mainTextSize = TextRenderer.MeasureText(maintext, font);
            // The subtext begins where the measured main text ends. Example: a 200-wide header
            // with an 80-wide main text gives a subtext area 120 wide starting at X + 80.
            var subTextArea = new Rectangle(r.X + mainTextSize.Width, r.Top, r.Width - mainTextSize.Width, r.Height);

            Point mouseLocation = _planner.CalculationData.Mouse.Location;
            // The highlight tests only Y, so it applies whenever the pointer is at this row's
            // height, even outside r.
            if (_planner.CalculationData.Mouse.Buttons == MouseButtons.None &&
                mouseLocation.Y >= r.Top &&
                _planner.CalculationData.Mouse.Location.Y < r.Bottom)
            {
                RenderHelper.RenderTextThatFits(g, maintext, font, SystemColors.HighlightText, TextFormatFlags.VerticalCenter, r);
                RenderHelper.RenderTextThatFits(g, subtext, font, SystemColors.HighlightText, TextFormatFlags.VerticalCenter, subTextArea);
                if (r.Contains(_planner.CalculationData.Mouse.Location))
                {
                    Size subTextSize = TextRenderer.MeasureText(subtext, font);
                    int lineStartX = r.Left + 2;
                    int lineY = r.Bottom - 3;
                    // The underline spans both texts, inset 2 at the start and 4 at the end, and
                    // is cut to stop 2 short of the subtext area's right edge.
                    int lineEndX = r.Left + mainTextSize.Width + subTextSize.Width - 4;
                    if (lineEndX > subTextArea.Right - 2)
                    {
                        lineEndX = subTextArea.Right - 2;
                    }
                    g.DrawLine(SystemPens.HighlightText, lineStartX, lineY, lineEndX, lineY);
                }
                return;
            }

            RenderHelper.RenderTextThatFits(g, maintext, font, Color.DarkSlateGray, TextFormatFlags.VerticalCenter, r);
            RenderHelper.RenderTextThatFits(g, subtext, font, Color.LightSlateGray, TextFormatFlags.VerticalCenter, subTextArea);
        }
    }
}
