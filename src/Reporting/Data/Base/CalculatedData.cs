/*
 * Keeps a running total from boxed values, with int and decimal amounts summed apart, and formats
 * whichever sum is positive for display.
 */
namespace Dradavex.Reporting.Data.Base
{
    public class CalculatedData
    {
        public int Integer { get; set; }
        public decimal Decimal { get; set; }

        /// <summary>
        /// Adds nothing for null or for any value whose exact runtime type is neither int nor
        /// decimal, so a boxed long or double is dropped.
        /// </summary>
        public void Add(object o)
        {
            if (o == null)
                return;

            if (o.GetType() == typeof (int))
                Integer += (int) o;
            else
                if (o.GetType() == typeof (decimal))
                    Decimal += (decimal) o;
        }

        public string GetAsString()
        {
            // The integer sum wins when both are positive, and zero or negative sums both show as
            // "0".
            if (Integer > 0)
                return Integer.ToString();

            if (Decimal> 0)
                return Common.StringHelper.ConvertToCurrencyString(Decimal);

            return "0";
        }
    }
}
