namespace Dradavex.Common
{
    /// <summary>
    /// The operating systems OSInfo tells apart; any other is Unknown.
    /// </summary>
    public enum OSType
    {
        Unknown,
        Windows2000,
        WindowsXp,
        Windows7,
    }
}
