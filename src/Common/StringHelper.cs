/*
 * Formats values as text: null stays null, ints use ToString, decimals get grouped two-decimal
 * format in the current culture, and any other type throws NotImplementedException.
 */
using Dradavex.Model.Metadata;

namespace Dradavex.Common
{
    public static class StringHelper
    {
        private const string Currency = "{0:N2}";

        public static string ConvertToString(object o)
        {
            if (o == null)
            {
                return null;
            }
            if (o is int)
            {
                return o.ToString();
            }
            else if (o is decimal)
            {
                return ConvertToCurrencyString((decimal)o);
            }
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Example: 1234.5m gives "1,234.50" under an English culture.
        /// </summary>
        public static string ConvertToCurrencyString(decimal d)
        {
            return string.Format(Currency, d);
        }

        /// <summary>
        /// Extension overload that leaves the formatting to ValueHandler, driven by the field's
        /// metadata.
        /// </summary>
        public static string ConvertToString(this object o, FieldInfo fieldInfo)
        {
            ValueHandler valueHandler = new ValueHandler();
            return valueHandler.ConvertValueToString(o, fieldInfo);
        }
    }
}
