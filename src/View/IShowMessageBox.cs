/*
 * Single-method contract for showing a warning from a message text and a title.
 */
namespace Dradavex.View
{
    public interface IShowMessageBox
    {
        void ShowWarning(string message, string title);
    }
}
