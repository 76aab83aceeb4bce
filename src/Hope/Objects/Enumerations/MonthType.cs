/*
 * Calendar months with explicit values 1 to 12, so a month number casts straight to its member;
 * for example, 3 gives March.
 */
using System.Reflection;

namespace Dradavex.Hope.Objects.Enumerations
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public enum MonthType
    {
        January = 1,
        February = 2,
        March = 3,
        April = 4,
        May = 5,
        June = 6,
        July = 7,
        August = 8,
        September = 9,
        October = 10,
        November = 11,
        December = 12
    }
}
