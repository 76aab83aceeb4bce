/*
 * Button caption keys, numbered implicitly from New 0 to Next 13; inserting a member shifts every
 * later value.
 */
namespace Dradavex.Internationalization
{
    public enum ButtonText
    {
        New,
        Edit,
        Delete,
        Save,
        Export,
        Cancel,
        Close,
        View,
        Revert,
        RecycleBin,
        Select,
        Continue,
        Print,
        Next,
    }
}
