using System.Collections.Generic;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions
{
    public class ActionCollection : List<Action>
    {
        /// <summary>
        /// Drops the actions that have finished.
        /// </summary>
        public void CleanUp()
        {
            RemoveAll(action => action.IsFinished);
        }
    }
}
