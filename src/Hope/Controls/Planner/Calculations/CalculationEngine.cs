/*
 * Runs each planner calculation pass. Calculate updates the vertical scrollbar when flagged,
 * applies pending wheel movement, chooses the cursor from what lies under the pointer, then
 * dispatches input. A pending left or right click is mapped to a MouseClickAction by testing
 * screen regions in a fixed order, and actions still running after StartAction are kept in the
 * action collection; without a click, hover changes are reported to the planner as occupied-period
 * or row-header events. Key handling runs both from Calculate and straight from the keyboard's
 * KeyChanged event. The layout methods derive the data area, visible row count and end date from
 * the control size and render settings, and a resize resets them and moves the scrollbar.
 */
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Calculations.Actions;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.KeyActions;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.KeyActions.Base;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Images.Cursors;
using Dradavex.Logging;
using ColumnHeader = Dradavex.Hope.Controls.Planner.Calculations.Data.ColumnHeader;

namespace Dradavex.Hope.Controls.Planner.Calculations
{
    public class CalculationEngine
    {
        private readonly CalendarControl _planner;
        /// <summary>
        /// Click actions that did not finish inside StartAction, such as a period drag still in
        /// progress.
        /// </summary>
        private readonly ActionCollection _actions = new ActionCollection();
        /// <summary>
        /// Object under the pointer at the last hover check: an OccupiedPeriod, a RowHeaderPosition
        /// or null, compared so enter and leave notifications fire only on change.
        /// </summary>
        private object _mouseOver;
        /// <summary>
        /// Stored results of the layout methods, cleared together by ResetCalculations; each getter
        /// recomputes on every call and overwrites its value.
        /// </summary>
        private Size? _controlSize;
        private Rectangle? _dataArea;
        private bool? _isAddRowIconVisible;
        private int? _numberOfVisibleRows;
        private int? _widthRowHeader;
        private Date _endDate;

        public CalculationEngine(CalendarControl planner)
        {
            _planner = planner;
            _planner.CalculationData.Keyboard.KeyChanged += ProcessKeyboardActions;
            // A resize clears the stored layout values and moves the scrollbar to the new edge of
            // the data area.
            _planner.SizeChanged += delegate { ResetCalculations(); SetScrollbarBounds(); };
        }

        /// <summary>
        /// The order within a pass matters: the scrollbar range is set before wheel scrolling is
        /// checked against it, and the cursor is chosen before actions start, so a cursor set by a
        /// new action is the one that stays.
        /// </summary>
        public void Calculate(Graphics g)
        {
            if (_planner.CalculationData.ProcessScrollbar)
            {
                // The flag is cleared first so one request leads to exactly one scrollbar update.
                _planner.CalculationData.ProcessScrollbar = false;
                ProcessVerticalScrollbar();
            }
            UpdateScrollbarValueByWheelDelta();
            UpdateMouseCursor();
            ProcessActions();
        }

        private void UpdateScrollbarValueByWheelDelta()
        {
            if (_planner.CalculationData.Mouse.WheelDelta == 0)
            {
                return;
            }
            if (_planner.Data.VScrollBar.Enabled)
            {
                if (_planner.CalculationData.Mouse.IsMouseOverDataArea())
                {
                    // One wheel notch moves one row, and a positive delta lowers Value. Example: a
                    // delta of -2 × SingleMouseDeltaValue raises Value by 2. Integer division
                    // drops partial notches, and a result outside Minimum..Maximum is ignored
                    // rather than clamped, so Value stays put.
                    int newValue = _planner.Data.VScrollBar.Value - _planner.CalculationData.Mouse.WheelDelta/CalculationData.SingleMouseDeltaValue;
                    if (newValue >= _planner.Data.VScrollBar.Minimum && newValue <= _planner.Data.VScrollBar.Maximum)
                        _planner.Data.VScrollBar.Value = newValue;
                }
            }
            // The delta is consumed even when nothing scrolled, so old wheel input is never
            // applied in a later pass.
            _planner.CalculationData.Mouse.WheelDelta = 0;
        }

        public void SetScrollbarBounds()
        {
            // Puts the scrollbar 3 pixels right of the data area and 2 below its top, one column
            // wide and 2 pixels shorter than the data area.
            _planner.Data.VScrollBar.Bounds =
                new Rectangle(
                    GetDataArea().Right + 3,
                    GetDataArea().Top + 2,
                    _planner.RenderSettings.ColumnWidth,
                    GetDataArea().Height - 2);
        }

