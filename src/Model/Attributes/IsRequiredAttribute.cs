/*
 * Marks a property as required; the attribute carries no data.
 */
using System;

namespace Dradavex.Model.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IsRequiredAttribute : Attribute
    {
    }
}
