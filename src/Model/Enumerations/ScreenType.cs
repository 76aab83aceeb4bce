/*
 * Four screen kinds: detail, overview, select and recycle bin; Detail is 0.
 */
namespace Dradavex.Model.Enumerations
{
    public enum ScreenType
    {
        Detail,
        Overview,
        Select,
        RecycleBin
    }
}
