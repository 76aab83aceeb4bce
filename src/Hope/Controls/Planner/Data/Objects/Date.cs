/*
 * Holds a mutable calendar date for the planner, stored as a DateTime at midnight. Every
 * constructor goes through the year/month/day one, so the time of day is always dropped. AddDays,
 * AddDaysUntilFirstOfNextMonth and AddMonths raise DateChanged after they shift the date. Equality
 * compares day, month and year, and ordering compares the stored DateTime. GetMonthYearString uses
 * the planner's month names to pick the longest label that fits a given width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model;

namespace Dradavex.Hope.Controls.Planner.Data.Objects
{
	public class Date : IEquatable<Date>
	{
		#region Fields
		private DateTime _date;
		#endregion

		#region Events
		public event EmptyEventHandler DateChanged;
		protected void OnDateChanged()
		{
			if (DateChanged != null)
				DateChanged();
		}
		#endregion

		#region Methods
        /// <summary>
        /// Casts to object so the null checks do not call this operator again. Two nulls are equal,
        /// and null is not equal to any instance.
        /// </summary>
        public static bool operator ==(Date d1, Date d2)
        {
            if ((object)d1 == null)
                return (object)d2 == null;
            return d1.Equals(d2);
        }

        public static bool operator !=(Date d1, Date d2)
        {
            return !(d1 == d2);
        }
        /// <summary>
        /// Both operands must be non-null, because _date is read directly.
        /// </summary>
        public static bool operator <(Date d1, Date d2)
        {
            return d1._date < d2._date;
        }
        public static bool operator >(Date d1, Date d2)
        {
            return d1._date > d2._date;
        }
        /// <summary>
        /// Gives whole days, and the result is negative when d1 is earlier. Both values are at
        /// midnight, so 3rd minus 1st of the same month is exactly 2.
        /// </summary>
        public static int operator -(Date d1, Date d2)
        {
            return (int)(d1._date - d2._date).TotalDays;
        }
        /// <summary>
        /// The == part compares by day, month and year through Equals.
        /// </summary>
        public static bool operator >=(Date d1, Date d2)
        {
            return d1._date > d2._date || d1 == d2;
        }
        public static bool operator <=(Date d1, Date d2)
        {
            return d1._date < d2._date || d1 == d2;
        }
		#endregion

		#region Properties
		public int Year { get { return _date.Year; } }
		public int Month { get { return _date.Month; } }
		public int Day { get { return _date.Day; } }
		public DayOfWeek DayOfWeek { get { return _date.DayOfWeek; } }
		#endregion

		#region Constructors
		/// <summary>
		/// AddDays raises DateChanged here, but nothing can be subscribed yet, so the event has no
		/// effect.
		/// </summary>
		public Date(Date date, int addDays)
            :this(date.Year, date.Month, date.Day)
		{
			AddDays(addDays);
		}
		public Date(Date date)
			:this(date.Year, date.Month, date.Day)
		{}
		public Date()
			:this(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day)
		{}
		public Date(DateTime dt)
			:this(dt.Year, dt.Month, dt.Day)
		{}
		public Date(int year, int month, int day)
		{
			_date = new DateTime(year, month, day);
		}
        /// <summary>
        /// Fires DateChanged once right away, so the new handler sees the starting date.
        /// </summary>
        public Date(int year, int month, int day, EmptyEventHandler dateChanged)
            : this(year, month, day)
        {
            DateChanged += dateChanged;
            OnDateChanged();
        }

		#endregion

		#region IEquatable
        /// <summary>
        /// The == here handles a null argument inside the operator without coming back to this
        /// method. If DateTime equality fails, the date fields are compared one by one.
        /// </summary>
        public bool Equals(Date date)
        {
            if (date == null)
                return false;
            if (object.Equals(_date, date._date))
                return true;
            if (Day != date.Day)
                return false;
            if (Month != date.Month)
                return false;
            if (Year != date.Year)
                return false;
            return true;
        }
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;
            return Equals(obj as Date);
        }
        /// <summary>
        /// Consistent with Equals, because equal dates share the same midnight DateTime.
        /// </summary>
        public override int GetHashCode()
        {
            return _date.GetHashCode();
        }
        #endregion

		#region Methods
        public int CompareTo(Date dt)
        {
            return _date.CompareTo(dt._date);
        }
        public override string ToString()
        {
            // The "/" in this custom format is the current culture's date separator, not always a
            // literal slash.
            return _date.ToString("dd/MM/yyyy");
        }
		#endregion

		#region Add
        /// <summary>
        /// A zero shift returns early, so DateChanged is not raised.
        /// </summary>
        public void AddDays(int numberOfDays)
        {
            if (numberOfDays==0)
                return; 
            _date = _date.AddDays(numberOfDays);
            OnDateChanged();
        }
        /// <summary>
        /// AddMonths caps the day at the month's length, and the day is then set to 1. For example,
        /// 31 January becomes 28 or 29 February, then 1 February. The event is raised on every
        /// call.
        /// </summary>
        public void AddDaysUntilFirstOfNextMonth()
        {
            _date = _date.AddMonths(1);
            _date = new DateTime(_date.Year, _date.Month, 1);
            OnDateChanged();
        }
        /// <summary>
        /// Steps forward on a copy, so this date is not changed. The result is 0 to 6, and 0 when
        /// today is already that weekday. For example, from a Friday to Monday gives 3.
        /// </summary>
        public int GetNumberOfDaysUntilDayOfWeek(DayOfWeek dayOfWeek)
        {
            Date date = new Date(this);
            int days = 0;
            while (date._date.DayOfWeek != dayOfWeek)
            {
                date.AddDays(1);
                days++;
            }
            return days;
        }
        /// <summary>
        /// Days past the end of the target month are capped, so the 31st becomes the 30th.
        /// DateChanged is raised even when numberOfMonths is 0.
        /// </summary>
        public void AddMonths(int numberOfMonths)
        {
            _date = _date.AddMonths(numberOfMonths);
            OnDateChanged();
        }
        #endregion

		#region Is Test
        public int GetNumberOfDaysInMonth()
        {
            return DateTime.DaysInMonth(_date.Year, _date.Month);
        }
        public bool IsLastDayOfMonth()
        {
            return _date.Day == GetNumberOfDaysInMonth();
        }
        public bool IsDayOfWeekend()
        {
            return _date.DayOfWeek == DayOfWeek.Saturday || _date.DayOfWeek == DayOfWeek.Sunday;
        }
        public string GetMonthYearString(CalendarControl planner, int maxWidth, Graphics g, Font f)
        {
            // Returns "?" when the planner has no month entry for this month number.
            MonthItem mi = planner.Data.Months.GetMonth(_date.Month);
            if (mi == null)
                return "?";
            // Tries the longest text first and returns the first one strictly narrower than
            // maxWidth. Level 4 is an empty string, returned even when maxWidth is zero or less.
            for (int level = 0; level < int.MaxValue; level++)
            {
                string ret = GetFormatedDateString(level, mi);
                if (TextRenderer.MeasureText(ret, f).Width < maxWidth || level == 4)
                {
                    return ret;
                }
            }
            return "?";
        }

        /// <summary>
        /// Levels 0 to 3 get shorter step by step: long name with four-digit year, long name with
        /// two-digit year, short name with four-digit year, short name with two-digit year. The
        /// calling loop stops at level 4, so the default case is never reached from it.
        /// </summary>
        private string GetFormatedDateString(int level, MonthItem monthItem)
        {
            switch (level)
            {
                case 0:
                    return string.Format("{0} {1}", monthItem.LongText, _date.ToString("yyyy"));
                case 1:
                    return string.Format("{0} {1}", monthItem.LongText, _date.ToString("yy"));
                case 2:
                    return string.Format("{0} {1}", monthItem.ShortText, _date.ToString("yyyy"));
                case 3:
                    return string.Format("{0} {1}", monthItem.ShortText, _date.ToString("yy"));
                case 4:
                    return string.Format("");
                default:
                    throw new NotImplementedException();
            }
        }
        public DateTime GetAsDateTime()
        {
            return _date;
        }
        public bool IsToday()
        {
            // Compares against the local machine's current date.
            return _date.Date == DateTime.Now.Date;
        }
        public bool IsSame(int month, int year)
        {
            return _date.Month == month && _date.Year == year;
        }
        #endregion

        #region Clone
        /// <summary>
        /// The copy has no DateChanged subscribers, so changing it raises nothing on this instance.
        /// </summary>
        public Date Clone()
        {
            return new Date(this);
        }

        #endregion
    }
}
