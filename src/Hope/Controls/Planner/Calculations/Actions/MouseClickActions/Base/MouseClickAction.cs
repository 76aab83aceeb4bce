/*
 * Common base for planner actions started by mouse clicks. It adds no behaviour.
 */
namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base
{
    public abstract class MouseClickAction : Action
    {
        protected MouseClickAction(CalendarControl planner) : base(planner)
        {
        }
    }
}
