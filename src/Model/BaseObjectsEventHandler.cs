/*
 * Void callback delegate that receives a whole BaseObjectCollection rather than one object.
 */
using Dradavex.Model.Objects;

namespace Dradavex.Model
{
    public delegate void BaseObjectsEventHandler(BaseObjectCollection items);
}
