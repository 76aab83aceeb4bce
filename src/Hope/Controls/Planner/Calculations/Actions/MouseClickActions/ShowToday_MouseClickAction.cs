using System;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    /// <summary>
    /// A click on the show-today text makes the calendar start today.
    /// </summary>
    public class ShowToday_MouseClickAction : MouseClickAction
    {
        public ShowToday_MouseClickAction(CalendarControl planner) : base(planner)
        {
        }

        public override void StartAction()
        {
            _planner.Data.SetStartDay(DateTime.Today);
            PaintControl();
            _isFinished = true;
        }
    }
}
