/*
 * Empty property marker deriving from TypeAttribute, allowed once per property.
 */
using System;

namespace Dradavex.Model.Attributes.Type
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class MemoSectionTypeAttribute : TypeAttribute
    {
    }
}
