/*
 * Paints the planner's background layers: selection cells, weekend columns, alternate rows,
 * highlighted rows or columns, and the vertical day lines. The list overloads loop over
 * precomputed geometry and hand each entry to a single-item method, while weekend columns and
 * alternate rows go to the graphics object in one FillRectangles call. Colours come from the
 * planner's selection and mouse state in CalculationData.
 */
using System.Collections.Generic;
using System.Drawing;
using Dradavex.Common;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render.Painters.Base;

namespace Dradavex.Hope.Controls.Planner.Render.Painters
{
    public class BackgroundPainter : Painter
    {
        public BackgroundPainter(CalendarControl planner) : base(planner)
        { }

        public void PaintColumnSelection(Graphics g, List<SelectedColumn> selectedColumns)
        {
            foreach (SelectedColumn sc in selectedColumns)
            {
                PaintColumnSelection(g, sc.Row, sc.Rectangle);
            }
        }

        public void PaintColumnSelection(Graphics g, RowItem rowItem, Rectangle r)
        {
            // A selected cell is red when the row already has an occupied period overlapping the
            // selected period and light green otherwise; SelectedPeriod must be set when this
            // runs.
            if(rowItem.Data.OccupiedPeriods.HasOverlap(_planner.CalculationData.SelectedPeriod.Period))
            {
                DrawSolidColor(g, Color.Red, r);
            }
            else
            {
                DrawSolidColor(g, Color.LightGreen, r);
            }
        }

        public void PaintColumnLines(Graphics g, List<ColumnLine> columnLines)
        {
            foreach (ColumnLine cl in columnLines)
            {
                PaintColumnLines(g, cl.Start.X, cl.Start.Y, cl.Height, cl.Date);
            }
        }

        public void PaintWeekendColumn(Graphics g, List<Rectangle> weekendColumns)
        {
            // Weekend columns use a lighter grey (240) than alternate rows (225).
            g.FillRectangles(GetBrush(ColorHelper.GetGrey(240)), weekendColumns.ToArray());
        }

        public void PaintColumnLines(Graphics g, int x, int y, int lineHeight, Date dt)
        {
            // The line on the first day of a month is a month boundary and is drawn in the darker
            // SteelBlue; every other day gets a one-pixel LightSteelBlue line.
            if (dt.Day == 1)
            {
                // The month header under the mouse decides whether the boundary is widened to two
                // pixels.
                MonthHeader mh = _planner.CalculationData.MonthHeader.Headers.GetByPoint(_planner.CalculationData.Mouse.Location);
                
                bool highLight = true;
                if(mh == null)
                {
                    highLight = false;
                }
                else if(!mh.IsSame(dt.Month, dt.Year))
                {
                    Date previousDay = new Date(dt, -1);
                    if(!mh.IsSame(previousDay.Month, previousDay.Year))
                    {
                        highLight = false;
                    }
                }

                if (highLight)
                {
                    DrawSolidColor(g, Color.SteelBlue, new Rectangle(x, y, 2, lineHeight));
                }
                else
                {
                    DrawSolidColor(g, Color.SteelBlue, new Rectangle(x, y, 1, lineHeight));
                }
            }
            else
            {
                DrawSolidColor(g, Color.LightSteelBlue, new Rectangle(x, y, 1, lineHeight));
            }
        }

        public void PaintHighlightedColumnBackground(Graphics g, Rectangle r)
        {
            DrawSolidColor(g, SystemColors.Highlight, r);
        }

        public void PaintHighlightedRowBackground(Graphics g, Rectangle r)
        {
            DrawSolidColor(g, SystemColors.Highlight, r);
        }

        internal void PaintAlternateRowBackground(Graphics g, List<Rectangle> alternateRows)
        {
            g.FillRectangles(GetBrush(ColorHelper.GetGrey(225)), alternateRows.ToArray());
        }
    }
}