        public void ProcessVerticalScrollbar()
        {
            // Non-interactive planners never have their scrollbar changed here.
            if (!_planner.IsInteractive)
            {
                return;
            }

            // The scrollbar is disabled when every row fits, and goes back to the first row;
            // interactive planners count one extra row for the add icon.
            if (GetNumberOfVisibleRows() > _planner.Data.RowItems.Count)
            {
                _planner.Data.VScrollBar.Value = _planner.Data.VScrollBar.Minimum;
                _planner.Data.VScrollBar.Enabled = false;
                return;
            }

            SetScrollbarBounds();
            // Division binds before subtraction, so Maximum is the row count minus the rows that
            // fit plus one. Example: 30 rows, a 400-pixel data area and 20-pixel rows give 30 - 20
            // + 1 = 11.
            _planner.Data.VScrollBar.Maximum = _planner.Data.RowItems.Count - GetDataArea().Height /
                                               _planner.RenderSettings.RowHeight + 1;
            // Value is pulled back down when the range has shrunk, for example after rows were
            // removed.
            if (_planner.Data.VScrollBar.Value > _planner.Data.VScrollBar.Maximum)
            {
                _planner.Data.VScrollBar.Value = _planner.Data.VScrollBar.Maximum;
            }

            _planner.Data.VScrollBar.Enabled = true;
        }

        public bool IsMaximumScrollbarValue()
        {
            // True when scrolled to the last position; IsAddRowIconVisible relies on it.
            return _planner.Data.VScrollBar.Maximum == _planner.Data.VScrollBar.Value;
        }

