/*
 * Message box text keys: seven standard button labels followed by two save questions.
 */
namespace Dradavex.Internationalization
{
    public enum MessageBoxText
    {
        Abort,
        Cancel,
        Ignore,
        No,
        OK,
        Retry,
        Yes,
        SaveChangesQuestion,
        SaveQuestion,
    }
}
