/*
 * Class marker that makes EntityInfo.HasTable report false for its type.
 */
using System;

namespace Dradavex.Model.Attributes.ORM
{
    [AttributeUsage(AttributeTargets.Class)]
    public class HasNoTableAttribute : Attribute
    {
    }
}
