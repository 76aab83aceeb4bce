/*
 * Describes a named holiday date with a flag for yearly recurrence, each value stored through the
 * base class's SetFieldValue.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Dradavex.Model.Attributes;
using Dradavex.Model.Objects;
using Dradavex.Model.Attributes.View;

namespace Dradavex.Hope.Objects
{
    /// <summary>
    /// Two DefaultObject entries give Id, Name, Date and IsYearlyReoccuring as semicolon-separated
    /// pairs, both with yearly recurrence set.
    /// </summary>
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    [DefaultObject("Id=a8761b17-3c50-4bee-a6f4-f04d3de4ff00; Name=[Christmas]; Date=20111225; IsYearlyReoccuring=True")]
    [DefaultObject("Id=a8761b17-3c50-4bee-a6f4-f04d3de4ff01; Name=[NewYear]; Date=20110101; IsYearlyReoccuring=True")]
    [Recyclable]
    [DebuggerDisplay("Holiday: Name={Name}")]
    public class Holiday : BaseObject
    {
        /// <summary>
        /// Constants matching the literals that the Date and IsYearlyReoccuring setters pass; Name
        /// has no constant.
        /// </summary>
        public class Fields
        {
            public const string Date = "Date";
            public const string IsYearlyReoccuring = "IsYearlyReoccuring";
        }

        /// <summary>
        /// Defaults to the moment of construction, time of day included.
        /// </summary>
        private DateTime _date = DateTime.Now;
        private string _name;
        private bool _isYearlyReoccuring;

        [DefaultListColumn]
        [IsRequired]
        public string Name
        {
            get { return _name; }
            set { SetFieldValue(ref _name, value, "Name"); }
        }

        /// <summary>
        /// Date, not Name, carries IsUnique and DefaultSort.
        /// </summary>
        [IsRequired]
        [IsUnique]
        [DefaultListColumn]
        [DefaultSort]
        public DateTime Date
        {
            get { return _date; }
            set { SetFieldValue(ref _date, value, "Date"); }
        }

        [DefaultListColumn]
        public bool IsYearlyReoccuring
        {
            get { return _isYearlyReoccuring; }
            set { SetFieldValue(ref _isYearlyReoccuring, value, "IsYearlyReoccuring"); }
        }

        #region Overrides

        /// <summary>
        /// Returns the name as is, or null when it is unset.
        /// </summary>
        public override string ToShortString()
        {
            return _name;
        }

        #endregion
    }
}
