using System;
using System.Reflection;

namespace Dradavex.Model.Attributes.Type
{
    /// <summary>
    /// This class is a marker for type attributes
    /// </summary>
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public class TypeAttribute : Attribute
    {

    }
}
