/*
 * Lists the column headers of the planner and finds one by point, date or x coordinate, returning
 * the first match through List.Find or null when none matches.
 */
using System.Collections.Generic;
using System.Drawing;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    public class ColumnHeaderCollection : List<ColumnHeader>
    {
        public ColumnHeader GetByPoint(Point p)
        {
            return this.Find(delegate(ColumnHeader item) { return (item.Position.Contains(p)); });
        }

        public ColumnHeader GetByDate(Date d)
        {
            return this.Find(delegate(ColumnHeader item) { return (item.Date.Equals(d)); });
        }

        public ColumnHeader GetByX(int x)
        {
            // The range is half-open, so x equal to one column's Right belongs to the next column.
            return this.Find(delegate(ColumnHeader item) { return x >= item.Position.X && x < item.Position.Right; });
        }

        /// <summary>
        /// The width is the sum of every header's width starting at the leftmost X, so for headers
        /// at x=100 and x=120, each 20 wide, the result spans 100 to 140; y and height come from
        /// the first header.
        /// </summary>
        public Rectangle GetBounds()
        {
            int x = int.MaxValue;
            int w = 0;
            int y = int.MaxValue;
            int h = 0;

            // An empty collection yields a zero-sized rectangle at int.MaxValue, int.MaxValue.
            if (Count > 0)
            {
                h = this[0].Position.Height;
                y = this[0].Position.Y;
            }

            foreach (ColumnHeader ch in this)
            {
                if (ch.Position.X < x) x = ch.Position.X;
                w += ch.Position.Width;
            }

            return new Rectangle(x, y, w, h);
        }
    }
}
