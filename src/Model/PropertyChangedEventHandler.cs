/*
 * Reports a change to a BaseObject property: its name, plus the old and new values boxed as
 * object.
 */
using Dradavex.Model.Objects;

namespace Dradavex.Model
{
    public delegate void PropertyChangedEventHandler(BaseObject baseObject, string propertyName, object oldValue, object newValue);
}
