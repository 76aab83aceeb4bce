/*
 * Memoizes selection, layout, settings, date and mouse values read from a CalendarControl, so
 * rendering code can query them many times without fetching them again. Each property reads its
 * value from the calendar's CalculationData, RenderSettings, Data or CalculationEngine on first
 * access and returns the stored copy afterward. Derived values such as total heights are built
 * from other cached properties. The stored values do not follow later changes in the calendar:
 * ClearCache resets every cached field, and the next read of each property fetches it again.
 */
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Calculations.Data;

namespace Dradavex.Hope.Controls.Planner.Render
{
    internal class RenderCache
    {
        /// <summary>
        /// The source of every cached value; ClearCache does not reset it, so one cache stays bound
        /// to one calendar for its whole life.
        /// </summary>
        protected readonly CalendarControl _calendar;
        /// <summary>
        /// Nullable value fields use null to mean "not fetched yet". The reference-type fields
        /// below test for null instead, so a lookup that really yields null is repeated on every
        /// read.
        /// </summary>
        private bool? _hasSelectedPeriod;
        private Period _selectedPeriod;
        private RowHeader _selectedRow;
        private int? _numberOfColumns;
        private Size? _navigationArrowSize;
        private RowItemCollection _rows;
        private Point? _mouseLocation;
        private MouseButtons? _mouseButtons;
        private int? _rowHeight;
        private Rectangle? _dataArea;
        private Date _renderStartDate;
        private Date _renderEndDate;
        private int? _monthHeaderHeight;
        private int? _rowHeaderWidth;
        private int? _columnHeaderHeight;
        private int? _columnWidth;
        private int? _totalNumberOfRows;
        private int? _numberOfVisibleRows;
        private int? _maximumDataAreaHeight;
        private int? _totalVisibleRowHeight;
        private int? _totalRowHeight;
        private bool? _isTodayVisible;
        private bool? _isAddRowVisible;
        private int? _firstVisibleRow;
        private Rectangle? _addRowIcon;

        public RenderCache(CalendarControl calendar)
        {
            _calendar = calendar;
        }

        public bool HasSelectedPeriod
        {
            get
            {
                // Asked once per cache lifetime; SelectedPeriod and SelectedRow rely on this
                // stored answer rather than checking CalculationData again.
                if (!_hasSelectedPeriod.HasValue)
                    _hasSelectedPeriod = _calendar.CalculationData.SelectedPeriod != null;
                return _hasSelectedPeriod.Value;
            }
        }

        public Period SelectedPeriod
        {
            get
            {
                // With no selection the field stays null, so this branch runs on every read, but
                // it only costs the already cached HasSelectedPeriod check.
                if (_selectedPeriod == null)
                    _selectedPeriod = HasSelectedPeriod
                                          ? _calendar.CalculationData.SelectedPeriod.Period
                                          : null;
                return _selectedPeriod;
            }
        }

        public RowHeader SelectedRow
        {
            get
            {
                // Same pattern as SelectedPeriod, taking the row header from the same selection.
                if (_selectedRow == null)
                    _selectedRow = HasSelectedPeriod
                                       ? _calendar.CalculationData.SelectedPeriod.RowHeader
                                       : null;
                return _selectedRow;
            }
        }

        public int NumberOfColumns
        {
            get
            {
                if (!_numberOfColumns.HasValue)
                    _numberOfColumns = _calendar.CalculationData.NumberOfColumns;
                return _numberOfColumns.Value;
            }
        }

        public Size NavigationArrowSize
        {
            get
            {
                if (!_navigationArrowSize.HasValue)
                    _navigationArrowSize = _calendar.RenderSettings.ColumnHeaderPainter.ArrowSize;
                return _navigationArrowSize.Value;
            }
        }

        public RowItemCollection Rows
        {
            get
            {
                if (_rows == null)
                    _rows = _calendar.Data.RowItems;
                return _rows;
            }
        }

        public Point MouseLocation
        {
            get
            {
                // A snapshot taken at first read; later mouse movement is not seen until
                // ClearCache runs. The same holds for MouseButtons below.
                if (!_mouseLocation.HasValue)
                    _mouseLocation = _calendar.CalculationData.Mouse.Location;
                return _mouseLocation.Value;
            }
        }

        public MouseButtons MouseButtons
        {
            get
            {
                if (!_mouseButtons.HasValue)
                    _mouseButtons = _calendar.CalculationData.Mouse.Buttons;
                return _mouseButtons.Value;
            }
        }

        public int RowHeight
        {
            get
            {
                if (!_rowHeight.HasValue)
                    _rowHeight = _calendar.RenderSettings.RowHeight;
                return _rowHeight.Value;
            }
        }

        public Rectangle DataArea
        {
            get
            {
                // Computed by the calculation engine. RenderEndDate, RowHeaderWidth,
                // NumberOfVisibleRows and IsAddRowVisible also call the engine, and caching limits
                // each of these calls to one per cache lifetime.
                if (!_dataArea.HasValue)
                    _dataArea = _calendar.CalculationEngine.GetDataArea();
                return _dataArea.Value;
            }
        }

        public Date RenderStartDate
        {
            get
            {
                if (_renderStartDate == null)
                    _renderStartDate = _calendar.Data.StartDate;
                return _renderStartDate;
            }
        }

        public Date RenderEndDate
        {
            get
            {
                if (_renderEndDate == null)
                    _renderEndDate = _calendar.CalculationEngine.GetEndDate();
                return _renderEndDate;
            }
        }

