namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    /// <summary>
    /// Moves the calendar one day back, repeating while the left button is held, like its right
    /// arrow sibling.
    /// </summary>
    public class MonthHeaderArrowLeft_MouseClickAction : MonthHeaderArrowRight_MouseClickAction
    {
        public MonthHeaderArrowLeft_MouseClickAction(CalendarControl planner)
            : base(planner)
        {
        }

        protected override int DaysPerStep { get { return -1; } }
    }
}
