/*
 * Three priority levels with explicit, ordered values: Low 0 < Medium 1 < High 2.
 */
using System.Reflection;

namespace Dradavex.Hope.Objects.Enumerations
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public enum PriorityType
    {
        Low = 0,
        Medium = 1,
        High = 2,
    }
}
