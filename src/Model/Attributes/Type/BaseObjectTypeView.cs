/*
 * Two display styles for a value, with explicit values TextBox 0 and DropDown 1.
 */
using System.Reflection;

namespace Dradavex.Model.Attributes.Type
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public enum BaseObjectTypeView
    {
        TextBox=0,
        DropDown=1,
    }
}
