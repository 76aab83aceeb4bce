/*
 * Flags enum with power-of-two values, so values combine; for example, BaseObject | BaseType is 5.
 */
using System;

namespace Dradavex.Model.Enumerations
{
    [Flags]
    public enum ObjectType
    {
        BaseObject = 1,
        BaseObjectCollection = 2,  
        BaseType = 4
    }
}
