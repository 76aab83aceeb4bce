/*
 * Holds the month headers of one layout, for looking one up by a point and for measuring their
 * combined area.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    public class MonthHeaderCollection : List<MonthHeader>
    {
        public MonthHeader GetByPoint(Point p)
        {
            return Find(item => item.Position.Contains(p));
        }

        /// <summary>
        /// The union of all header rectangles; Empty when there are none.
        /// </summary>
        public Rectangle GetBounds()
        {
            Rectangle bounds = Rectangle.Empty;
            foreach (MonthHeader header in this)
            {
                // Starting from the first header avoids a union with Empty, which would stretch
                // the bounds out to the origin (0,0).
                bounds = bounds.IsEmpty ? header.Position : Rectangle.Union(bounds, header.Position);
            }
            return bounds;
        }
    }
}
