/*
 * Typed collection of Holiday objects, adding nothing to its generic base.
 */
using System.Reflection;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Objects
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public class Holidays : BaseObjectTypedCollection<Holiday>
    {
    }
}
