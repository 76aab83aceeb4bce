/*
 * Builds a room occupancy table for a date range. Each item is assigned a row from its group-by
 * column values. That row counts the item's nights as weekday or weekend nights and adds its
 * values to the summed columns. The rows are then sorted and rendered, with group cells first and
 * then one cell per calculated column. A calculated column is either a plain sum or a #DIV or
 * #FIXED formula evaluated per row. Every second row is shaded.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Dradavex.Common;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.Reporting.Data.Base;
using Dradavex.Reporting.Data.RoomOccupancyReport.Data;
using Cell = MigraDocCore.DocumentObjectModel.Tables.Cell;
using Column = Dradavex.Reporting.Data.RoomOccupancyReport.Data.Column;

namespace Dradavex.Reporting.Data.RoomOccupancyReport
{
    public class RoomOccupancyReport : Report
    {
        private readonly List<BaseObject> _items;
        private readonly DateTime _startdate;
        /// <summary>
        /// The report range is shown in the title and the From and Until lines, and it is the
        /// divisor for percentageofdays.
        /// </summary>
        private readonly DateTime _enddate;

        public RoomOccupancyReport(List<BaseObject> items, DateTime startdate, DateTime enddate,
                                   string reportDataLocation) : base(reportDataLocation)
        {
            _items = items;
            _startdate = startdate;
            _enddate = enddate;
        }

        public override Document CreateDocument()
        {
            var roomOccupancySection = GetReportXmlNode(@"RoomOccupancy\data.xml");
            Section section = CreateDefaultSection("RoomOccupancy\\background.jpg");

            // The groupby and calculated children of this element define the table's columns, in
            // document order.
            XmlNode xmlSection = XmlHelper.FindElement(roomOccupancySection, "section");

            // The Title text is used as a format string, with {0} for the start date and {1} for
            // the end date.
            section.AddParagraph(string.Format(GetText("Title"), _startdate.ToShortDateString(),
                                               _enddate.ToShortDateString()), "Heading1");
            section.AddParagraph();
            AddField(section, GetText("From"), _startdate.ToShortDateString(), true);
            AddField(section, GetText("Until"), _enddate.ToShortDateString(), true);

            section.AddParagraph();

            XmlNode xmlGroupByColumns = XmlHelper.FindElement(xmlSection, "groupby");
            List<Column> groupByColumns = GetColumns(xmlGroupByColumns);

            XmlNode xmlCalculatedColumns = XmlHelper.FindElement(xmlSection, "calculated");
            List<Column> sumColumns = GetColumns(xmlCalculatedColumns);

            FieldInfo startdateInfo = null;
            // The field lookup repeats until both fields are found and is then reused for every
            // later item; an item whose type lacks either field throws at GetValue.
            FieldInfo enddateInfo = null;

            var rowDatas = new RowDatas();
            foreach (BaseObject item in _items)
            {
                if (startdateInfo == null || enddateInfo == null)
                {
                    EntityInfo entityInfo = EntityInfo.GetInfo(item.GetType());
                    startdateInfo = entityInfo.FieldInfos.Find(a => a.Name == "StartDate");
                    enddateInfo = entityInfo.FieldInfos.Find(a => a.Name == "EndDate");
                }

                var groupByColumnData = new List<string>();
                for (int i = 0; i < groupByColumns.Count; i++)
                {
                    // Group-by values are resolved in column order, so they line up with the
                    // table's leading columns.
                    groupByColumnData.Add(ResolveFormatToString(item, groupByColumns[i].Value));
                }

                RowData rowData = rowDatas.FindOrCreate(groupByColumnData, sumColumns);

                // These casts need real DateTime values, so a null date throws.
                var startdate = (DateTime) startdateInfo.GetValue(item);
                var enddate = (DateTime) enddateInfo.GetValue(item);
                // Counts nights from the start date up to but not including the end date; Friday
                // and Saturday nights count as weekend. For example, Thursday to Sunday counts 1
                // weekday and 2 weekend nights, and an end on or before the start counts none.
                for (DateTime date = startdate; date < enddate; date = date.AddDays(1))
                {
                    if (date.DayOfWeek == DayOfWeek.Friday || date.DayOfWeek == DayOfWeek.Saturday)
                        rowData.NumberOfWeekendDays++;
                    else
                        rowData.NumberOfWeekDays++;
                }

                // Only plain columns are summed. CalculatedCells is read by the same index as
                // sumColumns, and formula columns add nothing here.
                for (int i = 0; i < sumColumns.Count; i++)
                {
                    if (!sumColumns[i].IsFunction)
                    {
                        rowData.CalculatedCells[i].Add(ResolveFormat(item, sumColumns[i].Value));
                    }
                }
            }

            rowDatas.SortByCells();

            {
                Table table = CreateTable(section, groupByColumns, sumColumns);

                // Toggled after every row, so the first row is unshaded and every second row is
                // shaded.
                var differenceBetweenRows = false;

                foreach (RowData rowData in rowDatas)
                {
                    Row row = table.AddRow();
                    for (int i = 0; i < rowData.Cells.Count; i++)
                    {
                        Cell cell = row.Cells[i];
                        cell.AddParagraph(rowData.Cells[i]);
                        if (differenceBetweenRows)
                        {
                            SetAlternatingColor(cell);
                        }
                    }

                    for (int i = 0; i < sumColumns.Count; i++)
                    {
                        // Calculated cells follow the group cells, so their table index is offset
                        // by the number of group values.
                        Cell cell = row.Cells[i + rowData.Cells.Count];

                        if (sumColumns[i].IsFunction)
                        {
                            string script = sumColumns[i].Value;
                            // This is tested before #FIXED, so a value holding both markers is
                            // treated as a division.
                            if (IsDivision(script))
                            {
                                int startIndex = script.IndexOf("#DIV(");
                                int endIndex = script.IndexOf(")", startIndex);
                                // Takes the text between "#DIV(" and the first ")" after it. For
                                // example, "#DIV(Revenue,Nights)" gives the parts Revenue and
                                // Nights; fewer than two parts throws at parts[1].
                                string parameters = script.Substring(startIndex + 5, endIndex - startIndex - 5);
                                string[] parts = parameters.Split(',');
                                CalculatedCellData calculatedCell0 = null;
                                CalculatedCellData calculatedCell1 = null;
                                foreach (CalculatedCellData calculatedCellData in rowData.CalculatedCells)
                                {
                                    // Names match case-insensitively but keep spaces, so " Nights"
                                    // does not match; if several cells match, the last one wins.
                                    if (calculatedCellData.Name.Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                                    {
                                        calculatedCell0 = calculatedCellData;
                                    }
                                    if (calculatedCellData.Name.Equals(parts[1], StringComparison.OrdinalIgnoreCase))
                                    {
                                        calculatedCell1 = calculatedCellData;
                                    }
                                }
                                // Revenue summing to 300 over 6 nights gives 50 here.
                                cell.AddParagraph(StringHelper.ConvertToString(Division(calculatedCell0, calculatedCell1)));
                            }
                            else
                                if (IsFixedValue(script))
                                {
                                    int startIndex = script.IndexOf("#FIXED(");
                                    int endIndex = script.IndexOf(")", startIndex);
                                    string parameters = script.Substring(startIndex + 7, endIndex - startIndex - 7);
                                    string[] parts = parameters.Split(',');
                                    // The kind in parts[0] is matched case-insensitively; an
                                    // unknown kind leaves the cell empty.
                                    switch (parts[0].ToLowerInvariant())
                                    {
                                        case "percentageofdays":
                                            {
                                                // The column named in parts[1] must match a column
                                                // name exactly; no match gives -1, and indexing
                                                // CalculatedCells with it throws.
                                                int i1 = sumColumns.FindIndex(item => item.Name == parts[1]);
                                                decimal nightsBooked = rowData.CalculatedCells[i1].Integer;
                                                // Uses the integer sum and falls back to the decimal
                                                // sum when the integer sum is zero.
                                                if (nightsBooked == 0)
                                                {
                                                    nightsBooked = rowData.CalculatedCells[i1].Decimal;
                                                }
                                                // Booked nights as a share of the report range in
                                                // days; for 15 nights over a 30-day range this gives
                                                // 50, shown as "50%". A range of no length gives 0.
                                                var days = (decimal) (_enddate - _startdate).TotalDays;
                                                var ratio = days == 0 ? 0 : nightsBooked/days*100;
                                                // The "#" format rounds to a whole number and prints
                                                // no digit for zero, so a ratio of 0 shows as "%".
                                                cell.AddParagraph(string.Format("{0:#}%", ratio));
                                                break;
                                            }
                                        case "numberofweekdays":
                                            // These counts come from the night loop above, per
                                            // row.
                                            cell.AddParagraph(rowData.NumberOfWeekDays.ToString());
                                            break;
                                        case "numberofweekenddays":
                                            cell.AddParagraph(rowData.NumberOfWeekendDays.ToString());
                                            break;
                                    }
                                }
                        }
                        else
                        {
                            // Plain columns show the integer sum if it is positive, otherwise the
                            // decimal sum through GetAsString.
                            cell.AddParagraph(rowData.CalculatedCells[i].GetAsString());
                        }
                        if (differenceBetweenRows)
                        {
                            SetAlternatingColor(cell);
                        }
                    }
                    differenceBetweenRows = !differenceBetweenRows;
                }
                return section.Document;
            }
        }

        private bool IsFixedValue(string s)
        {
            // The marker may appear anywhere in the value, not only at its start.
            return s.IndexOf("#FIXED(") >= 0;
        }

        private bool IsDivision(string s)
        {
            return s.IndexOf("#DIV(") >= 0;
        }

        private object Division(CalculatedCellData calculatedCell0, CalculatedCellData calculatedCell1)
        {
            // Each operand uses the decimal sum when positive and otherwise the integer sum, so
            // the cell types need not match. A name that matches no cell, or a divisor that sums
            // to zero, gives 0.
            if (calculatedCell0 == null || calculatedCell1 == null)
                return 0;
            decimal value0 = calculatedCell0.Decimal > 0 ? calculatedCell0.Decimal : calculatedCell0.Integer;
            decimal value1 = calculatedCell1.Decimal > 0 ? calculatedCell1.Decimal : calculatedCell1.Integer;
            // The result is boxed: an int 0 for a zero divisor, otherwise a decimal quotient.
            return value1 == 0 ? (object) 0 : value0/value1;
        }

        private List<Column> GetColumns(XmlNode xmlSection)
        {
            var columns = new List<Column>();
            foreach (XmlNode xmlColumn in xmlSection.ChildNodes)
            {
                // Only children named column, in any letter case, are read; their order sets both
                // the table's column order and the CalculatedCells index.
                if (xmlColumn.Name.Equals("column", StringComparison.OrdinalIgnoreCase))
                {
                    columns.Add(new Column(xmlColumn));
                }
            }

            return columns;
        }

        private Table CreateTable(Section section, IList<Column> groupByColumns, IList<Column> sumColumns)
        {
            // Group-by columns come first and calculated columns after them, matching the cell
            // indexes used when filling rows.
            Table table = CreateTable(section);

            for (int i = 0; i < groupByColumns.Count; i++)
            {
                MigraDocCore.DocumentObjectModel.Tables.Column column = table.AddColumn(new Unit(groupByColumns[i].Width));
                column.LeftPadding = 4;
                column.RightPadding = 4;
            }

            for (int i = 0; i < sumColumns.Count; i++)
            {
                MigraDocCore.DocumentObjectModel.Tables.Column column = table.AddColumn(new Unit(sumColumns[i].Width));
                column.LeftPadding = 4;
                column.RightPadding = 4;
                // Calculated columns are right-aligned and group-by columns keep the default
                // alignment.
                column.Format.Alignment = ParagraphAlignment.Right;
            }

            Row row = AddHeaderRow(table);
            for (int i = 0; i < groupByColumns.Count; i++)
            {
                // Header labels are the GetText values of the column names, centred with a black
                // bottom border.
                Paragraph para = row.Cells[i].AddParagraph(GetText(groupByColumns[i].Name));
                para.Format.Borders.Bottom.Color = ConvertColor(System.Drawing.Color.Black);
                para.Format.Alignment = ParagraphAlignment.Center;
            }

            for (int i = 0; i < sumColumns.Count; i++)
            {
                Paragraph para = row.Cells[i + groupByColumns.Count].AddParagraph(GetText(sumColumns[i].Name));
                para.Format.Borders.Bottom.Color = ConvertColor(System.Drawing.Color.Black);
                para.Format.Alignment = ParagraphAlignment.Center;
            }

            return table;
        }
    }
}
