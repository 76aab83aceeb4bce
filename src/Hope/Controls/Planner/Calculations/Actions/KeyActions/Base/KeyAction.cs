/*
 * Base for keyboard planner actions. StartAction runs the subclass's ProcessKey, then resets the
 * stored key to None and marks the action finished.
 */
namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.KeyActions.Base
{
    public abstract class KeyAction : Action
    {
        public KeyAction(CalendarControl planner) : base(planner)
        {
        }

        public override void StartAction()
        {
            ProcessKey();
            _planner.CalculationData.Keyboard.Key = System.Windows.Forms.Keys.None;
            _isFinished = true;
        }

        protected abstract void ProcessKey();
    }
}
