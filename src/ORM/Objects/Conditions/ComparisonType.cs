/*
 * Seven comparison operators for conditions: Like plus strict and inclusive ordering variants.
 */
namespace Dradavex.ORM.Objects.Conditions
{
    public enum ComparisonType
    {
        Equal,
        NotEqual,
        Like,
        LowerThenOrEqual,
        HigherThenOrEqual,
        LowerThen,
        HigherThen
    }
}
