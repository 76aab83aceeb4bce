/*
 * Declares three empty property markers that derive from TypeAttribute, each allowed once per
 * property. EntityInfo drops any property carrying IgnoreTypeAttribute from its field list, except
 * a property named IsHidden.
 */
using System;

namespace Dradavex.Model.Attributes.Type
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class UrlTypeAttribute : TypeAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class IgnoreTypeAttribute : TypeAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class EnumerationTypeAttribute : TypeAttribute
    {
    }
}
