using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Render
{
    internal partial class BackgroundRenderer
    {
        /// <summary>
        /// Paints the weekend columns, collects a day line per visible column and returns the
        /// column under the mouse while it hovers the day header with no button held (Empty
        /// otherwise). Columns span the rows drawn below the headers.
        /// </summary>
        private Rectangle RenderColumnsAndReturnHighlightedColumn(Graphics g, out List<ColumnLine> columnLines)
        {
            columnLines = new List<ColumnLine>();
            Rectangle highlightedColumn = Rectangle.Empty;
            List<Rectangle> weekendColumns = new List<Rectangle>();
            int rows = _cache.NumberOfVisibleRows;
            if (_calendar.IsInteractive)
                rows--;
            int top = _cache.DataArea.Y;
            int height = rows * _cache.RowHeight;
            Rectangle header = new Rectangle(_cache.RowHeaderWidth, _cache.MonthHeaderHeight,
                                             _cache.ColumnWidth, _cache.ColumnHeaderHeight);
            bool dragging = _cache.MouseButtons != MouseButtons.None;
            Date date = _cache.RenderStartDate.Clone();
            for (int index = 0; index < _cache.NumberOfColumns; index++)
            {
                Rectangle column = new Rectangle(header.X, top, _cache.ColumnWidth, height);
                if (date.IsDayOfWeekend())
                    weekendColumns.Add(column);
                if (!dragging && header.Contains(_cache.MouseLocation))
                    highlightedColumn = column;
                columnLines.Add(new ColumnLine { Start = column.Location, Height = height, Date = date.Clone() });
                header.X += _cache.ColumnWidth;
                date.AddDays(1);
            }
            if (weekendColumns.Count > 0 && height > 0)
                Painter.PaintWeekendColumn(g, weekendColumns);
            return highlightedColumn;
        }
    }
}
