using System.Globalization;

namespace Dradavex.Common
{
    public static class DateHelper
    {
        /// <summary>
        /// The English month name of a month index 1 to 12 (e.g. 1 gives "January"), used as a translation key.
        /// </summary>
        public static string GetMonthTextEnglish(int month)
        {
            return CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(month);
        }
    }
}
