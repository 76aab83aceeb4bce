/*
 * Pairs a planner row header and a period with the GraphicsPath drawn for them, and answers hit
 * tests against that shape. Equals and GetHashCode compare all three parts, but IsSameData ignores
 * the path, so a period given a new shape still matches its earlier data.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    public class OccupiedPeriod : IEquatable<OccupiedPeriod>
    {
        public const float VisualMargin = 6f;
        private readonly GraphicsPath _path;
        private readonly Period _period;
        /// <summary>
        /// Not readonly: RowHeader can be replaced after construction, and because Equals and
        /// GetHashCode read it, replacing it changes the object's equality and hash.
        /// </summary>
        private RowHeader _rowHeader;

        public RowHeader RowHeader
        {
            get { return _rowHeader; }
            set { _rowHeader = value; }
        }

        public Period Period
        {
            get { return _period; }
        }

        public GraphicsPath Path
        {
            get { return _path; }
        }

        public Rectangle PopupArea { get; set; }

        public OccupiedPeriod(RowHeader rowHeader, Period period, GraphicsPath path)
        {
            _rowHeader = rowHeader;
            _period = period;
            _path = path;
        }
        #region IEquatable<OccupiedPeriod> Members

        /// <summary>
        /// Compares each field with the static object.Equals, so two nulls match and non-null
        /// fields use their own Equals.
        /// </summary>
        public bool Equals(OccupiedPeriod occupiedPeriod)
        {
            if (occupiedPeriod == null)
                return false;

            if (!Equals(_rowHeader, occupiedPeriod._rowHeader))
                return false;

            if (!Equals(_period, occupiedPeriod._period))
                return false;

            if (!Equals(_path, occupiedPeriod._path))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            return Equals(obj as OccupiedPeriod);
        }

        public override int GetHashCode()
        {
            // A null part adds 0, and each running result is multiplied by 29 before the next
            // part's hash is added.
            int result = _rowHeader != null ? _rowHeader.GetHashCode() : 0;
            result = 29 * result + (_period != null ? _period.GetHashCode() : 0);
            result = 29 * result + (_path != null ? _path.GetHashCode() : 0);

            return result;
        }

        #endregion

        /// <summary>
        /// Uses != on Period and RowHeader and ignores Path; op must not be null.
        /// </summary>
        public bool IsSameData(OccupiedPeriod op)
        {
            if (op.Period != _period)
                return false;
            if (op.RowHeader != _rowHeader)
                return false;
            return true;
        }

        public bool ContainsWithMargin(Point p)
        {
            if (_path.IsVisible(p))
                return true;

            // The pen is centered on the outline, so its 6-pixel width reaches 3 pixels to either
            // side: a point 2 pixels outside the edge hits, one 4 pixels out does not. The pen's
            // color plays no part.
            using (Pen pen = new Pen(Color.White, VisualMargin))
                if (_path.IsOutlineVisible(p, pen))
                    return true;

            return false;
        }

        public override string ToString()
        {
            return _rowHeader.Name + " " + _period;
        }
    }
}
