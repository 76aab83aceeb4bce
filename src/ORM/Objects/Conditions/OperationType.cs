/*
 * Logical connective for combining conditions: And (0, the default) or Or.
 */
namespace Dradavex.ORM.Objects.Conditions
{
    public enum OperationType
    {
        And,
        Or
    }
}
