/*
 * Builds a document that groups a list of objects by one resolved value and prints one table per
 * group. CreateDocument reads the report XML, takes column definitions from its columns element
 * through GetColumns and the grouping expression from the groupby element's value attribute, then
 * hands that expression to GroupItems. Each resulting group becomes a heading followed by a table
 * of translated column headers and the items' formatted values.
 */
using System.Collections.Generic;
using System.Xml;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Dradavex.Model.Objects;
using Dradavex.Reporting.Data.GroupByReferrerReport.Data;
using Column = Dradavex.Reporting.Data.GroupByReferrerReport.Data.Column;
namespace Dradavex.Reporting.Data.GroupByReferrerReport
    {
    public class GroupByReferrerReport : Base.Report
        {
        /// <summary>
        /// Only GroupItems reads this list, so the grouping reflects its contents at the time
        /// CreateDocument runs.
        /// </summary>
        private readonly List<BaseObject> _items;
        /// <summary>
        /// Printed as short dates in the From and Until fields; they do not filter the items.
        /// </summary>
        private readonly System.DateTime _startdate;
        private readonly System.DateTime _enddate;

        public GroupByReferrerReport(List<BaseObject> items, System.DateTime startdate, System.DateTime enddate, string reportDataLocation) : base(reportDataLocation)
            {
            _items = items;
            _startdate = startdate;
            _enddate = enddate;
            }
        public override Document CreateDocument()
            {
            XmlNode xmlroot = GetReportXmlNode("GroupByReferrer\\data.xml");
            Section section = CreateDefaultSection("GroupByReferrer\\background.jpg");
            XmlNode xmlgroupby = Common.XmlHelper.FindElement(xmlroot, @"groupby");
            section.AddParagraph(GetText("Title"), "Heading1");
            AddField(section, GetText("From"), _startdate.ToShortDateString(),true);
            AddField(section, GetText("Until"), _enddate.ToShortDateString(),true);
            //get columns
            List<Column> columns = GetColumns(xmlroot);
            List<GroupItem> groupByOptions = GroupItems(xmlgroupby.Attributes["value"].Value);
            // GroupItems returns groups in first-seen order, so sort them by key text; for
            // example, keys "B","A" end up as A then B.
            groupByOptions.Sort(delegate(GroupItem a, GroupItem b)
                                    {
                                    return a.Value.CompareTo(b.Value);
                                    });
            foreach (GroupItem gi in groupByOptions)
                {
                section.AddParagraph("");
                // Group heading: the key text at the Normal style font size plus 3, with a
                // half-point rule below it.
                var par = section.AddParagraph(gi.Value);
                par.Format.Font.Size = section.Document.Styles.Normal.Font.Size + 3;
                par.Format.Borders.Bottom.Visible = true;
                par.Format.Borders.Bottom.Width = new Unit(0.5, UnitType.Point);
                var table = CreateTable(section);
                // Every group table gets the same columns in XML order, so header and data cell
                // index i both map to columns[i].
                for (int i = 0; i < columns.Count; i++)
                    {
                    table.AddColumn(columns[i].Width);
                    }
                Row rr = AddHeaderRow(table);
                for (int i = 0; i < columns.Count; i++)
                    {
                    par = rr.Cells[i].AddParagraph(GetText(columns[i].Name));   
                    par.Format.Alignment = ParagraphAlignment.Center;
                    }
                for (int i = 0; i < gi.Items.Count; i++)
                    {
                    var r = table.AddRow();
                    BaseObject item = gi.Items[i];
                    for (int c = 0; c < columns.Count; c++)
                        {
                        r.Cells[c].AddParagraph(ResolveFormatToString(item, columns[c].ValueFormat));
                        }
                    }
                }
            return section.Document;
            }
        private List<Column> GetColumns(XmlNode xmlReport)
            {
            var result = new List<Column>();
            XmlNode xmlColumns = xmlReport.SelectSingleNode("columns");
            foreach (XmlNode child in xmlColumns.ChildNodes)
                {
                int width;
                // A missing or non-integer width attribute falls back to 150; for example,
                // width="abc" gives 150 and width="80" gives 80.
                if (child.Attributes["width"] == null || !int.TryParse(child.Attributes["width"].Value, out width))
                    {
                    width = 150;
                    }
                // The name attribute is stored raw and only translated through GetText when the
                // header row is built.
                result.Add(new Column(child.Attributes["name"].Value, child.Attributes["value"].Value, width)); 
                }
            return result;
            }
        private List<GroupItem> GroupItems(string groupByProperty)
            {
            var result = new List<GroupItem>();
            for (int i = 0; i < _items.Count; i++)
                {
                var groupByValueO = ResolveFormat(_items[i],groupByProperty);
                // Items whose grouping value resolves to null are left out of every group and so
                // never appear in the report.
                if(groupByValueO!=null)
                    {
                    string groupByValue = "";
                    if (groupByValueO is BaseObject)
                        {
                        // Referenced objects are keyed by their Id, other values by ToString.
                        groupByValue = ((BaseObject) groupByValueO).Id;
                        }
                    else
                        {
                        groupByValue = groupByValueO.ToString();
                        }
                    // Linear search with case-sensitive ==; for example, values "x","y","x" give
                    // two groups, the first holding items 0 and 2 in input order.
                    var gi = result.Find(delegate(GroupItem item) { return item.Value == groupByValue; });
                    if(gi==null)
                        {
                        gi = new GroupItem(groupByValue);
                        result.Add(gi);
                        }
                    gi.Items.Add(_items[i]);
                    }
                }

            return result;
            }
        }
}
