/*
 * Handles a click on a planner row header: it finds the header under the current mouse location
 * and raises the planner's row-header click with it, all within one StartAction call.
 */
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    public class RowHeader_MouseClickAction : MouseClickAction
    {
        public RowHeader_MouseClickAction(CalendarControl planner) : base(planner)
        {
        }

        public override void StartAction()
        {
            // The row header is looked up from the mouse position stored in the shared calculation
            // data.
            Data.RowHeaderPosition rowHeaderPosition = _planner.CalculationData.RowHeaderPositions.GetByPoint(_planner.CalculationData.Mouse.Location);

            _planner.OnRowHeaderClicked(rowHeaderPosition.RowHeader);

            // Set inside StartAction, so the action ends in the same call that starts it.
            _isFinished = true;
        }
    }
}