        private void UpdateMouseCursor()
        { 
            // While a button is held the cursor is left as it is, so a running action's cursor,
            // such as VSplit during period selection, stays.
            if (_planner.CalculationData.Mouse.Buttons != MouseButtons.None)
            {
                return;
            }
            // Regions are tested in order and the first hit wins, so a point inside overlapping
            // regions gets the earlier region's cursor.
            if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.MonthHeader.Headers.GetBounds(),MouseButtonState.NoButton))
            {
                _planner.Cursor = Cursors.Hand;
            }
			else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.ColumnHeader.Columns.GetBounds(),MouseButtonState.NoButton))
			{
				_planner.Cursor = MouseCursor.GetCursor(MouseCursors.ArrowDown);
			}
            else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.ColumnHeader.LeftArrow, MouseButtonState.NoButton))
            {
                _planner.Cursor = Cursors.Default;
            }
            else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.ColumnHeader.RightArrow, MouseButtonState.NoButton))
            {
                _planner.Cursor = Cursors.Default;
            }
            else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.OccupiedPeriods))
            {
				if (_planner.Data.ReservationsLocked)
				{
					_planner.Cursor = Cursors.Default;
				}
				else
				{
					// Over an occupied period the cursor shows the possible drag: SizeWE on its
					// first or last column, SizeAll elsewhere, and Default when no column is found
					// or reservations are locked. A one-column period matches the end-date test
					// first.
					OccupiedPeriod period = _planner.CalculationData.OccupiedPeriods.GetByPoint(_planner.CalculationData.Mouse.Location);
					ColumnHeader columnHeader = _planner.CalculationData.ColumnHeader.Columns.GetByX(_planner.CalculationData.Mouse.Location.X);
                    if (columnHeader != null)
                    {
                        if (columnHeader.Date == period.Period.EndDate)
                        {
                            _planner.Cursor = Cursors.SizeWE;
                            return;
                        }

                        if (columnHeader.Date == period.Period.StartDate)
                        {
                            _planner.Cursor = Cursors.SizeWE;
                            return;
                        }

                        _planner.Cursor = Cursors.SizeAll;
                    }
                    else
                    {
                        _planner.Cursor = Cursors.Default;
                    }
				}
            }
            else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.RowHeaderPositions))
            {
                _planner.Cursor = Cursors.Hand;
            }
            else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.MonthHeader.ShowTodayArea,MouseButtonState.NoButton))
            {
                _planner.Cursor = Cursors.Hand;
            }
            else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.RowHeader_AddRowIcon, MouseButtonState.NoButton))
            {
                _planner.Cursor = Cursors.Hand;
            }
            else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.RowHeader_AddRowMassIcon, MouseButtonState.NoButton))
            {
                _planner.Cursor = Cursors.Hand;
            }
            else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.TwitterRectangle, MouseButtonState.NoButton))
            {
                _planner.Cursor = Cursors.Hand;
            }
            else
            {
                _planner.Cursor = Cursors.Default;
            }
        }

        #region Actions

        private void ProcessActions()
        {
            // Finished actions are cleaned out before new input is handled.
            _actions.CleanUp();
            ProcessMouseActions();
            ProcessKeyboardActions();
        }

        private void ProcessKeyboardActions()
        {
            if (_planner.CalculationData.Keyboard.KeysToProcess)
            {
                // Cleared before the action starts, so a key is handled only once even though this
                // method runs from both KeyChanged and Calculate.
                _planner.CalculationData.Keyboard.KeysToProcess = false;
                KeyAction action = null;
                // Only Delete maps to an action; any other key is consumed and ignored.
                switch (_planner.CalculationData.Keyboard.Key)
                {
                    case Keys.Delete:
                        action = new DeleteKeyAction(_planner);
                        break;
                }

                if (action != null)
                {
                    action.StartAction();
                }
            }
        }

        private void ProcessMouseActions()
        {
            // A right click always starts the context-menu action, wherever the pointer is.
            if (_planner.CalculationData.Mouse.ButtonToProcess && _planner.CalculationData.Mouse.Buttons == MouseButtons.Right)
            {
                _planner.CalculationData.Mouse.ButtonToProcess = false;
                MouseClickAction action = new ContextMenu_MouseClickAction(_planner);
                action.StartAction();
                if (!action.IsFinished)
                    _actions.Add(action);
            }
            else if (_planner.CalculationData.Mouse.ButtonToProcess && _planner.CalculationData.Mouse.Buttons == MouseButtons.Left)
            {
                // ButtonToProcess is consumed at once so one click starts at most one action.
                _planner.CalculationData.Mouse.ButtonToProcess = false;
                MouseClickAction action = null;
                // Left-click targets are tested in priority order, and a hit on the column headers
                // or on the free data area both start a period selection, whose own row-item
                // lookup then decides its behaviour.
                if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.TwitterRectangle,MouseButtonState.Ignore))
                {
                    action = new Twitter_MouseClickAction(_planner);
                }
                else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.OccupiedPeriods))
                {
                    action = new OccupiedData_MouseClickAction(_planner,_planner.Data.ReservationsLocked);
                }
                else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.ColumnHeader.Columns.GetBounds(),MouseButtonState.Ignore))
                {
                    action = new PeriodSelection_MouseClickAction(_planner);
                }
                else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.RowHeaderPositions))
                {
                    action = new RowHeader_MouseClickAction(_planner);
                }
                else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.RowHeader_AddRowIcon,
                    MouseButtonState.LeftButton))
                {
                    action = new RowAdd_MouseClickAction(_planner);
                }
                else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.RowHeader_AddRowMassIcon,
                    MouseButtonState.LeftButton))
                {
                    action = new RowAddMass_MouseClickAction(_planner);
                }
                else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.MonthHeader.Headers.GetBounds(), MouseButtonState.Ignore))
                {
                    action = new MonthHeaderMonthText_MouseClickAction(_planner);
                }
                else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.ColumnHeader.LeftArrow, MouseButtonState.Ignore))
                {
                    action = new MonthHeaderArrowLeft_MouseClickAction(_planner);
                }
                else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.ColumnHeader.RightArrow, MouseButtonState.Ignore))
                {
                    action = new MonthHeaderArrowRight_MouseClickAction(_planner);
                }
                else if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.MonthHeader.ShowTodayArea, MouseButtonState.Ignore))
                {
                    action = new ShowToday_MouseClickAction(_planner);
                }
                else if (_planner.CalculationData.Mouse.IsMouseOverDataArea())
                {
                    action = new PeriodSelection_MouseClickAction(_planner);
                }

                // A click on none of these regions starts nothing.
                if (action != null)
                {
                    action.StartAction();
                    if (!action.IsFinished)
                        _actions.Add(action);
                }
            }
            else
            {
                Point point = _planner.CalculationData.Mouse.Location;
                // At the same point an occupied period wins over a row header.
                object newMouseOver = _planner.CalculationData.OccupiedPeriods.GetByPoint(point);
                if (newMouseOver == null)
                {
                    newMouseOver = _planner.CalculationData.RowHeaderPositions.GetByPoint(point);
                }
                // Notifications fire only when the hovered object changes, and leaving one kind
                // sends a null notification for it. Example: moving from a row header onto an
                // occupied period raises the occupied-data event and then
                // OnRowHeaderMouseOver(null).
                if (newMouseOver != _mouseOver)
                {
                    if (newMouseOver is OccupiedPeriod)
                    {
                        _planner.OnOccupiedDataMouseOver((newMouseOver as OccupiedPeriod).RowHeader,
                                                         (newMouseOver as OccupiedPeriod).Period);
                        if (_mouseOver is RowHeaderPosition)
                        {
                            _planner.OnRowHeaderMouseOver(null);
                        }
                    }
                    else if (newMouseOver is RowHeaderPosition)
                    {
                        _planner.OnRowHeaderMouseOver((newMouseOver as RowHeaderPosition).RowHeader);
                        if (_mouseOver is OccupiedPeriod)
                        {
                            _planner.OnOccupiedDataMouseOver(null, null);
                        }
                    }
                    else
                    {
                        if (_mouseOver is OccupiedPeriod)
                        {
                            _planner.OnOccupiedDataMouseOver(null, null);
                        }
                        else if (_mouseOver is RowHeaderPosition)
                        {
                            _planner.OnRowHeaderMouseOver(null);
                        }
                    }
                    _mouseOver = newMouseOver;
                }
            }
        }

        #endregion

        #region Rectangles

        /// <summary>
        /// Clears every stored layout value; the resize handler calls this before repositioning the
        /// scrollbar.
        /// </summary>
        public void ResetCalculations()
        {
            _controlSize = null;
            _dataArea = null;
            _isAddRowIconVisible = null;
            _numberOfVisibleRows = null;
            _widthRowHeader = null;
            _endDate = null;
        }

        public Size GetControlSize()
        {
            // Space left for columns and rows after the row header, the scrollbar and both header
            // painters.
            int width = (_planner.Width - GetWidthRowHeader() - _planner.RenderSettings.VScrollbarWidth);
            int height = (_planner.Height - _planner.RenderSettings.ColumnHeaderPainter.Height - _planner.RenderSettings.MonthHeaderPainter.Height);

			// The remainder is cut off so whole columns and rows fit; a zero ColumnWidth or
			// RowHeight throws DivideByZeroException. Example: Width 1000, header 140 and
			// scrollbar 20 leave 840; with 50-pixel columns 840 % 50 = 40, giving width 960.
			int newWidth = _planner.Width  - (width % _planner.RenderSettings.ColumnWidth);
			int newHeight = _planner.Height - (height % _planner.RenderSettings.RowHeight);

            _controlSize = new Size(newWidth, newHeight);
            return _controlSize.Value;
        }

        public Rectangle GetDataArea()
        {
            var r = new Rectangle();
            // The data area starts right of the row header and below both headers, and ends before
            // the scrollbar inside the trimmed control size.
            r.X = GetWidthRowHeader();
            r.Y = _planner.RenderSettings.ColumnHeaderPainter.Height + _planner.RenderSettings.MonthHeaderPainter.Height;
            r.Width = GetControlSize().Width - _planner.RenderSettings.VScrollbarWidth - r.X;
            r.Height = GetControlSize().Height - r.Y;
            _dataArea = r;
            return _dataArea.Value;
        }

        public bool IsAddRowIconVisible()
        {
            // The add-row icon shows when scrolled to the bottom, or when the scrollbar is
            // disabled because all rows fit.
            if (_planner.CalculationEngine.IsMaximumScrollbarValue())
            {
                return true;
            }
            _isAddRowIconVisible = !_planner.Data.VScrollBar.Enabled;
            return _isAddRowIconVisible.Value;
        }

        public int GetNumberOfVisibleRows()
        {
            Rectangle DataArea = GetDataArea();
            // Rows that fit, capped at the row count plus one extra row for the add icon on
            // interactive planners. Example: 400 / 20 = 20 fit, but 5 rows on an interactive
            // planner give 6, and since 6 > 5 ProcessVerticalScrollbar disables the scrollbar.
            int numberOfVisibleRows = DataArea.Height / _planner.RenderSettings.RowHeight;
            int actualNumberOfRows = _planner.Data.RowItems.Count;
            if (_planner.IsInteractive) 
            {
                actualNumberOfRows++;
            }
            if (numberOfVisibleRows > actualNumberOfRows)
            {
                numberOfVisibleRows = actualNumberOfRows;
            }
            Log.Debug<CalculationEngine>("NumberOfVisibleRows: " + numberOfVisibleRows);
            _numberOfVisibleRows = numberOfVisibleRows;
            return _numberOfVisibleRows.Value;
        }

        public int GetWidthRowHeader()
        {
            // The row-header width is the fixed value 140 and does not depend on any setting.
            _widthRowHeader = 140;
            return _widthRowHeader.Value;
        }

        public Date GetEndDate()
        {
            Rectangle DataArea = GetDataArea();
            // The last column that fits is one less than the count of whole columns. Example: an
            // 840-pixel data area with 30-pixel columns holds 28 columns, so the end date is
            // StartDate offset by 27.
            int columnCount = DataArea.Width / _planner.RenderSettings.ColumnWidth - 1;
            _endDate = new Date(_planner.Data.StartDate, columnCount);
            return _endDate;
        }

        #endregion
    }
}
