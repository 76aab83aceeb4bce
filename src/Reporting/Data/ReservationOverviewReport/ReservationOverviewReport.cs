/*
 * Turns a list of items and a period into a MigraDoc document: a heading, the From and Until
 * dates, then a table whose columns come from the "column" elements inside the "section" element
 * of the layout XML. CreateDocument reads those columns through GetColumns and has CreateTable
 * build the column definitions and the header row. It then adds one row per item in list order,
 * shades every second row and sums the columns marked for a total. GetAlignment sets each column's
 * alignment and, when the layout gives none, falls back to the field metadata that GetFieldInfo
 * finds by walking a path through the first item's type.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dradavex.Common;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.Reporting.Data.Base;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Column = Dradavex.Reporting.Data.ReservationOverviewReport.Data.Column;

namespace Dradavex.Reporting.Data.ReservationOverviewReport
{
    /// <summary>
    /// Table of the reservations in the period: one row per item with the columns of the layout
    /// XML, and below them a total for every column that asks for one.
    /// </summary>
    public class ReservationOverviewReport : Report
    {
        /// <summary>
        /// List order is row order. When alignment has to be derived, the first item's type stands
        /// for every item.
        /// </summary>
        private readonly List<BaseObject> _items;
        private readonly DateTime _startdate;
        private readonly DateTime _enddate;

        public ReservationOverviewReport(List<BaseObject> items, DateTime startdate, DateTime enddate, string reportDataLocation)
            : base(reportDataLocation)
        {
            _items = items;
            _startdate = startdate;
            _enddate = enddate;
        }

        #region Report Implementation
        public override Document CreateDocument()
        {
            XmlNode xmlNode = GetReportXmlNode(@"ReservationOverview\data.xml");
            Section section = CreateDefaultSection(@"ReservationOverview\background.jpg");
            // The column definitions are the child elements of this "section" element, not of the
            // root node.
            XmlNode xmlSection = XmlHelper.FindElement(xmlNode, "section");

            section.AddParagraph(GetText("Title"), "Heading1");
            AddField(section, GetText("From"), _startdate.ToShortDateString(), true);
            AddField(section, GetText("Until"), _enddate.ToShortDateString(), true);
            // An empty paragraph separates the period lines from the table.
            section.AddParagraph();

            List<Column> columns = GetColumns(xmlSection);
            Table table = CreateTable(section, columns);

            // One accumulator per column, at the same index as its column; only columns with
            // ShowTotalForCurrency are ever added to.
            var totals = new CalculatedData[columns.Count];
            for (int i = 0; i < totals.Length; i++)
            {
                totals[i] = new CalculatedData();
            }

            var differenceBetweenRows = false;
            foreach (BaseObject item in _items)
            {
                Row row = table.AddRow();
                for (int i = 0; i < columns.Count; i++)
                {
                    // The cell index matches the column index because CreateTable added exactly
                    // one table column per layout column, in the same order.
                    Cell cell = row.Cells[i];
                    cell.AddParagraph(ResolveFormatToString(item, columns[i].Value));
                    if (columns[i].ShowTotalForCurrency)
                    {
                        // The total adds the resolved value, not the formatted text shown in the
                        // cell.
                        totals[i].Add(ResolveFormat(item, columns[i].Value));
                    }
                    if (differenceBetweenRows)
                    {
                        SetAlternatingColor(cell);
                    }
                }
                // The flag flips after every item, so the 1st, 3rd and 5th rows stay plain and the
                // 2nd and 4th are shaded.
                differenceBetweenRows = !differenceBetweenRows;
            }

            // The total row is labelled in the first column and shows the sums as currency.
            if (columns.Exists(delegate(Column column) { return column.ShowTotalForCurrency; }))
            {
                Row row = table.AddRow();
                row.Format.Font.Bold = true;
                row.Borders.Top.Visible = true;
                // If the first column also shows a total, its cell holds two paragraphs: the label
                // and then the sum.
                row.Cells[0].AddParagraph(GetText("Total"));
                for (int i = 0; i < columns.Count; i++)
                {
                    if (columns[i].ShowTotalForCurrency)
                    {
                        row.Cells[i].AddParagraph(totals[i].GetAsString());
                    }
                }
            }
            return section.Document;
        }

        private Table CreateTable(Section section, List<Column> columns)
        {
            // The base overload creates the table in the section; this overload adds the layout's
            // columns and the header row to it.
            Table table = CreateTable(section);
            for (int i = 0; i < columns.Count; i++)
            {
                MigraDocCore.DocumentObjectModel.Tables.Column column = table.AddColumn(new Unit(columns[i].Width));
                column.LeftPadding = 4;
                column.RightPadding = 4;
                column.Format.Alignment = GetAlignment(columns[i]);
            }

            Row row = AddHeaderRow(table);
            for (int i = 0; i < columns.Count; i++)
            {
                Paragraph paragraph = row.Cells[i].AddParagraph(GetText(columns[i].Name));
                // A black bottom border under each header paragraph separates the header from the
                // data rows.
                paragraph.Format.Borders.Bottom.Color = ConvertColor(System.Drawing.Color.Black);
            }
            return table;
        }

        /// <summary>
        /// The layout's alignment (left, center, right or justify) wins; without one the type of
        /// the column's field decides, through ReportColumnTypeHandler.
        /// </summary>
        private ParagraphAlignment GetAlignment(Column column)
        {
            ParagraphAlignment alignment;
            // Case is ignored, so "right" in the layout matches ParagraphAlignment.Right.
            if (column.Alignment != null && Enum.TryParse(column.Alignment, true, out alignment))
            {
                return alignment;
            }
            FieldInfo fieldInfo = GetFieldInfo(column.ValueFieldName);
            if (fieldInfo == null)
            {
                // A path that names no field, or a report with no items, gives left alignment.
                return ParagraphAlignment.Left;
            }
            System.Windows.Forms.HorizontalAlignment horizontalAlignment = new ReportColumnTypeHandler().GetReportColumnSettings(fieldInfo).HorizontalAlignment;
            // Maps by name: Left, Center and Right exist in both enums, so e.g.
            // HorizontalAlignment.Right becomes ParagraphAlignment.Right.
            return (ParagraphAlignment)Enum.Parse(typeof(ParagraphAlignment), horizontalAlignment.ToString());
        }

        /// <summary>
        /// Follows a path such as "Guest.Name" through the fields of the first item's type; null
        /// without items or when a step names no field (e.g. a value with literal text).
        /// </summary>
        private FieldInfo GetFieldInfo(string path)
        {
            if (_items.Count == 0)
            {
                return null;
            }
            Type type = _items[0].GetType();
            FieldInfo fieldInfo = null;
            // For "Guest.Name" the first step finds Guest on the item's type and switches to
            // Guest's type, then finds Name there; the field of the last step is returned. Names
            // match without regard to case.
            foreach (string name in path.Split('.'))
            {
                fieldInfo = EntityInfo.GetInfo(type).FieldInfos.Find(delegate(FieldInfo item) { return item.Name.Equals(name, StringComparison.OrdinalIgnoreCase); });
                if (fieldInfo == null)
                {
                    return null;
                }
                type = fieldInfo.CSharpType;
            }
            return fieldInfo;
        }

        private List<Column> GetColumns(XmlNode xmlSection)
        {
            List<Column> columnList = new List<Column>();
            foreach (XmlNode xmlColumn in xmlSection.ChildNodes)
            {
                // Only elements named "column", in any case, become columns, in document order;
                // any other child node is skipped.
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
