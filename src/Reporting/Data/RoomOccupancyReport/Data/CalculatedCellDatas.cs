/*
 * A named list of CalculatedCellData that adds no members.
 */
using System.Collections.Generic;

namespace Dradavex.Reporting.Data.RoomOccupancyReport.Data
{
    public class CalculatedCellDatas : List<CalculatedCellData>
    {
    }
}
