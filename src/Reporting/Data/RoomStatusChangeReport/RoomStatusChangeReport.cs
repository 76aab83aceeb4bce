/*
 * Builds a day-by-day room status change table for a date range from a list of model objects.
 * CreateDocument loads the layout XML, whose section element gives the first column width and a
 * list of column elements, each naming a date field. CreateDateData sorts the items into date
 * entries by the value of each such DateTime field and marks, on a text line, which columns it
 * came from. The main loop then writes, for every day in the range that has data, one table row
 * per line, with the date shown only on the first row of that day.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.Reporting.Data.Base;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using Dradavex.Common;
using Dradavex.Reporting.Data.RoomStatusChangeReport.Data;
using Column = Dradavex.Reporting.Data.RoomStatusChangeReport.Data.Column;
using Row = MigraDocCore.DocumentObjectModel.Tables.Row;

namespace Dradavex.Reporting.Data.RoomStatusChangeReport
{
    public class RoomStatusChangeReport : Report
    {
        private readonly List<BaseObject> _items;
        private readonly DateTime _startdate;
        private readonly DateTime _enddate;

        public RoomStatusChangeReport(List<BaseObject> items, DateTime startdate, DateTime enddate, string reportDataLocation)
            :base(reportDataLocation)
        {
            _items = items;
            _startdate = startdate;
            _enddate = enddate;
        }

        #region Report Implementation
        public override Document CreateDocument()
        {
            // Loaded first because it sets the report name that GetText needs for the title and
            // the column headers.
            XmlNode xmlNode = GetReportXmlNode (@"RoomStatusChange\data.xml");
            Section section=CreateDefaultSection(@"RoomStatusChange\background.jpg");
            XmlNode xmlSection = XmlHelper.FindElement(xmlNode, "section");

            section.AddParagraph(GetText("Title"), "Heading1");
            List<Column> columns = GetColumns(xmlSection);
            // The section's x attribute is the width, in points, of the leading column, which
            // stays empty in data rows.
            int dateColumnSize=int.Parse(xmlSection.Attributes["x"].Value);
            Table table = CreateTable(section, dateColumnSize,columns);
            // With no items, only the title and the header row are written.
            if (_items.Count > 0)
            {
                // Field metadata comes from the first item's type and is used for every item.
                EntityInfo info = EntityInfo.GetInfo(_items[0].GetType());

                DateDatas dates = CreateDateData(columns, info);
                dates.Sort(delegate(DateData d1, DateData d2) { return d1.DateTime.CompareTo(d2.DateTime); });
                // Every calendar day from start to end date inclusive is checked; days with no
                // data add no rows, and dates outside the range are never printed.
                for (DateTime dt = _startdate; dt <= _enddate; dt = dt.AddDays(1))
                {
                    // Matches on the date part only, so the time of day in either value doesn't
                    // matter.
                    DateData date = dates.Find(delegate(DateData item) { return item.DateTime.Date == dt.Date; });
                    if (date != null)
                    {
                        date.Lines.SortOnText();
                        Row row=null;
                        for(int i = 0; i < date.Lines.Count; i++)
                        {                            
                            LineData line = date.Lines[i];
                            // The first line of a date starts the group: a bold date in the second
                            // column, and KeepWith set to the remaining line count keeps the group
                            // on one page, e.g. 3 lines give KeepWith 2.
                            if (row == null)
                            {
                                row = table.AddRow();
                                row.Cells[1].AddParagraph(date.DateTime.ToShortDateString());
                                row.Cells[1].Format.Font.Bold = true;
                                row.KeepWith = date.Lines.Count - 1;
                            }
                            else
                            {
                                row = table.AddRow();                                
                                // Later lines of the same date leave the date cell blank.
                                row.Cells[1].AddParagraph(" ");
                            }
                            row.TopPadding = Unit.FromPoint(2);
                            row.BottomPadding = Unit.FromPoint(1);

                            for (int iColumn = 0; iColumn < columns.Count; iColumn++)
                            {
                                // Data cells start at index 2, after the spacer and date columns;
                                // a line's text shows only in columns whose flag is set, and a
                                // space elsewhere.
                                row.Cells[iColumn + 2].AddParagraph(line.Columns[iColumn] ? line.Text : " ");
                                // Lines before the last get a faint gray rule, alpha 64, under
                                // their data cells only.
                                if (i < date.Lines.Count - 1)
                                {
                                    row.Cells[iColumn + 2].Borders.Bottom.Visible = true;
                                    row.Cells[iColumn + 2].Borders.Bottom.Color = ConvertColor(System.Drawing.Color.FromArgb(64, System.Drawing.Color.DimGray));
                                    row.Cells[iColumn + 2].Borders.DistanceFromBottom = Unit.FromPoint(2);                                    
                                }
                            }
                            // The last line gets a solid gray rule across the whole row, closing
                            // the date group.
                            if (i == date.Lines.Count - 1)
                            {
                                row.Format.Borders.Bottom.Visible = true;
                                row.Format.Borders.Bottom.Color = ConvertColor(System.Drawing.Color.DimGray);
                                row.Format.Borders.DistanceFromBottom = Unit.FromPoint(2);                                
                            }
                        }
                    }
                }
            }
            
            // The document created by CreateDefaultSection, which the section belongs to.
            return section.Document;
        }

        /// <summary>
        /// Column 0 has width x, column 1 holds dates at 100 points, then one column per layout
        /// column at its width; the header row labels only the data columns, using each column name
        /// as a translation key.
        /// </summary>
        private Table CreateTable(Section section,int x,List<Column>columns)
        {            
            Table table = CreateTable(section);
            table.AddColumn(new Unit(x));            
            table.AddColumn(new Unit(100));
            int i;
            for (i = 0; i < columns.Count; i++)
            {
                table.AddColumn(new Unit(columns[i].Width));
            }

            Row row = AddHeaderRow(table);
            for (i = 0; i < columns.Count; i++)
            {
                Paragraph paragraph = row.Cells[i + 2].AddParagraph(GetText(columns[i].Name));
                paragraph.Format.Borders.Bottom.Color = ConvertColor(System.Drawing.Color.Black);
            }
            return table;
        }

        private DateDatas CreateDateData(List<Column> columns,EntityInfo entityInfo)
        {
            DateDatas dates = new DateDatas();
            for (int iColumn = 0; iColumn < columns.Count; iColumn++)
            {
                // Copy of the loop index for the delegates below.
                int iColumnCopy = iColumn;
                // Matched by exact, case-sensitive name against the column's value with its braces
                // removed.
                FieldInfo info = entityInfo.FieldInfos.Find(delegate(FieldInfo item) { return item.Name == columns[iColumnCopy].ValueFieldName; });
                // Only columns bound to DateTime fields contribute; others leave their flags false
                // on every line.
                if (info.CSharpType == typeof(DateTime))
                {
                    _items.ForEach(delegate(BaseObject item)
                                   {
                                       // Each item's date in this field selects a date entry, and
                                       // the column's text format resolved against the item
                                       // selects a line in it; the flag for this column is set on
                                       // that line.
                                       DateTime dt = (DateTime) info.GetValue(item);
                                       string text = ResolveFormatToString(item, columns[iColumnCopy].Text);
                                       DateData dateData = dates.FindOrCreate(dt);
                                       LineData lineData = dateData.Lines.FindOrCreate(text, columns.Count);
                                       lineData.Columns[iColumnCopy] = true;
                                   }
                        );
                }
            }
            return dates;
        }

        private List<Column> GetColumns(XmlNode xmlSection)
        {
            // Column elements are matched case-insensitively and kept in document order, which
            // sets the table column order; other child nodes are ignored.
            List<Column> columnList = new List<Column>();
            foreach (XmlNode xmlColumn in xmlSection.ChildNodes)
            {
                if (xmlColumn.Name.Equals("column", StringComparison.OrdinalIgnoreCase))
                {
                    columnList.Add(new Column(xmlColumn));
                }
            }
            return columnList;
        }
        #endregion

       


    }
}
