/*
 * Delegate for a void callback that receives a single BaseObject.
 */
using Dradavex.Model.Objects;

namespace Dradavex.Model
{
    public delegate void BaseObjectEventHandler(BaseObject baseObject);
}
