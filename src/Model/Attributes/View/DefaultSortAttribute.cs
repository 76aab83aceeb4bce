using System;

namespace Dradavex.Model.Attributes.View
{
    /// <summary>
    /// This attribute is used in the model, not in the mapping files like the exact sort
    /// attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DefaultSortAttribute : Attribute
    {
    }
}
