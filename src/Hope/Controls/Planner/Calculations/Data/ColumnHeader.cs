/*
 * Pairs one planner column's screen rectangle with its date and gives the pair value equality, so
 * two headers with the same rectangle and date compare equal and hash alike.
 */
using System;
using System.Drawing;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    public class ColumnHeader : IEquatable<ColumnHeader>
    {
        private readonly Rectangle _position;
        private readonly Date _date;

        public Rectangle Position
        {
            get { return _position; }
        }

        public Date Date
        {
            get { return _date; }
        }

        public ColumnHeader(Rectangle position, Date date)
        {
            _position = position;
            _date = date;
        }

        #region IEquatable<ColumnHeader> Members

        public bool Equals(ColumnHeader columnHeader)
        {
            if (columnHeader == null)
            {
                return false;
            }
            // The static object.Equals compares the boxed Rectangles by value and is null-safe for
            // the dates, deferring to Date's own Equals.
            return Equals(_position, columnHeader._position) && Equals(_date, columnHeader._date);
        }

        #endregion

        public override bool Equals(object obj)
        {
            // A reference match skips the field comparison; any non-ColumnHeader becomes null
            // through the as cast and yields false.
            if (ReferenceEquals(this, obj))
                return true;
            return Equals(obj as ColumnHeader);
        }

        //NOTE: Override GetHashCode, when overriding Equals
        public override int GetHashCode()
        {
            // A null date contributes 0, so the hash is still defined for a header without a date.
            return (_position.GetHashCode() + (29*(_date != null ? _date.GetHashCode() : 0)));
        }

        public override string ToString()
        {
            return _position + " (" + _date + ")";
        }
    }
}
