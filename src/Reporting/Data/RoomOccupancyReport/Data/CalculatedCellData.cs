/*
 * Pairs a running sum with a name so #DIV formulas in the room occupancy table can find it.
 */
using Dradavex.Reporting.Data.Base;

namespace Dradavex.Reporting.Data.RoomOccupancyReport.Data
{
    public class CalculatedCellData : CalculatedData
    {
        public string Name { get; set; }

        public CalculatedCellData(string name)
        {
            Name = name;
        }
    }
}
