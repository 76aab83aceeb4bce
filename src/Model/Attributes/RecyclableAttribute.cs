/*
 * Marks a class as recyclable; the attribute has no members.
 */
using System;

namespace Dradavex.Model.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RecyclableAttribute : System.Attribute
    {

    }
}
