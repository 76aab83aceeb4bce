/*
 * When its key is processed, asks the planner to delete the reservation of the selected occupied
 * period by that period's identifier; with no selection it does nothing.
 */
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.KeyActions.Base;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.KeyActions
{
    public class DeleteKeyAction : KeyAction
    {
        public DeleteKeyAction(CalendarControl planner) : base(planner)
        {
        }

        protected override void ProcessKey()
        {
            if (_planner.CalculationData.SelectedOccupiedPeriod != null)
            {
                _planner.OnDeleteReservation(_planner.CalculationData.SelectedOccupiedPeriod.Period.Identifier);
            }
        }
    }
}
