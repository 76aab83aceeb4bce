/*
 * Collects report rows keyed by a list of cell strings, each carrying one calculated cell per
 * calculated column. RowDatas.FindOrCreate returns the row whose key matches, ignoring case, or
 * appends a new one, so repeated calls accumulate into shared rows; SortByCells then orders them
 * by key.
 */
using System.Collections.Generic;

namespace Dradavex.Reporting.Data.RoomOccupancyReport.Data
{
    public class RowData
    {
        public List<string> Cells { get; set; }
        public CalculatedCellData[] CalculatedCells { get; set; }

        public int NumberOfWeekDays { get; set; }
        public int NumberOfWeekendDays { get; set; }

        public RowData(List<Column> calculatedColumns)
        {
            Cells = new List<string>();
            // One calculated cell per calculated column, in the same order and named after that
            // column.
            CalculatedCells=new CalculatedCellData[calculatedColumns.Count];
            for (int i = 0; i < CalculatedCells.Length; i++)
            {
                CalculatedCells[i] = new CalculatedCellData(calculatedColumns[i].Name);
            }
        }
    }


    public class RowDatas : List<RowData>
    {
        public RowData FindOrCreate(List<string> cells, List<Column> calculatedColumns)
        {
            RowData result = null;
            foreach (var row in this)
            {
                // Rows match only with the same cell count and every cell equal ignoring case; for
                // example, ["Room 1","Single"] matches ["room 1","SINGLE"].
                if (row.Cells.Count == cells.Count)
                {
                    bool found = true;
                    for (int i = 0; i < cells.Count; i++)
                    {
                        if (!row.Cells[i].Equals(cells[i], System.StringComparison.OrdinalIgnoreCase))
                        {
                            found = false;
                            break;
                        }
                    }
                    if (found)
                    {
                        return row;
                    }
                }
            }

            // calculatedColumns is used only here, when no row matches; the new row keeps the
            // caller's spelling of the cells.
            result = new RowData(calculatedColumns);
            result.Cells.AddRange(cells);
            Add(result);
            return result;
        }

        public void SortByCells()
        {
            Sort(delegate(RowData o1, RowData o2)
            {
                // Compares cell by cell with case-sensitive string.CompareTo, unlike FindOrCreate;
                // on an equal prefix the shorter row comes first, so ["A"] sorts before ["A","B"].
                for (int i = 0; i < o1.Cells.Count; i++)
                {
                    if (i >= o2.Cells.Count)
                    {
                        return 1;
                    }
                    int result = o1.Cells[i].CompareTo(o2.Cells[i]);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                return o1.Cells.Count.CompareTo(o2.Cells.Count);
            });
        }
    }

}
