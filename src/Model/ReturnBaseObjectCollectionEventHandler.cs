/*
 * Parameterless delegate whose handler returns a BaseObjectCollection to the caller.
 */
using Dradavex.Model.Objects;

namespace Dradavex.Model
{
    public delegate BaseObjectCollection ReturnBaseObjectCollectionEventHandler();
}
