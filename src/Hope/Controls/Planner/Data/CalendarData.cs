using System;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Objects;
using Dradavex.View.Controls.Custom;

namespace Dradavex.Hope.Controls.Planner.Data
{
    /// <summary>
    /// What a calendar shows: its rows with their periods, the first visible day, the range that
    /// was loaded, the holidays, the texts and month names, and its vertical scrollbar.
    /// </summary>
    public class CalendarData
    {
        private readonly RowItemCollection _rowItems = new RowItemCollection();
        private readonly MonthItemCollection _months = new MonthItemCollection();
        private readonly TextData _text = new TextData();
        private readonly VScrollBarEx _vScrollBar = new VScrollBarEx();
        private Date _startDate = new Date();
        private Holidays _holidays = new Holidays();

        public RowItemCollection RowItems
        {
            get { return _rowItems; }
        }

        /// <summary>
        /// The first visible day. Navigation changes it in place or replaces it through SetStartDay.
        /// </summary>
        public Date StartDate
        {
            get { return _startDate; }
        }

        public Date DataLoadedFrom { get; set; }

        public Date DataLoadedUntil { get; set; }

        public Holidays Holidays
        {
            get { return _holidays; }
            set { _holidays = value; }
        }

        public VScrollBarEx VScrollBar
        {
            get { return _vScrollBar; }
        }

        public TextData Text
        {
            get { return _text; }
        }

        public MonthItemCollection Months
        {
            get { return _months; }
        }

        /// <summary>
        /// When set, bookings can be selected and opened but not moved or resized.
        /// </summary>
        public bool ReservationsLocked { get; set; }

        /// <summary>
        /// Removes the rows and holidays before a load fills them again.
        /// </summary>
        public void Clear()
        {
            _rowItems.Clear();
            _holidays = new Holidays();
        }

        public void SetStartDay(DateTime day)
        {
            _startDate = new Date(day);
        }
    }
}
