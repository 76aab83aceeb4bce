/*
 * Marks a property as a currency; a TypeAttribute with no members.
 */
using System;

namespace Dradavex.Model.Attributes.Type
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CurrencyTypeAttribute : TypeAttribute
    {
    }
}
