/*
 * A list of action groups whose iterators flatten the actions of every group in list order; one
 * overload keeps only actions whose State equals the given state.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dradavex.View.Controls.Generic.Actions.Objects
{
    public class ActionGroups: List<ActionGroup>
    {
        public IEnumerable<Action> GetActions(DependencyState state)
        {
            // Lazily evaluated, so groups added before enumeration are included.
            foreach (var action in from @group in this from item in @group.Actions where item.State == state select item)
            {
                yield return action;
            }
        }

        public IEnumerable<Action> GetActions()
        {
            foreach (var action in from @group in this from item in @group.Actions select item)
            {
                yield return action;
            }
        }
    }
}
