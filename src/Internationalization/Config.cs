/*
 * Holds the constant name ActiveLanguage for the active language entry.
 */
namespace Dradavex.Internationalization
{
    internal class Config
    {
        public const string ActiveLanguage = "ActiveLanguage";
    }
}
