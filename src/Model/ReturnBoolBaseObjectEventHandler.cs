/*
 * Yes/no test on a BaseObject; when several handlers are subscribed, only the last one's result is
 * returned.
 */
using Dradavex.Model.Objects;

namespace Dradavex.Model
{
    public delegate bool ReturnBoolBaseObjectEventHandler(BaseObject item);
}
