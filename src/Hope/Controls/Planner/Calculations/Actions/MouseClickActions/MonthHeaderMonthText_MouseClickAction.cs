using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;
using Dradavex.Hope.Controls.Planner.Calculations.Data;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    /// <summary>
    /// A click on a month's name makes the calendar start on the first day of that month.
    /// </summary>
    public class MonthHeaderMonthText_MouseClickAction : MouseClickAction
    {
        public MonthHeaderMonthText_MouseClickAction(CalendarControl planner) : base(planner)
        {
        }

        public override void StartAction()
        {
            MonthHeader header = _planner.CalculationData.MonthHeader.Headers.GetByPoint(_planner.CalculationData.Mouse.Location);
            if (header != null)
            {
                _planner.Data.SetStartDay(new System.DateTime(header.Year, header.Month, 1));
                PaintControl();
            }
            _isFinished = true;
        }
    }
}
