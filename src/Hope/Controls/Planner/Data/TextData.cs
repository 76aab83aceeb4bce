/*
 * Holds a set of settable strings and a dictionary of short strings keyed by DayOfWeek. Each
 * string starts as the placeholder "[UNKNOWN]" and keeps it until a caller assigns a value, so an
 * unset text shows up as that marker rather than as null or empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dradavex.Hope.Controls.Planner.Data
{
    public class TextData
    {
        private string _howToCreateReservation = "[UNKNOWN]";
        private string _howToCreateRoom = "[UNKNOWN]";
        private string _howToEditReservationEnddate = "[UNKNOWN]";
        private string _howToEditReservationMove = "[UNKNOWN]";
        private string _howToEditReservationStartdate = "[UNKNOWN]";
        private string _howToEditReservationStatus = "[UNKNOWN]";
        private string _showToday = "[UNKNOWN]";
        /// <summary>
        /// Created empty with room for the seven DayOfWeek values and exposed without a setter, so
        /// callers fill this one instance in place. Reading a day that was never added through the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<DayOfWeek, string> _daysOfWeekShort = new Dictionary<DayOfWeek, string>(7);

        public string ShowToday
        {
            get { return _showToday; }
            set { _showToday = value; }
        }

        public Dictionary<DayOfWeek, string> DaysOfWeekShort
        {
            get { return _daysOfWeekShort; }
        }

        public string HowToCreateReservation
        {
            get { return _howToCreateReservation; }
            set { _howToCreateReservation = value; }
        }

        /// <summary>
        /// Backed by _howToCreateRoom; the property name carries a Text suffix that the field name
        /// does not.
        /// </summary>
        public string HowToCreateRoomText
        {
            get { return _howToCreateRoom; }
            set { _howToCreateRoom = value; }
        }

        public string HowToEditReservationMove
        {
            get { return _howToEditReservationMove; }
            set { _howToEditReservationMove = value; }
        }

        public string HowToEditReservationStartdate
        {
            get { return _howToEditReservationStartdate; }
            set { _howToEditReservationStartdate = value; }
        }

        public string HowToEditReservationEnddate
        {
            get { return _howToEditReservationEnddate; }
            set { _howToEditReservationEnddate = value; }
        }

        public string HowToEditReservationStatus
        {
            get { return _howToEditReservationStatus; }
            set { _howToEditReservationStatus = value; }
        }
    }
}
