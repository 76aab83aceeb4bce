/*
 * Handles a mouse press on a booked period in the planner and turns the drag that follows into a
 * move or a resize of that period. StartAction records the period under the mouse, copies of its
 * dates and row, and the clicked column, then picks a mode: resize the end, resize the start, or
 * move. Each mouse move calls UpdatePeriod, which changes the period in place by the number of
 * days and the row crossed since the last change. The next button change ends the action: with no
 * change it counts as a click, otherwise Period.OnUpdated commits and a false result puts the
 * saved originals back. The dragged period is shared through CalculationData.PeriodMoving, and
 * StartAction must run first because it attaches the mouse handlers that the button handler
 * detaches.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using ColumnHeader = Dradavex.Hope.Controls.Planner.Calculations.Data.ColumnHeader;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    public class OccupiedData_MouseClickAction : MouseClickAction
    {
        #region Mode enum

        /// <summary>
        /// Chosen once in StartAction from the column that was clicked, and fixed for the rest of
        /// the drag.
        /// </summary>
        private enum Mode
        {
            Move,
            ChangeStartDate,
            ChangeEndDate
        }

        #endregion

        #region MoveType enum

        /// <summary>
        /// Starts as All. With Control held, the first drag of more than one row height vertically,
        /// or one column width horizontally, limits the move to rows or to columns. Nothing in this
        /// class sets it back to All.
        /// </summary>
        private enum MoveType
        {
            All,
            Columns,
            Rows
        }

        #endregion

        private ColumnHeader _clickedColumn;
        /// <summary>
        /// Set by UpdatePeriod the first time the mouse reaches another column or row. It decides
        /// whether releasing the button is a plain click or a commit.
        /// </summary>
        private bool _isChanged;
        private Mode _mode;
        private MoveType _moveType;
        /// <summary>
        /// These originals are kept as separate Date instances, so the restore after a failed
        /// OnUpdated gets the values from before the drag even though the period's own dates are
        /// shifted during it.
        /// </summary>
        private Date _originalEndDate;
        private RowItem _originalRowItem;
        private Date _originalStartDate;
        /// <summary>
        /// The column the period was last adjusted to. Day differences are measured from it, not
        /// from the first click. For example, a click on the 10th and a move to the 12th shifts the
        /// period by +2, and a further move to the 13th shifts it by only +1.
        /// </summary>
        private ColumnHeader _previousSelectedColumn;
        /// <summary>
        /// Used only for the Control-key check, which compares the total distance from this point
        /// with one row height or one column width.
        /// </summary>
        private Point _startLocation;
        /// <summary>
        /// When true, the cursor is not changed, mouse moves are ignored and nothing is committed.
        /// A click on the period that is already selected still raises its click event.
        /// </summary>
        private readonly bool _isLocked;

        public OccupiedData_MouseClickAction(CalendarControl planner, bool isLocked) : base(planner)
        {
            _isLocked = isLocked;
        }

        /// <summary>
        /// Stored on the planner's CalculationData instead of in this action. It is cleared there
        /// after a commit.
        /// </summary>
        public OccupiedPeriod PeriodMoving
        {
            get { return _planner.CalculationData.PeriodMoving; }
            set { _planner.CalculationData.PeriodMoving = value; }
        }

        /// <summary>
        /// The handlers are attached before the period is read. GetByPoint's result is used right
        /// away without a null check.
        /// </summary>
        public override void StartAction()
        {
            _planner.CalculationData.Mouse.MouseLocationChanged += Mouse_MouseLocationChanged;
            _planner.CalculationData.Mouse.MouseButtonsChanged += Mouse_MouseButtonsChanged;

            PeriodMoving = _planner.CalculationData.OccupiedPeriods.GetByPoint(_planner.CalculationData.Mouse.Location);
            _originalStartDate = new Date(PeriodMoving.Period.StartDate);
            _originalEndDate = new Date(PeriodMoving.Period.EndDate);
            _originalRowItem = PeriodMoving.Period.ParentRow;
            _startLocation = _planner.CalculationData.Mouse.Location;
            _clickedColumn =
                _planner.CalculationData.ColumnHeader.Columns.GetByX(_planner.CalculationData.Mouse.Location.X);
            _previousSelectedColumn = _clickedColumn;

            SetMouseCursor();

            // The end date is tested before the start date, so a column matching both dates
            // resizes the end.
            if (_clickedColumn.Date == _originalEndDate)
            {
                _mode = Mode.ChangeEndDate;
            }
            else if (_clickedColumn.Date == _originalStartDate)
            {
                _mode = Mode.ChangeStartDate;
            }
            else
            {
                _mode = Mode.Move;
            }
        }

        /// <summary>
        /// Uses the same column tests as the mode choice, against the period's current dates. At
        /// this point those dates still equal the originals, so the cursor matches the mode that
        /// follows: left-right arrows for a resize, four-way arrows for a move.
        /// </summary>
        private void SetMouseCursor()
        {
            if (_isLocked)
            {
                return;
            }

            if (_clickedColumn.Date == PeriodMoving.Period.EndDate)
            {
                _planner.Cursor = Cursors.SizeWE;
            }
            else if (_clickedColumn.Date == PeriodMoving.Period.StartDate)
            {
                _planner.Cursor = Cursors.SizeWE;
            }
            else
            {
                _planner.Cursor = Cursors.SizeAll;
            }
        }

        private void Mouse_MouseLocationChanged()
        {
            if (_isLocked)
            {
                return;
            }
            UpdatePeriod();
        }

        /// <summary>
        /// Any change of mouse buttons ends the action. It runs once, and it detaches both handlers
        /// whichever branch it takes.
        /// </summary>
        private void Mouse_MouseButtonsChanged()
        {
            // Captured here because PeriodMoving is set to null in the commit branch, while the
            // selection fallback below still needs the period.
            OccupiedPeriod periodMoving = PeriodMoving;
            // No column or row change happened. If the period is already the selection this is a
            // click on it; otherwise it becomes the selection, unless locked.
            if (!_isChanged)
            {
                if (_planner.CalculationData.SelectedOccupiedPeriod != null &&
                    _planner.CalculationData.SelectedOccupiedPeriod.IsSameData(PeriodMoving))
                {
                    _planner.OnSelectedOccupiedPeriodMouseClicked(PeriodMoving.RowHeader, PeriodMoving.Period);
                }
                else if (!_isLocked)
                {
                    _planner.CalculationData.SelectedOccupiedPeriod = PeriodMoving;
                }
            }
            else if (!_isLocked)
            {
                // Applies the final mouse position once more before committing.
                UpdatePeriod();

                switch (_mode)
                {
                    case Mode.ChangeEndDate:
                        // One counter per mode, so a single drag adds to exactly one of the three
                        // counters.
                        Config.NumberOfReservationsEnddateChangedWithCalendar++;
                        break;
                    case Mode.ChangeStartDate:
                        Config.NumberOfReservationsStartdateChangedWithCalendar++;
                        break;
                    case Mode.Move:
                        Config.NumberOfReservationsMovedWithCalendar++;
                        break;
                }

                // OnUpdated decides whether the new dates and row are kept. When it returns false,
                // the dates and the parent row are set back to the copies taken in StartAction.
                bool result = PeriodMoving.Period.OnUpdated();
                if (!result)
                {
                    PeriodMoving.Period.StartDate = _originalStartDate;
                    PeriodMoving.Period.EndDate = _originalEndDate;
                    PeriodMoving.Period.ParentRow = _originalRowItem;
                }

                _planner.CalculationData.PeriodMoving = null;
            }

            _planner.CalculationData.Mouse.MouseLocationChanged -= Mouse_MouseLocationChanged;
            _planner.CalculationData.Mouse.MouseButtonsChanged -= Mouse_MouseButtonsChanged;

            // Whichever branch ran, a period still ends up selected when no selection existed.
            if (_planner.CalculationData.SelectedOccupiedPeriod == null)
            {
                _planner.CalculationData.SelectedOccupiedPeriod = periodMoving;
            }

            _planner.Cursor = Cursors.Default;
            // Marks the action finished, so the planner can move on to the next action.
            _isFinished = true;
        }

        /// <summary>
        /// Reads the column and row under the mouse. It acts only when one of them differs from the
        /// last applied column or from the period's current row, and then adjusts the period
        /// according to the mode.
        /// </summary>
        private void UpdatePeriod()
        {
            // Go through each column and see if the mouse hovers over it
            ColumnHeader currentColumn =
                _planner.CalculationData.ColumnHeader.Columns.GetByX(_planner.CalculationData.Mouse.Location.X);

            RowHeaderPosition rowHeaderPosition =
                _planner.CalculationData.RowHeaderPositions.GetByY(_planner.CalculationData.Mouse.Location.Y);

            // The mouse is outside the grid horizontally or vertically, so the period stays where
            // it is.
            if (currentColumn != null && rowHeaderPosition != null)
            {
                if (_previousSelectedColumn.Date != currentColumn.Date ||
                    rowHeaderPosition.RowHeader.Identifier != PeriodMoving.RowHeader.Identifier)
                {
                    // Changed	
                    _isChanged = true;

                    // Date subtraction gives whole days. It can be negative when the mouse moves
                    // left.
                    int daysDifference = currentColumn.Date - _previousSelectedColumn.Date;

                    switch (_mode)
                    {
                        case Mode.Move:
                            // The Control check runs only while no direction has been chosen yet.
                            if (_planner.CalculationData.Keyboard.IsControlKeyPressed && _moveType == MoveType.All)
                            {
                                int xDifference = Math.Abs(_startLocation.X - _planner.CalculationData.Mouse.Location.X);
                                int yDifference = Math.Abs(_startLocation.Y - _planner.CalculationData.Mouse.Location.Y);

                                if (yDifference > _planner.RenderSettings.RowHeight)
                                {
                                    // More than a row height vertical moved with CTRL pressed. Don't take start or end date changes into account.
                                    _moveType = MoveType.Rows;
                                }
                                else if (xDifference > _planner.RenderSettings.ColumnWidth)
                                {
                                    // More than a column width horizontal moved with CTRL pressed. Don't take row changes into account.
                                    _moveType = MoveType.Columns;
                                }
                            }

                            if (_moveType == MoveType.All || _moveType == MoveType.Columns)
                            {
                                if (daysDifference != 0)
                                {
                                    // Both ends shift by the same number of days, so the length of
                                    // the period is kept.
                                    PeriodMoving.Period.EndDate.AddDays(daysDifference);
                                    PeriodMoving.Period.StartDate.AddDays(daysDifference);
                                }
                            }

                            if (_moveType == MoveType.All || _moveType == MoveType.Rows)
                            {
                                // Kamer is anders -> updaten
                                if (PeriodMoving.RowHeader.Identifier != rowHeaderPosition.RowHeader.Identifier)
                                {
                                    // The new parent row is looked up by the header identifier
                                    // under the mouse. The period's RowHeader then follows it, so
                                    // the comparison above sees the new row on later moves.
                                    PeriodMoving.Period.ParentRow = _planner.Data.RowItems.FindById(rowHeaderPosition.RowHeader.Identifier);
                                    PeriodMoving.RowHeader = PeriodMoving.Period.ParentRow.Header;
                                }
                            }
                            break;
                        case Mode.ChangeEndDate:
                            // A resize that would make the end reach or pass the start is undone,
                            // so a booking always keeps at least one night; the previous column
                            // then stays where the end still is.
                            PeriodMoving.Period.EndDate.AddDays(daysDifference);

                            if (PeriodMoving.Period.EndDate <= PeriodMoving.Period.StartDate)
                            {
                                PeriodMoving.Period.EndDate.AddDays(-daysDifference);
                                return;
                            }
                            break;
                        case Mode.ChangeStartDate:
                            PeriodMoving.Period.StartDate.AddDays(daysDifference);

                            if (PeriodMoving.Period.StartDate >= PeriodMoving.Period.EndDate)
                            {
                                PeriodMoving.Period.StartDate.AddDays(-daysDifference);
                                return;
                            }
                            break;
                    }

                    // Reached only after a change was applied. A resize that was undone returns
                    // earlier, so it leaves the reference column unchanged.
                    _previousSelectedColumn = currentColumn;
                }
            }
        }
    }
}
