/*
 * Implements a mouse drag that selects a date range on the planner. StartAction hooks the mouse
 * location and button events, anchors the selection at the column under the pointer and records
 * the row item there. Each move rebuilds the shared SelectedPeriod in CalculationData so it runs
 * from the earlier to the later of the anchor and the hovered column. On the next button change
 * both handlers are detached and the selection is reported as a row-selected event, for the
 * clicked row or for a row chosen among those free in the period. Finish then clears the
 * selection, marks the action finished and repaints.
 */
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Forms;
using Dradavex.Internationalization;
using ColumnHeader = Dradavex.Hope.Controls.Planner.Calculations.Data.ColumnHeader;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    public class PeriodSelection_MouseClickAction : MouseClickAction
    {
        /// <summary>
        /// Column under the pointer when the drag started and the fixed end of the selection; it
        /// stays null when StartAction found no column, which makes the move handler return at
        /// once.
        /// </summary>
        private ColumnHeader _clickedColumn;
        /// <summary>
        /// Column the current selection was last built for, so moving within the same column does
        /// not replace SelectedPeriod again.
        /// </summary>
        private ColumnHeader _previousSelectedColumn;
        /// <summary>
        /// Row item under the pointer at the press, or null when no row was hit; this picks between
        /// the single-row path and the column path on release.
        /// </summary>
        private RowItem _rowItem;

        public PeriodSelection_MouseClickAction(CalendarControl planner)
            : base(planner)
        {
        }

        public override void StartAction()
        {
            // From here the drag is driven by these mouse events rather than by later calculation
            // passes; Mouse_MouseButtonsChanged removes both handlers again.
            _planner.CalculationData.Mouse.MouseLocationChanged += Mouse_MouseLocationChanged;
            _planner.CalculationData.Mouse.MouseButtonsChanged += Mouse_MouseButtonsChanged;
            ColumnHeader clickedColumn = _planner.CalculationData.ColumnHeader.Columns.GetByX(_planner.CalculationData.Mouse.Location.X);
            if (clickedColumn != null)
            {
                _rowItem = _planner.Data.RowItems.GetRowItem(_planner, _planner.CalculationData.Mouse.Location);
                _clickedColumn = clickedColumn;
                _previousSelectedColumn = _clickedColumn;
                _planner.Cursor = Cursors.VSplit;
                // A plain click selects a single column, shown by a null end date.
                _planner.CalculationData.SelectedPeriod = new SelectedPeriod(_clickedColumn.Date.Clone(), null,
                                                                             GetSelectedRowHeader());
                // Clearing SelectedOccupiedPeriod leaves the new SelectedPeriod as the only
                // selection held in CalculationData.
                _planner.CalculationData.SelectedOccupiedPeriod = null;
            }
            else
            {
                // With no column at the pointer's X the action ends immediately, and the engine
                // only keeps actions that are still unfinished after StartAction.
                Finish();
            }
        }

        /// <summary>
        /// Header of the row hit at the press, or null for a column-wide selection.
        /// </summary>
        private RowHeader GetSelectedRowHeader()
        {
            if (_rowItem != null)
            {
                return _rowItem.Header;
            }
            return null;
        }

        private void Mouse_MouseLocationChanged()
        {
            if (_clickedColumn == null)
            {
                return;
            }

            ColumnHeader columnHeader = _planner.CalculationData.ColumnHeader.Columns.GetByX(_planner.CalculationData.Mouse.Location.X);
            if (columnHeader != null)
            {
                // The selection is rebuilt only when the pointer crosses into a different column.
                if (_previousSelectedColumn == null || _previousSelectedColumn.Date != columnHeader.Date)
                {
                    // Start is always the earlier date. Example: anchor on the 10th; hovering the
                    // 7th gives 7 to 10, the 12th gives 10 to 12, and back on the 10th gives 10
                    // with no end.
                    if (columnHeader.Date < _clickedColumn.Date)
                    {
                        _planner.CalculationData.SelectedPeriod = new SelectedPeriod(columnHeader.Date, _clickedColumn.Date,
                                                                                     GetSelectedRowHeader());
                    }
                    else if (columnHeader.Date == _clickedColumn.Date)
                    {
                        _planner.CalculationData.SelectedPeriod = new SelectedPeriod(_clickedColumn.Date, null,
                                                                                     GetSelectedRowHeader());
                    }
                    else
                    {
                        _planner.CalculationData.SelectedPeriod = new SelectedPeriod(_clickedColumn.Date, columnHeader.Date,
                                                                                     GetSelectedRowHeader());
                    }
                    _previousSelectedColumn = columnHeader;
                }
            }
        }

        private void Mouse_MouseButtonsChanged()
        {
            // Any button change, normally the release, ends the drag, so the handlers go first and
            // no later move can alter the selection.
            _planner.CalculationData.Mouse.MouseLocationChanged -= Mouse_MouseLocationChanged;
            _planner.CalculationData.Mouse.MouseButtonsChanged -= Mouse_MouseButtonsChanged;
            // A null selection means nothing was chosen, so the action finishes without raising
            // anything.
            if (_planner.CalculationData.SelectedPeriod == null)
            {
                Finish();
                return;
            }

            // Without a row item there is no row to report directly, so one is looked up among the
            // free rows.
            if (_rowItem == null)
            {
                HandleColumnSelection();
            }
            else
            {
                HandleSingleRowItemSelection();
                // Restores the default cursor in place of the VSplit cursor set in StartAction.
                _planner.Cursor = Cursors.Default;
            }
            Finish();
        }

        private void HandleSingleRowItemSelection()
        {
            // The row is reported only when none of its occupied periods overlaps the selection;
            // otherwise the release does nothing beyond Finish.
            if (!_rowItem.Data.OccupiedPeriods.HasOverlap(_planner.CalculationData.SelectedPeriod.Period))
            {
                RaiseRowItemSelectedEvent(GetSelectedRowHeader());
            }
        }

        private void HandleColumnSelection()
        {
            // Rows free for the whole selected period decide the outcome: several open a pick-one
            // dialog with a localized prompt, exactly one is used directly, and none raises
            // nothing.
            System.Collections.Generic.List<RowHeader> availableRowHeaders =
                _planner.Data.RowItems.GetAvailableRowHeadersForPeriod(_planner.CalculationData.SelectedPeriod.Period);
            if (availableRowHeaders.Count > 1)
            {
                var form = new SingleItemSelectionForm<RowHeader>(Translator.Get(ControlText.Calendar, "Form.AvailableRoomsChooseOne"));
                form.Initialize(_planner, availableRowHeaders);
                // Cancelling the dialog raises no event.
                if (form.ShowDialog(_planner) == DialogResult.OK)
                {
                    RaiseRowItemSelectedEvent(form.SelectedItem);
                }
            }
            else if (availableRowHeaders.Count == 1)
            {
                RaiseRowItemSelectedEvent(availableRowHeaders[0]);
            }
        }

        private void RaiseRowItemSelectedEvent(RowHeader rowHeader)
        {
            // The planner receives the chosen row header with the selected period, and each
            // reported selection increments the Config counter once.
            _planner.OnRowItemSelectedForPeriod(rowHeader, _planner.CalculationData.SelectedPeriod.Period);
            Config.NumberOfReservationsCreatedWithCalendar++;
        }

        private void Finish()
        {
            // SelectedPeriod is cleared before the repaint so the highlight disappears, and
            // _isFinished tells the engine the action is done.
            _planner.CalculationData.SelectedPeriod = null;
            _isFinished = true;
            PaintControl();
        }
    }
}
