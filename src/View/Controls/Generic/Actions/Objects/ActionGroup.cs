/*
 * One group of actions, kept in a single Actions collection that cannot be replaced.
 */
namespace Dradavex.View.Controls.Generic.Actions.Objects
{
    public class ActionGroup
    {
        private readonly Actions _actions = new Actions();

        public Actions Actions
        {
            get { return _actions; }
        }
    }
}
