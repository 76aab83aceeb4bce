/*
 * Draws each visible row's header text and its occupied-period bars, and rebuilds the calculation
 * data's lists of drawn periods and header rectangles. Render clears both lists and then fills
 * them row by row, so they only hold what this pass drew. Each bar is a four-point slanted path
 * clipped to the data area. The selected reservation is recorded and painted with an extra
 * selection layer. A period being moved is held back and drawn last, along with a collision mark
 * if it overlaps others in its row.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render.Base;
using Dradavex.Hope.Controls.Planner.Render.Painters;

namespace Dradavex.Hope.Controls.Planner.Render
{
    internal class GridRenderer : Renderer
    {
        public GridRenderer(CalendarControl planner, RenderCache renderCache) : base(planner, renderCache)
        {
        }

        // Render a Grid to the given location, and keep track of the occupied periods.
        public override void Render(Graphics g, int x, int y)
        {
            _calendar.CalculationData.OccupiedPeriods.Clear();
            _calendar.CalculationData.RowHeaderPositions.Clear();
            // The loop stops early once the row list runs out, even if more rows would fit on
            // screen.
            for (int rowIndex = 0; rowIndex < _cache.NumberOfVisibleRows; rowIndex++)
            {
                int index = _cache.FirstVisibleRow + rowIndex;
                if (index >= _cache.Rows.Count)
                    return;
                RowItem rowItem = _cache.Rows[index];
                RenderRowHeaderText(g, x, y, rowItem);
                RenderRowOccupiedPeriodsAndKeepTrack(g, x, y, rowItem);
                y += _cache.RowHeight;
            }
        }

        private void RenderRowOccupiedPeriodsAndKeepTrack(Graphics g, int x, int y, RowItem rowItem)
        {
            // The early break below only holds if this ordering puts later start dates after
            // earlier ones.
            rowItem.Data.OccupiedPeriods.Sort(delegate(Period a, Period b) { return a.CompareTo(b); });
            GraphicsPath periodBeingMovedPath = null;
            foreach (Period occupiedPeriod in rowItem.Data.OccupiedPeriods)
            {
                if (occupiedPeriod.StartDate > _cache.RenderEndDate)
                    break;
                if (occupiedPeriod.EndDate < _cache.RenderStartDate)
                    continue;
                GraphicsPath path = CreatePeriodPath(_calendar, occupiedPeriod, x, y);
                OccupiedPeriod op = new OccupiedPeriod(rowItem.Header, occupiedPeriod, path);
                if (ReferenceEquals(_calendar.CalculationData.SelectedReservation, occupiedPeriod))
                    _calendar.CalculationData.SelectedOccupiedPeriod = op;
                if (ReferenceEquals(occupiedPeriod, _calendar.CalculationData.SelectedReservation))
                    _calendar.RenderSettings.OccupiedBarPainter.PaintOccupiedBarSelected(g, path);
                if (_calendar.CalculationData.PeriodMoving != null && ReferenceEquals(_calendar.CalculationData.PeriodMoving.Period, occupiedPeriod))
                    periodBeingMovedPath = path;
                else
                    _calendar.RenderSettings.OccupiedBarPainter.PaintOccupiedBar(g, path, op);
                _calendar.CalculationData.OccupiedPeriods.Add(op);
            }
            if (periodBeingMovedPath != null)
            {
                _calendar.RenderSettings.OccupiedBarPainter.PaintOccupiedBar(g, periodBeingMovedPath, _calendar.CalculationData.PeriodMoving);
                if (rowItem.Data.OccupiedPeriods.HasOverlap(_calendar.CalculationData.PeriodMoving.Period))
                    _calendar.RenderSettings.OccupiedBarPainter.PaintOccupiedBarCollision(g, rowItem, _calendar.CalculationData.PeriodMoving.Period, periodBeingMovedPath);
            }
        }

        private void RenderRowHeaderText(Graphics g, int x, int y, RowItem rowItem)
        {
            // The header rectangle is recorded per header so its position on screen can be looked
            // up after painting.
            Rectangle rowHeaderRect = new Rectangle(x, y, _cache.RowHeaderWidth - 2, _cache.RowHeight);
            _calendar.RenderSettings.RowHeaderPainter.PaintRowHeaderText(g, rowItem.Header.Mainname, rowItem.Header.Subname, rowHeaderRect);
            _calendar.CalculationData.RowHeaderPositions.Add(new RowHeaderPosition(rowItem.Header, rowHeaderRect));
        }

        private GraphicsPath CreatePeriodPath(CalendarControl planner, Period occupiedPeriod, int x, int y)
        {
            int pathHeight = planner.RenderSettings.OccupiedBarPainter.Height;
            //calculate where the bar should start on the x-axis
            int rowHeaderXStart = x;
            // The bar starts in the middle of its start-day column and ends in the middle of its
            // end-day column. With RowHeaderWidth 100, ColumnWidth 20, start 2 days after
            // RenderStartDate and a 3-day span, x = 100 + 40 + 10 = 150 and width = 60 − 4 = 56.
            x += _cache.RowHeaderWidth + (occupiedPeriod.StartDate - _cache.RenderStartDate) * _cache.ColumnWidth + _cache.ColumnWidth / 2;
            int width = -4 + (occupiedPeriod.EndDate - occupiedPeriod.StartDate) * _cache.ColumnWidth;
            int leftX = x - 2;
            // The top edge is shifted right by half the bar height relative to the bottom edge,
            // giving a slanted parallelogram. With height 10 and the numbers above, the top runs
            // 153–211 and the bottom 148–206.
            int leftAngleX = leftX + pathHeight / 2;
            int lowerLeftY = y + pathHeight + 3;
            int upperLeftY = y + 3;
            int upperRightY = upperLeftY;
            int rightX = x + width;
            int rightAngleX = rightX + pathHeight / 2;
            int lowerRightY = y + 3 + pathHeight;
            // When either left corner would fall into the row header, both snap to the header's
            // edge, so the clipped end is drawn straight instead of slanted. The right side is
            // treated the same against the data area's right edge.
            if (leftX < rowHeaderXStart + _cache.RowHeaderWidth || leftAngleX < rowHeaderXStart + _cache.RowHeaderWidth)
            {
                leftX = rowHeaderXStart + _cache.RowHeaderWidth;
                leftAngleX = rowHeaderXStart + _cache.RowHeaderWidth;
            }
            Rectangle dArea = _cache.DataArea;
            if (rightX > dArea.Right || rightAngleX > dArea.Right)
            {
                rightX = dArea.Right;
                rightAngleX = dArea.Right;
            }
            // Each side is pulled in by one pixel after clipping so the bar does not touch the
            // header edge or the data area edge.
            leftAngleX++;
            leftX++;
            rightAngleX--;
            rightX--;
            // The points run upper-left, upper-right, lower-right, lower-left, and the figure is
            // closed back to the start.
            Point[] points =
            {
                new Point(leftAngleX, upperLeftY),
                new Point(rightAngleX, upperRightY),
                new Point(rightX, lowerRightY),
                new Point(leftX, lowerLeftY)
            };
            byte[] types =
            {
                (byte)PathPointType.Start, (byte)PathPointType.Line, (byte)PathPointType.Line, (byte)PathPointType.Line
            };
            GraphicsPath path = new GraphicsPath(points, types);
            path.CloseAllFigures();
            return path;
        }
    }
}
