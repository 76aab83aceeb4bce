/*
 * Draws the planner's month header strip. Render paints an optional "show today" cell over the row
 * header column, then one labelled cell per month, then a divider polyline under each month.
 * RenderMonthText rebuilds CalculationData.MonthHeader.Headers, and RenderMonthDividerLines reads
 * that list back to find the header under the mouse. Both walk the visible days month by month,
 * clipping each month to the columns that remain.
 */
#region Using
using System.Drawing;
using Dradavex.Hope.Controls.Planner.Calculations;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render.Base;
using Dradavex.Hope.Controls.Planner.Render.Painters;
#endregion

namespace Dradavex.Hope.Controls.Planner.Render {
  internal class MonthHeaderRenderer : Renderer {
    #region Constructors
    public MonthHeaderRenderer(CalendarControl planner, RenderCache renderCache)
      : base(planner, renderCache) {}
    #endregion

    #region Renderer Methods
    /// <summary>
    /// Month text and divider lines start after the row header width, leaving the left cell free
    /// for the show-today text.
    /// </summary>
    public override void Render(Graphics g, int x, int y) {
      int rowHeaderWidth = _calendar.CalculationEngine.GetWidthRowHeader();
      if (_calendar.IsInteractive) {
        RenderShowTodayText(g, x, y);
      }
      // This must run before RenderMonthDividerLines, because that method hit-tests the header
      // list rebuilt here.
      RenderMonthText(g, x + rowHeaderWidth, y);
      RenderMonthDividerLines(g, x + rowHeaderWidth, y);
    }
    #endregion

    #region Private Methodes
    private MonthHeaderPainter Painter { get { return _calendar.RenderSettings.MonthHeaderPainter; } }

    private void RenderShowTodayText(Graphics g, int x, int y) {
      if (!_cache.IsTodayVisible()) {
        // The area covers the row header cell, so it exists only while today is scrolled out of
        // view.
        _calendar.CalculationData.MonthHeader.ShowTodayArea = new Rectangle(x, y, _cache.RowHeaderWidth, _cache.MonthHeaderHeight);
        Painter.PaintShowTodayText(g);
      } else {
        // Clearing the area stops a rectangle from an earlier render from lingering once today is
        // visible.
        _calendar.CalculationData.MonthHeader.ShowTodayArea = Rectangle.Empty;
      }
    }

    private void RenderMonthText(Graphics g, int x, int y) {
      // Headers is cleared so each render leaves exactly one entry per month it draws.
      _calendar.CalculationData.MonthHeader.Headers.Clear();
      Date renStartDate = _cache.RenderStartDate.Clone();
      int index = 0;
      while (renStartDate <= _cache.RenderEndDate) {
        //Fixes bug #1.82
        //(First month is displayed behind the rowheader)
        //-----------------------------------------------------------
        int numberOfDaysInCurrentMonth = renStartDate.GetNumberOfDaysInMonth();
        // Clips the month to the remaining columns. With 10 columns, index 7 and a 30-day month
        // starting on day 1, the check is 30 > 1 + 3 - 1, so only 3 days are used.
        if (numberOfDaysInCurrentMonth > (renStartDate.Day + (_calendar.CalculationData.NumberOfColumns - index) - 1))
          numberOfDaysInCurrentMonth = (renStartDate.Day + (_calendar.CalculationData.NumberOfColumns - index)) - 1;
        //-----------------------------------------------------------

        int currentMonthStartX = x + index * _cache.ColumnWidth;
        // Width is in columns from the start day to the clipped end day. Days 25 to 31 give 7
        // columns.
        int currentMonthWidth = ((numberOfDaysInCurrentMonth - renStartDate.Day + 1) * _cache.ColumnWidth);
        // The text area leaves LineHeight + 1 pixels at the bottom so the label sits above the
        // divider line. The item area keeps the full height for hit-testing.
        Rectangle areaText = new Rectangle(currentMonthStartX, y, currentMonthWidth, _cache.MonthHeaderHeight - Painter.LineHeight - 1);
        Rectangle areaItem = new Rectangle(areaText.X, areaText.Y, areaText.Width, _cache.MonthHeaderHeight);
        Painter.PaintMonthText(g, areaText, areaItem, renStartDate);
        _calendar.CalculationData.MonthHeader.Headers.Add(new MonthHeader(areaItem, renStartDate.Month, renStartDate.Year));
        index += numberOfDaysInCurrentMonth - renStartDate.Day + 1;
        // Every month after the first therefore starts on day 1.
        renStartDate.AddDaysUntilFirstOfNextMonth();
      }
    }

    private void RenderMonthDividerLines(Graphics g, int x, int y) {
      MonthHeader mouseHeader = _calendar.CalculationData.MonthHeader.Headers.GetByPoint(_cache.MouseLocation);
      int index = 0;
      Date renStartDate = _cache.RenderStartDate.Clone();
      // This loop is bounded by the column count rather than the end date, and moves x to the end
      // of each month's polyline.
      while (index < _cache.NumberOfColumns) {
        int numberOfDaysInCurrentMonth = renStartDate.GetNumberOfDaysInMonth();
        int daysInCurrentMonth = _cache.NumberOfColumns - index + renStartDate.Day - 1;
        if (numberOfDaysInCurrentMonth > daysInCurrentMonth) {
          numberOfDaysInCurrentMonth = daysInCurrentMonth;
        }
        Point[] points = AddPoints(x, y, renStartDate.Day, numberOfDaysInCurrentMonth, renStartDate.GetNumberOfDaysInMonth());
        Painter.PaintMonthLines(g, mouseHeader, renStartDate, points);
        x = points[points.Length - 1].X;
        index += numberOfDaysInCurrentMonth - renStartDate.Day + 1;
        renStartDate.AddDaysUntilFirstOfNextMonth();
      }
    }

    /// <summary>
    /// Returns a polyline along the bottom of the header, LineHeight above the bottom edge. A month
    /// that begins in view gets a slope up at the left, and one that ends in view gets a slope down
    /// at the right. Ends clipped by the view stay flat. The last point's X is always x + width.
    /// </summary>
    private Point[] AddPoints(int x, int y, int startDay, int endDay, int daysInCurrentMonth) {
      int lineHeight = Painter.LineHeight;
      int width = (endDay - startDay + 1) * _cache.ColumnWidth;
      if (startDay == 1) {
        if (endDay == daysInCurrentMonth) {
          return new[] {
                         new Point(x, y + _cache.MonthHeaderHeight), 
                         new Point(x + lineHeight, y + _cache.MonthHeaderHeight - lineHeight), 
                         new Point(x + width - lineHeight, y + _cache.MonthHeaderHeight - lineHeight), 
                         new Point(x + width, y + _cache.MonthHeaderHeight)
                       };
        }        
        return new[] {
                       new Point(x, y + _cache.MonthHeaderHeight), 
                       new Point(x + lineHeight, y + _cache.MonthHeaderHeight - lineHeight), 
                       new Point(x + width, y + _cache.MonthHeaderHeight - lineHeight)
                     };
      }
      else {
        if (endDay == daysInCurrentMonth) {
          return new[] {
                         new Point(x, y + _cache.MonthHeaderHeight - lineHeight), 
                         new Point(x + width - lineHeight, y + _cache.MonthHeaderHeight - lineHeight), 
                         new Point(x + width, y + _cache.MonthHeaderHeight)
                       };
        }
        return new[] {
                       new Point(x, y + _cache.MonthHeaderHeight - lineHeight), 
                       new Point(x + width, y + _cache.MonthHeaderHeight - lineHeight)
                     };
      }
    }
    #endregion
  }
}
