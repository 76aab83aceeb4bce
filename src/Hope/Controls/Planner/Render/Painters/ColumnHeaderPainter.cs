/*
 * Paints the planner's date header strip: a gradient background, centered column texts, week
 * numbers and the left and right navigation arrows. Size, fonts and colors are fixed in the
 * constructor from the planner font. The arrow areas come from the planner's calculation data, and
 * the current mouse location is passed along with them to the image rendering.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Hope.Controls.Planner.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render.Painters.Base;
using Dradavex.Hope.Controls.Planner.Render.Settings;
using Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects;
using Dradavex.View.Icons;

namespace Dradavex.Hope.Controls.Planner.Render.Painters
{
    /// <summary>
    /// Paints a modern style header for dates
    /// </summary>
    public class ColumnHeaderPainter : Painter
    {
        private readonly Size _arrowSize;
        private readonly Gradient _background;
        private readonly TextMouseState _columnText;
        private readonly int _height;
        public Size ArrowSize { get { return _arrowSize; } }
        public int Height { get { return _height; } }

        public ColumnHeaderPainter(CalendarControl planner) : base(planner)
        {
            // 2.25 times the font height, truncated: a 16-pixel font gives a 36-pixel header. It
            // is computed once, so later font changes do not resize it.
            _height = (int)(planner.Font.Height * 1.5 * 1.5);
            _arrowSize = new Size(16, 14);

            // Black text centered both ways, in the planner font and an underlined copy of it;
            // GetFont and GetForeColor are asked per rectangle which to use.
            _columnText = new TextMouseState(_planner, Color.Black, planner.Font,
                Color.Black, new Font(planner.Font, FontStyle.Underline), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

            _background = new Gradient(_planner, Color.SteelBlue, Color.White, 270);
        }

        /// <summary>
        /// Paints the arrow on the left and the right of the header
        /// </summary>
        /// <param name="g"></param>
        public void PaintArrows(Graphics g)
        {
            RenderHelper.RenderImage(g, PngVault.ArrowRight_16x14, PngVault.ArrowRight_16x14,
                _planner.CalculationData.ColumnHeader.RightArrow, _planner.CalculationData.Mouse.Location);
            RenderHelper.RenderImage(g, PngVault.ArrowLeft_16x14, PngVault.ArrowLeft_16x14,
                _planner.CalculationData.ColumnHeader.LeftArrow, _planner.CalculationData.Mouse.Location);
        }

        /// <summary>
        /// Paints a background for the header
        /// </summary>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void PaintBackground(Graphics g, int x, int y)
        {
            // The rectangle runs from x to the control's right edge; when the planner is not
            // interactive, one column width is taken off the right.
            Rectangle r = new Rectangle(x, y, _planner.CalculationEngine.GetControlSize().Width - x,
                _planner.RenderSettings.ColumnHeaderPainter.Height);
            if (!_planner.IsInteractive)
                r.Width -= _planner.RenderSettings.ColumnWidth;
            // Skips empty areas, e.g. a 500-pixel-wide control with x at 520 gives width -20 and
            // nothing is drawn.
            if (r.Width > 0 && r.Height > 0)
            {
                using (Brush brush = _background.GetBrush(r))
                    g.FillRectangle(brush, r);
            }
        }

        /// <summary>
        /// Paints the header
        /// </summary>
        /// <param name="g"></param>
        /// <param name="text"></param>
        /// <param name="r"></param>
        public void PaintHeaderText(Graphics g, string text, Rectangle r)
        {
            RenderHelper.RenderText(g, text, _columnText.GetFont(r), _columnText.GetForeColor(r),
                _columnText.FormatFlags, r);
        }

        /// <summary>
        /// Paints the week number
        /// </summary>
        /// <param name="g"></param>
        /// <param name="weekText"></param>
        /// <param name="r"></param>
        public void PaintHeaderWeekText(Graphics g, string weekText, Rectangle r)
        {
            Font origFont = _columnText.GetFont(r);
            // One point smaller, in the same family; this Font constructor gives a regular style,
            // so any underline of the chosen font is dropped. The font is disposed after drawing.
            using (Font weekFont = new Font(origFont.FontFamily, origFont.Size - 1f))
                RenderHelper.RenderText(g, weekText, weekFont, Color.White,
                    _columnText.FormatFlags, r);
        }
    }
}
