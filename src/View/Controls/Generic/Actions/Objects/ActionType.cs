/*
 * Two action kinds; default(ActionType) is SaveAction, not the member named Default.
 */
namespace Dradavex.View.Controls.Generic.Actions.Objects
{
    public enum ActionType
    {
        SaveAction,
        Default
    }

}
