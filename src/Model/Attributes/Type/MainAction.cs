/*
 * Three main action choices; Create is 0 and so is the default.
 */
using System.Reflection;

namespace Dradavex.Model.Attributes.Type
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public enum MainAction
    {
        Create,
        DropDown,
        None,
    }
}
