/*
 * Describes a yearly recurring span from a start month and day to an end month and day, with a
 * priority and the weekdays it applies to. It also decides whether two such spans clash.
 * IsOverlapping compares priorities first, then calendar ranges, including ranges that wrap past
 * the year end, then weekday flags. ToShortString renders the span numerically in the current
 * culture's day/month order.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Dradavex.Hope.Objects.Enumerations;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Objects {
	[Recyclable]
	[DefaultObject("Id=761CCBF4-CFB5-11DF-88A6-F7E0DFD72085; Name=[Default]")]
	[DebuggerDisplay("RatePeriod: Name={Name}")]
	[Obfuscation(ApplyToMembers = true, Feature = "renaming")]
	public class RatePeriod : BaseObject
	{
		/// <summary>
		/// New instances cover the whole year, January 1 to December 31, on all seven weekdays, at
		/// medium priority.
		/// </summary>
		private string _name;
		private MonthType _startMonth = MonthType.January;
		private int _startDay = 1;
		private MonthType _endMonth = MonthType.December;
		private int _endDay = 31;
		private PriorityType _priority = PriorityType.Medium;
		private bool _onMonday = true;
		private bool _onTuesday = true;
		private bool _onWednesday = true;
		private bool _onThursday = true;
		private bool _onFriday = true;
		private bool _onSaturday = true;
		private bool _onSunday = true;

		/** Properties */
		[IsUnique]
		[DefaultSort]
		[IsRequired]
		[DefaultListColumn]
		public string Name
		{
			get { return _name; }
			set { SetFieldValue(ref _name, value, "Name");  }
		}
		[DefaultSort]
		[IsRequired]
		[DefaultListColumn]
		public PriorityType Priority {
			get { return _priority; }
			set { SetFieldValue(ref _priority, value, "Priority"); }
		}
		[DefaultSort]
		[DefaultListColumn]
		[IsRequired]
		public MonthType StartMonth
		{
			get { return _startMonth; }
			set { SetFieldValue(ref _startMonth, value, "StartMonth"); }
		}
		[DefaultListColumn]
		[DefaultSort]
		[NumberType(MinValue = 1, MaxValue = 31)]
		[IsRequired]
		public int StartDay
		{
			get { return _startDay; }
			set { SetFieldValue(ref _startDay, value, "StartDay"); }
		}
		[IsRequired]
		[DefaultListColumn]
		[DefaultSort]
		public MonthType EndMonth
		{
			get { return _endMonth; }
			set { SetFieldValue(ref _endMonth, value, "EndMonth"); }
		}
		[IsRequired]
		[DefaultSort]
		[DefaultListColumn]
		[NumberType(MinValue = 1, MaxValue = 31)]
		public int EndDay
		{
			get { return _endDay; }
			set { SetFieldValue(ref _endDay, value, "EndDay"); }
		}
		public bool OnMonday
		{
			get { return _onMonday; }
			set { SetFieldValue(ref _onMonday, value, "OnMonday"); }
		}
		public bool OnTuesday
		{
			get { return _onTuesday; }
			set { SetFieldValue(ref _onTuesday, value, "OnTuesday"); }
		}
		public bool OnWednesday
		{
			get { return _onWednesday; }
			set { SetFieldValue(ref _onWednesday, value, "OnWednesday"); }
		}
		public bool OnThursday
		{
			get { return _onThursday; }
			set { SetFieldValue(ref _onThursday, value, "OnThursday"); }
		}
		public bool OnFriday
		{
			get { return _onFriday; }
			set { SetFieldValue(ref _onFriday, value, "OnFriday"); }
		}
		public bool OnSaturday
		{
			get { return _onSaturday; }
			set { SetFieldValue(ref _onSaturday, value, "OnSaturday"); }
		}
		public bool OnSunday
		{
			get { return _onSunday; }
			set { SetFieldValue(ref _onSunday, value, "OnSunday"); }
		}

		/// <summary>
		/// Returns the flag for the given weekday; only a DayOfWeek value outside the seven named
		/// ones reaches the throw.
		/// </summary>
		public bool IsValidOnA(DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek) {
				case DayOfWeek.Monday: return _onMonday;
				case DayOfWeek.Tuesday: return _onTuesday;
				case DayOfWeek.Wednesday: return _onWednesday;
				case DayOfWeek.Thursday: return _onThursday;
				case DayOfWeek.Friday: return _onFriday;
				case DayOfWeek.Saturday: return _onSaturday;
				case DayOfWeek.Sunday: return _onSunday;
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Periods of different priority never clash. When the dates do overlap, the result is true
		/// only if at least one weekday is enabled in both, so a weekends-only period and a
		/// weekdays-only period never overlap.
		/// </summary>
		public bool IsOverlapping(RatePeriod ratePeriod) {
			if (ratePeriod.Priority != _priority) return false;

			// Wrapping case: this period wraps when its start month comes after its end month, or
			// when both are the same month and its start day is not before its end day. The other
			// period counts as wrapping only by month order.
			if (_startMonth > _endMonth || (_startMonth == _endMonth && _startDay >= _endDay) || ratePeriod.StartMonth > ratePeriod.EndMonth) {
				int startMonth1, startMonth2, startDay1, endDay1, endMonth1;
				int endMonth2;
				int startDay2;
				int endDay2;

				if (_startMonth > _endMonth && ratePeriod.StartMonth > ratePeriod.EndMonth) {
					// When both wrap, the one spanning more months becomes period 1, with span
					// measured as end month plus 12 minus start month; a tie makes the other
					// period period 1.
					if ((int)_endMonth + 12 - (int)_startMonth > (int)ratePeriod.EndMonth + 12 - (int)ratePeriod.StartMonth) {
						startMonth1 = (int) _startMonth;
						endMonth1 = (int) _endMonth;
						startDay1 = _startDay;
						endDay1 = _endDay;

						startMonth2 = (int) ratePeriod.StartMonth;
						endMonth2 = (int) ratePeriod.EndMonth;
						startDay2 = ratePeriod.StartDay;
						endDay2 = ratePeriod.EndDay;
					}
					else {
						startMonth1 = (int) ratePeriod.StartMonth;
						endMonth1 = (int) ratePeriod.EndMonth;
						startDay1 = ratePeriod.StartDay;
						endDay1 = ratePeriod.EndDay;

						startMonth2 = (int) _startMonth;
						endMonth2 = (int) _endMonth;
						startDay2 = _startDay;
						endDay2 = _endDay;
					}
				}
				else if (_startMonth > _endMonth || (_startMonth == _endMonth && _startDay >= _endDay)) {
					startMonth1 = (int) _startMonth;
					endMonth1 = (int) _endMonth;
					startDay1 = _startDay;
					endDay1 = _endDay;

					startMonth2 = (int) ratePeriod.StartMonth;
					endMonth2 = (int) ratePeriod.EndMonth;
					startDay2 = ratePeriod.StartDay;
					endDay2 = ratePeriod.EndDay;
				}
				else if (ratePeriod.StartMonth >= ratePeriod.EndMonth) {
					startMonth1 = (int) ratePeriod.StartMonth;
					endMonth1 = (int) ratePeriod.EndMonth;
					startDay1 = ratePeriod.StartDay;
					endDay1 = ratePeriod.EndDay;

					startMonth2 = (int) _startMonth;
					endMonth2 = (int) _endMonth;
					startDay2 = _startDay;
					endDay2 = _endDay;
				}
				else {
					throw new NotImplementedException();
				}

				// Asks whether period 2 starts and ends inside the months that wrapping period 1
				// leaves uncovered, bounds included. If not, the two share months and only the
				// same-day boundary in the else-if below can separate them. Example: period 1
				// November 1 to February 28 and period 2 March 1 to October 31 lies in the gap,
				// meets no boundary case and returns false.
				if (startMonth2 >= endMonth1 && startMonth2 <= startMonth1 && endMonth2 <= startMonth1 && endMonth2 >= endMonth1) {
					//partially overlapping this period ends in that periode
					if (endMonth1 == startMonth2) {
						// Apart only if period 1 ends before period 2 starts and, when period 2
						// ends in period 1's start month, period 2 ends before period 1 starts.
						if (endDay1 < startDay2 && (endMonth2 != startMonth1 || endDay2 < startDay1)) return false; //so they don't match
					}
					//partially overlapping but that period ends in this periode
					else if (endMonth2 == startMonth1) {
						// Period 2 ends in the month period 1 starts, so they are apart only if it
						// ends on an earlier day.
						if (endDay2 < startDay1) return false; //so they don't match
					}
					else if (startMonth1 == startMonth2 && endMonth1 == endMonth2) {
						if (startMonth1 == endMonth1) { //contained within this same month
							// Both share a single start and end month: they are apart when period
							// 2 ends before period 1's start day or starts on or after its end
							// day.
							if (endDay2 < startDay1 || startDay2 >= endDay1) return false; //so they don't overlap
						}
					}
					else {
						return false;
					}
				}
				else if (endMonth1 == startMonth2 && startDay2 > endDay1) return false;
			}
			else {
				//in this case the two period's don't overlap
				if (ratePeriod.EndMonth < _startMonth) return false;
				// Non-wrapping case: a plain range test on (month, day), where equal days count as
				// overlap. Example: March 1 to June 30 against June 30 to August 31 shares June
				// 30, so no test returns false.
				if (ratePeriod.EndMonth == _startMonth && ratePeriod.EndDay < _startDay) return false;

				if (_endMonth < ratePeriod.StartMonth) return false;
				if (_endMonth == ratePeriod.StartMonth && _endDay < ratePeriod.StartDay) return false;
			}


			//if the periods overlap, what about the days of the week then?
			if (_onMonday && ratePeriod.OnMonday) return true;
			if (_onTuesday && ratePeriod.OnTuesday) return true;
			if (_onWednesday && ratePeriod.OnWednesday) return true;
			if (_onThursday && ratePeriod.OnThursday) return true;
			if (_onFriday && ratePeriod.OnFriday) return true;
			if (_onSaturday && ratePeriod.OnSaturday) return true;
			if (_onSunday && ratePeriod.OnSunday) return true;
			return false;
		}

		/// <summary>
		/// Day-first or month-first order follows whichever of 'd' and 'm' comes first in the
		/// lowercased MonthDayPattern; a pattern with no 'd' gives -1 and so goes day-first. Months
		/// print as their numeric enum value, joined by the culture's DateSeparator.
		/// </summary>
		public override string ToShortString() {
			string monthDayPattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern.ToLowerInvariant();

			string startDateString;
			string endDateString;

			if (monthDayPattern.IndexOf('d') < monthDayPattern.IndexOf('m')) {
				startDateString = _startDay + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator + (int) _startMonth;
				endDateString = _endDay + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator + (int) _endMonth;
			}
			else {
				startDateString = (int) _startMonth + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator + _startDay;
				endDateString = (int)_endMonth + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator + _endDay;
			}

			// Medium priority maps to an empty string, so a medium period's text starts with a
			// space before the name.
			return string.Format("{0} {1}, {2} -> {3}", GetPriorityString(), _name, startDateString, endDateString);
		}



		/// <summary>
		/// Any priority other than High, Medium or Low throws.
		/// </summary>
		private string GetPriorityString() {
			switch (_priority) {
				case PriorityType.High:
					return "(+)";
				case PriorityType.Medium:
					return "";
				case PriorityType.Low:
					return "(-)";
			}
			throw new NotImplementedException();
		}
	}
}
