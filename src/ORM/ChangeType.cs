/*
 * Five change kinds for a record; NoChange is 0 and so is the default.
 */
namespace Dradavex.ORM
{
    public enum ChangeType
    {
        NoChange,
        Create,
        Update,
        Delete,
        Revert,
    }
}
