/*
 * Finds the first occupied period, in list order, whose shape or 3-pixel edge margin holds a
 * point, or null when none does.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    public class OccupiedPeriodCollection : List<OccupiedPeriod>
    {
        public bool IsVisible(Point p)
        {
            return (GetByPoint(p) != null);
        }
        public OccupiedPeriod GetByPoint(Point p)
        {
            return Find(item => item.ContainsWithMargin(p));
        }
    }
}
