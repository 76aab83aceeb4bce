/*
 * Lists row header positions and finds the one containing a point or a y coordinate, returning
 * null when none matches.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    public class RowHeaderPositionCollection : List<RowHeaderPosition>
    {
        public RowHeaderPosition GetByPoint(Point p)
        {
            return Find(delegate(RowHeaderPosition item) { return (item.Position.Contains(p)); } );
        }

        public bool Contains(Point p)
        {
            return (GetByPoint(p) != null);
        }

        internal RowHeaderPosition GetByY(int y)
        {
            // Top is inclusive and Bottom exclusive, so a y on the border between two rows picks
            // the lower row.
            return Find(item => (item.Position.Top <= y && item.Position.Bottom > y));
        }
    }
}