        public int MonthHeaderHeight
        {
            get
            {
                if (!_monthHeaderHeight.HasValue)
                    _monthHeaderHeight = _calendar.RenderSettings.MonthHeaderPainter.Height;
                return _monthHeaderHeight.Value;
            }
        }

        public int RowHeaderWidth
        {
            get
            {
                if (!_rowHeaderWidth.HasValue)
                    _rowHeaderWidth = _calendar.CalculationEngine.GetWidthRowHeader();
                return _rowHeaderWidth.Value;
            }
        }

        public int ColumnHeaderHeight
        {
            get
            {
                if (!_columnHeaderHeight.HasValue)
                    _columnHeaderHeight = _calendar.RenderSettings.ColumnHeaderPainter.Height;
                return _columnHeaderHeight.Value;
            }
        }

        public int ColumnWidth
        {
            get
            {
                if (!_columnWidth.HasValue)
                    _columnWidth = _calendar.RenderSettings.ColumnWidth;
                return _columnWidth.Value;
            }
        }

        public int TotalNumberOfRows
        {
            get
            {
                // Counts the cached Rows collection, so it reflects the row collection as it was
                // when Rows was first read.
                if (!_totalNumberOfRows.HasValue)
                    _totalNumberOfRows = Rows.Count;
                return _totalNumberOfRows.Value;
            }
        }

        public int NumberOfVisibleRows
        {
            get
            {
                if (!_numberOfVisibleRows.HasValue)
                    _numberOfVisibleRows = _calendar.CalculationEngine.GetNumberOfVisibleRows();
                return _numberOfVisibleRows.Value;
            }
        }

        public int MaximumDataAreaHeight
        {
            get
            {
                // Height left after the month and column headers. For example, a 600-pixel-high
                // calendar with a 40-pixel month header and a 30-pixel column header gives 530.
                // Both header heights come from this cache, so they share this value's lifetime.
                if (!_maximumDataAreaHeight.HasValue)
                    _maximumDataAreaHeight = _calendar.Height -
                                             MonthHeaderHeight -
                                             ColumnHeaderHeight;
                return _maximumDataAreaHeight.Value;
            }
        }

        public int TotalVisibleRowHeight
        {
            get
            {
                // For example, 12 visible rows of 20 pixels give 240.
                if (!_totalVisibleRowHeight.HasValue)
                    _totalVisibleRowHeight = NumberOfVisibleRows * RowHeight;
                return _totalVisibleRowHeight.Value;
            }
        }

        public int TotalRowHeight
        {
            get
            {
                // Height of all rows, visible or not; for example, 50 rows of 20 pixels give 1000.
                // Reads Rows.Count directly rather than TotalNumberOfRows, which gives the same
                // count from the same cached collection.
                if (!_totalRowHeight.HasValue)
                    _totalRowHeight = Rows.Count*RowHeight;
                return _totalRowHeight.Value;
            }
        }

        /// <summary>
        /// A method rather than a property, but cached the same way, so the date comparison runs
        /// once per cache lifetime.
        /// </summary>
        public bool IsTodayVisible()
        {
            if (!_isTodayVisible.HasValue)
            {
                var today = new Date(); 
                // Both bounds are inclusive: a range that starts or ends on this date counts as
                // showing it.
                _isTodayVisible = RenderStartDate <= today &&
                                  today <= RenderEndDate;
            }
            return _isTodayVisible.Value;
        }

        public bool IsAddRowVisible
        {
            get
            {
                if (!_isAddRowVisible.HasValue)
                    _isAddRowVisible = _calendar.CalculationEngine.IsAddRowIconVisible();
                return _isAddRowVisible.Value;
            }
        }

        public int FirstVisibleRow
        {
            get
            {
                if (!_firstVisibleRow.HasValue)
                    _firstVisibleRow = _calendar.CalculationData.FirstVisibleRow;
                return _firstVisibleRow.Value;
            }
        }

        public Rectangle AddRowIcon
        {
            get
            {
                if (!_addRowIcon.HasValue)
                    _addRowIcon = _calendar.CalculationData.RowHeader_AddRowIcon;
                return _addRowIcon.Value;
            }
        }

        /// <summary>
        /// Not cached: every call asks the live mouse state, so the result can disagree with the
        /// MouseLocation and MouseButtons values captured earlier.
        /// </summary>
        public bool IsMouseOver(Rectangle r, MouseButtonState buttonState)
        {
            return _calendar.CalculationData.Mouse.IsMouseOver(r, buttonState);
        }
    
        /// <summary>
        /// Resets every cached field, so the next read of each property goes back to the calendar.
        /// Until it is called, values from before a layout, data, selection or mouse change keep
        /// being returned. A new cached field must also be reset here, or it will keep its first
        /// value for the life of the cache.
        /// </summary>
        public void ClearCache()
        {
            _addRowIcon = null;
            _columnHeaderHeight = null;
            _columnWidth = null;
            _dataArea = null;
            _firstVisibleRow = null;
            _hasSelectedPeriod = null;
            _isAddRowVisible = null;
            _isTodayVisible = null;
            _maximumDataAreaHeight = null;
            _monthHeaderHeight = null;            
            _mouseLocation = null;
            _mouseButtons = null;            
            _navigationArrowSize = null;
            _numberOfColumns = null;
            _numberOfVisibleRows = null;
            _renderEndDate = null;
            _renderStartDate = null;
            _rowHeaderWidth = null;
            _rowHeight = null;
            _rows = null;
            _selectedPeriod = null;
            _selectedRow = null;
            _totalNumberOfRows = null;
            _totalRowHeight = null;
            _totalVisibleRowHeight = null;
        }
    }
}
