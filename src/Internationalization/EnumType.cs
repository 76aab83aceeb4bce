/*
 * Names enum types that have text entries; MonthType is its single member.
 */
namespace Dradavex.Internationalization
{
    public enum EnumType
    {
        MonthType,
    }
}
