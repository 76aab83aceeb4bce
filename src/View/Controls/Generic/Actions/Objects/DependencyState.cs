/*
 * Five selection and data states; the default value is SingleObjectSelected, not None.
 */
namespace Dradavex.View.Controls.Generic.Actions.Objects
{
    public enum DependencyState
    {
        SingleObjectSelected,
        ObjectSelected,
        ObjectNotSelected,
        None,
        DataAvailable

    }
}
