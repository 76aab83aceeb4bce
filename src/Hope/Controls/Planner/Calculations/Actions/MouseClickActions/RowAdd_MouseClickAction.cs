/*
 * Planner mouse action for adding a row: starting it forwards to the planner's OnAddRowClicked and
 * marks itself finished at once.
 */
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    public class RowAdd_MouseClickAction : MouseClickAction
    {
        public RowAdd_MouseClickAction(CalendarControl planner) : base(planner)
        {
        }

        public override void StartAction()
        {
            _planner.OnAddRowClicked();
            _isFinished = true;
        }
    }
}
