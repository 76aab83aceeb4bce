/*
 * Paints the planner's column header strip and records where each part was drawn in the calendar's
 * CalculationData. Layout sizes come from the shared RenderCache, and the drawing itself is handed
 * to the ColumnHeaderPainter in RenderSettings. Render fixes the order: background, then the
 * navigation arrows (only when the calendar is interactive), then one day column per ColumnWidth.
 * The list of column rectangles and dates is rebuilt from scratch on every pass.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render.Base;

namespace Dradavex.Hope.Controls.Planner.Render
{
    internal class ColumnHeaderRenderer : Renderer
    {
        #region Constructors (1)

        public ColumnHeaderRenderer(CalendarControl planner, RenderCache renderCache)
            : base(planner, renderCache) {}

        #endregion Constructors

        #region Methods (4)

        // Public Methods (1) 

        public override void Render(Graphics g, int x, int y)
        {
            // The background goes first so that the arrows and text painted afterwards appear on
            // top of it.
            RenderBackground(g, x, y);
            // When the calendar is not interactive, the arrow rectangles are not recalculated, so
            // LeftArrow and RightArrow keep their previous values.
            if (_calendar.IsInteractive)
            {
                RenderArrows(g, x, y);
            }
            RenderText(g, x, y);
        }

        // Private Methods (3) 

        private void RenderArrows(Graphics g, int x, int y)
        {
            
            int calHeight = _cache.ColumnHeaderHeight;
            Size arrowSize = _cache.NavigationArrowSize;
            // This centres the arrow vertically. For example, a header 40 high and an arrow 16
            // high give an offset of 12.
            int offset = (calHeight - arrowSize.Height)/2;

            //Calculate left (back) arrow position
            int left = x + _cache.RowHeaderWidth;
            // The back arrow ends exactly where the row header ends. For example, with x 0,
            // RowHeaderWidth 100 and an arrow width of 16, its left edge is 84.
            left -= arrowSize.Width;
            int top = y + offset;

            // Both rectangles are stored before PaintArrows is called, and that call receives only
            // the Graphics object.
            _calendar.CalculationData.ColumnHeader.LeftArrow = new Rectangle(left,
                                                                             top,
                                                                             _cache.NavigationArrowSize.Width,
                                                                             _cache.NavigationArrowSize.Height);

            //Calculate right (next) arrow position
            left = (x + _cache.DataArea.Right) + 2;

            // The next arrow starts 2 pixels to the right of x plus DataArea.Right, and shares the
            // back arrow's top.
            _calendar.CalculationData.ColumnHeader.RightArrow = new Rectangle(left,
                                                                              top,
                                                                              _cache.NavigationArrowSize.Width,
                                                                              _cache.NavigationArrowSize.Height);

            //Paint
            _calendar.RenderSettings.ColumnHeaderPainter.PaintArrows(g);
        }

        private void RenderBackground(Graphics g, int x, int y)
        {
            _calendar.RenderSettings.ColumnHeaderPainter.PaintBackground(g, x, y);
        }

        private void RenderText(Graphics g, int x, int y)
        {
            //Clear the existing list
            _calendar.CalculationData.ColumnHeader.Columns.Clear();

            // Each added column gets its own new Date built from currentDate, because currentDate
            // keeps advancing through the loop.
            Date currentDate = new Date(_cache.RenderStartDate);
            Rectangle dayBounds = new Rectangle(x + _cache.RowHeaderWidth, y,
                                                _cache.ColumnWidth, _cache.ColumnHeaderHeight);

            // Only whole columns are drawn. With x 0, RowHeaderWidth 100, ColumnWidth 30 and
            // DataArea.Right 400, columns start at 100 through 370, which makes 10 columns, and
            // any leftover narrower strip stays empty.
            while (dayBounds.X + _cache.ColumnWidth <= _cache.DataArea.Right)
            {
                //Paint header text
                Rectangle headerTextBounds = dayBounds;
                // The top half shows the day number and the bottom half shows the short weekday
                // name. An odd height of 41 gives two halves of 20 each.
                headerTextBounds.Height = headerTextBounds.Height/2;
                _calendar.RenderSettings.ColumnHeaderPainter.PaintHeaderText(g, currentDate.Day.ToString(), headerTextBounds);

                //Paint header week text
                headerTextBounds.Y += headerTextBounds.Height;
                // DaysOfWeekShort is indexed by the date's DayOfWeek.
                _calendar.RenderSettings.ColumnHeaderPainter.PaintHeaderWeekText(g, 
                                                                                    _calendar.Data.Text.DaysOfWeekShort[currentDate.DayOfWeek], 
                                                                                    headerTextBounds);

                //Die kolom toevoegen aan de collectie ten dienste van interactie
                _calendar.CalculationData.ColumnHeader.Columns.Add(new Calculations.Data.ColumnHeader(dayBounds,
                                                                                                       new Date(currentDate)));
                dayBounds.X += _cache.ColumnWidth;
                currentDate.AddDays(1);
            }
        }

        #endregion
    }
}
