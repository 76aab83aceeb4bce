namespace Dradavex.Common
{

    /// <summary>
    /// Holds core constants.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Defines label widths for the detail screens.
        /// </summary>
        public const int LabelWidthDetailScreens = 120;

    }

}
