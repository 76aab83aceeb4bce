/*
 * Generic form mode keys, numbered implicitly from Create 0 to Filter 6.
 */
namespace Dradavex.Internationalization
{
    public enum GenericFormText
    {
        Create,
        Edit,
        View,
        List,
        RecycleBin,
        Selection,
        Filter,
    }
}
