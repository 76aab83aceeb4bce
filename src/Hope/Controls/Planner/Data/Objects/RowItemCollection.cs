using System.Collections.Generic;
using System.Drawing;
using Dradavex.Hope.Controls.Planner.Calculations.Data;

namespace Dradavex.Hope.Controls.Planner.Data.Objects
{
    public class RowItemCollection : List<RowItem>
    {
        public RowItem FindById(string identifier)
        {
            return Find(item => item.Header.Identifier == identifier);
        }

        public RowItem FindByRowHeader(RowHeader rowHeader)
        {
            if (rowHeader == null) return null;
            return FindById(rowHeader.Identifier);
        }

        /// <summary>
        /// The row drawn at the point's height, or null outside the drawn rows.
        /// </summary>
        public RowItem GetRowItem(CalendarControl planner, Point p)
        {
            RowHeaderPosition position = planner.CalculationData.RowHeaderPositions.GetByY(p.Y);
            return position == null ? null : FindByRowHeader(position.RowHeader);
        }

        /// <summary>
        /// The headers of the rows that have no occupied period overlapping the given period.
        /// </summary>
        public List<RowHeader> GetAvailableRowHeadersForPeriod(Period period)
        {
            List<RowHeader> headers = new List<RowHeader>();
            foreach (RowItem item in this)
            {
                if (!item.Data.OccupiedPeriods.HasOverlap(period))
                    headers.Add(item.Header);
            }
            return headers;
        }
    }
}
