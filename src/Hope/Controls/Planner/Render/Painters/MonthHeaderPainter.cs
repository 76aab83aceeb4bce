/*
 * Paints the planner's month header: the month-and-year caption, the show-today text and the lines
 * around each month. The heights and the two TextMouseState objects are fixed in the constructor
 * from the planner's font. Each paint call asks these objects for the font and color that belong
 * to the given reaction area, and reads areas and text from the planner's calculation and text
 * data.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Dradavex.Common;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render.Painters.Base;
using Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects;
using Dradavex.Internationalization;
using Dradavex.View.Icons;
using Point = System.Drawing.Point;

namespace Dradavex.Hope.Controls.Planner.Render.Painters
{
    public class MonthHeaderPainter : Painter
    {
        private readonly TextMouseState _headerText;
        private readonly int _height;
        private readonly int _lineHeight;
        private readonly TextMouseState _showTodayText;

        public int LineHeight
        {
            get { return _lineHeight; }
        }
        public int Height
        {
            get { return _height; }
        }
        public TextMouseState ShowTodayText
        {
            get { return _showTodayText; }
        }
        public MonthHeaderPainter(CalendarControl planner) : base(planner)
        {
            // The header height scales with the font, e.g. a font height of 15 gives (int)(15 *
            // 2.4) = 36 pixels, while the line height stays fixed at 12.
            _height = (int)(planner.Font.Height * 2.4);
            _lineHeight = 12;
            // Both text states pair a normal font in dark slate gray with an underlined font in
            // black; the show-today text also allows word breaks so it can wrap inside its area.
            _headerText = new TextMouseState(_planner, Color.DarkSlateGray, _planner.Font, Color.Black, new Font(_planner.Font, FontStyle.Underline), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            _showTodayText = new TextMouseState(_planner, Color.DarkSlateGray, _planner.Font, Color.Black, new Font(_planner.Font, FontStyle.Underline), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
        public void PaintShowTodayText(Graphics g)
        {
            Rectangle reactionArea = _planner.CalculationData.MonthHeader.ShowTodayArea;
            TextRenderer.DrawText(g, _planner.Data.Text.ShowToday, _showTodayText.GetFont(reactionArea), reactionArea, _showTodayText.GetForeColor(reactionArea), _showTodayText.FormatFlags);
        }
        public void PaintMonthText(Graphics g, Rectangle r, Rectangle reactionArea, Date date)
        {
            Font f = _headerText.GetFont(reactionArea);
            // The string is built from the column width, the Graphics and the font, so its form
            // depends on the space r offers.
            string text = date.GetMonthYearString(_planner, r.Width, g, f);
            TextRenderer.DrawText(g, text, f, r, _headerText.GetForeColor(reactionArea), _headerText.FormatFlags);
        }
        public void PaintMonthLines(Graphics g, MonthHeader monthData, Date date, Point[] pointList)
        {
            // The month matching monthData is outlined with a 2-pixel steel-blue line; every other
            // month, and every month when monthData is null, gets a 1-pixel black line.
            if (monthData != null && date.IsSame(monthData.Month, monthData.Year))
            {
                g.DrawLines(GetPen(Color.SteelBlue, 2f), pointList);
            }
            else
            {
                g.DrawLines(GetPen(Color.Black, 1f), pointList);
            }
        }
    }
}
