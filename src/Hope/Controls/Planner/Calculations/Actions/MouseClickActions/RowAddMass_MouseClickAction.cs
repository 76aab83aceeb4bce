/*
 * A click action that raises the planner's OnAddRowMassClicked notification and finishes at once,
 * without tracking the mouse.
 */
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    public class RowAddMass_MouseClickAction : MouseClickAction
    {
        public RowAddMass_MouseClickAction(CalendarControl planner) : base(planner)
        {
        }

        public override void StartAction()
        {
            _planner.OnAddRowMassClicked();
            _isFinished = true;
        }
    }
}
