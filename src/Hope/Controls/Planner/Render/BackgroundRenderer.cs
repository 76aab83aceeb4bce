/*
 * Paints the planner's background layers: column lines, alternating row shading, period
 * selections, and the column and row under the mouse. Render runs a column pass, then a row pass
 * that walks the visible rows once. That walk gathers the shaded rows and selection rectangles and
 * picks at most one hovered row. The highlighted column and row are painted last so they sit over
 * the other background layers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render.Base;
using Dradavex.Hope.Controls.Planner.Render.Painters;
using Dradavex.Common;

namespace Dradavex.Hope.Controls.Planner.Render
{
    internal partial class BackgroundRenderer : Renderer
    {
        private BackgroundPainter Painter
        {
            get { return _calendar.RenderSettings.BackgroundPainter; }
        }

        public BackgroundRenderer(CalendarControl calendar, RenderCache renderCache) : base(calendar, renderCache)
        {
        }

        public override void Render(Graphics g, int x, int y)
        {
            List<ColumnLine> columnLines;
            // The column pass runs before any row painting, but its lines are painted after the
            // row backgrounds so that shading does not cover them.
            Rectangle highlightedColumn = RenderColumnsAndReturnHighlightedColumn(g, out columnLines);
            // Rows start below both header bands, so the row pass is offset by the column header
            // and month header heights.
            Rectangle highlightedRow = RenderRowBackgroundsAndReturnHighlightedRow(g, x, y + _cache.ColumnHeaderHeight + _cache.MonthHeaderHeight);
            if (columnLines.Count > 0)
                Painter.PaintColumnLines(g, columnLines);
            Painter.PaintHighlightedColumnBackground(g, highlightedColumn);
            Painter.PaintHighlightedRowBackground(g, highlightedRow);
        }

        private Rectangle RenderRowBackgroundsAndReturnHighlightedRow(Graphics g, int x, int y)
        {
            Rectangle highlightedRow = Rectangle.Empty;
            Rectangle bounds = new Rectangle(x, y, _cache.DataArea.Right, _cache.RowHeight);
            bool dragging = _cache.MouseButtons != MouseButtons.None;
            bool searchedForHighlightedRow = false;
            // Shading is tied to the absolute row index, not the visible position. With
            // FirstVisibleRow 3 the first visible row is shaded, row 4 is not, row 5 is, so the
            // stripes do not jump while scrolling.
            bool renderRow = _cache.FirstVisibleRow % 2 == 1;
            //Prepare rendering row selection
            bool searchedForSelectedRow = _cache.HasSelectedPeriod;
            Rectangle selectedColumnRect = searchedForSelectedRow ? GetSelectionBounds() : Rectangle.Empty;
            int visibleRows = _cache.NumberOfVisibleRows;
            // In interactive mode the last visible row is left out of this pass.
            if (_calendar.IsInteractive)
                visibleRows--;
            List<Rectangle> alternateRowRects = new List<Rectangle>();
            List<SelectedColumn> selectedColumns = new List<SelectedColumn>();
            for (int index = 0; index < visibleRows; index++)
            {
                bool isAddRow = (index == _cache.NumberOfVisibleRows - 1) && bounds.Contains(_cache.AddRowIcon);
                // Are we hovering inside this row, and are we not dragging?
                if (!searchedForHighlightedRow && !isAddRow && !dragging && _cache.IsMouseOver(bounds, MouseButtonState.Ignore))
                {
                    highlightedRow = bounds;
                    searchedForHighlightedRow = true;
                }
                else
                {
                    //Otherwise if the row should be rendered just add an alternating
                    if (renderRow)
                        alternateRowRects.Add(bounds);
                }
                if (searchedForSelectedRow)
                {
                    RowItem row = _cache.Rows[index + _cache.FirstVisibleRow];
                    // With no selected row the selection spans every visible row. Otherwise only
                    // the matching row gets it, and the search stops after that match.
                    if (_cache.SelectedRow == null || ReferenceEquals(_cache.SelectedRow, row.Header))
                    {
                        selectedColumns.Add(new SelectedColumn() { Rectangle = selectedColumnRect, Row = row });
                        if (_cache.SelectedRow != null)
                            searchedForSelectedRow = false;
                    }
                    // The rectangle moves down on every row, matched or not, so it stays aligned
                    // with the row being checked.
                    selectedColumnRect.Y += _cache.RowHeight;
                }
                renderRow = !renderRow;
                bounds.Y += _cache.RowHeight;
            }
            if (alternateRowRects.Count > 0)
                Painter.PaintAlternateRowBackground(g, alternateRowRects);
            //Paint the row selections
            if (selectedColumns.Count > 0)
                Painter.PaintColumnSelection(g, selectedColumns);
            return highlightedRow;
        }

        private Rectangle GetSelectionBounds()
        {
            // The day count includes both ends. Start 10 and end 12 give 3 days, so the width is 3
            // × ColumnWidth. With no end date the selection is one day wide.
            int days = 1;
            if (_cache.SelectedPeriod.EndDate != null)
                days += _cache.SelectedPeriod.EndDate - _cache.SelectedPeriod.StartDate;
            int width = days * _cache.ColumnWidth;
            int xLocation = _cache.RowHeaderWidth + _cache.ColumnWidth * (_cache.SelectedPeriod.StartDate - _cache.RenderStartDate);
            Rectangle rect = new Rectangle(xLocation, _cache.DataArea.Y, width, _cache.RowHeight);
            // For a single selected row the rectangle is adjusted vertically only, since both
            // horizontal arguments are zero. A whole-column selection keeps the full row height.
            if (_cache.SelectedRow != null)
                return WinHelper.OffsetAndInflate(rect, 0, 1, 0, -2);
            return rect;
        }
    }
}
