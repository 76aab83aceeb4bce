/*
 * The fields are readonly, so a header never changes after construction, and a new layout needs
 * new instances. IsSame compares only month and year, so two headers at different positions for
 * the same month count as the same.
 */
using System.Drawing;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    /// <summary>
    /// Pairs a month header's drawn rectangle with its month and year, for hit testing.
    /// </summary>
    public class MonthHeader
    {
        private readonly Rectangle _position;
        private readonly int _month;
        private readonly int _year;

        public MonthHeader(Rectangle position, int month, int year)
        {
            _position = position;
            _month = month;
            _year = year;
        }

        public Rectangle Position
        {
            get { return _position; }
        }

        public int Month
        {
            get { return _month; }
        }

        public int Year
        {
            get { return _year; }
        }

        public bool IsSame(int month, int year)
        {
            return _month == month && _year == year;
        }
    }
}
