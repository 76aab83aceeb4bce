/*
 * Holds one report column's definition: its header name, the value format resolved for each row,
 * and its width.
 */
namespace Dradavex.Reporting.Data.GroupByReferrerReport.Data
    {
    public class Column
        {
        public string Name { get; set; }
        public string ValueFormat { get; set; }
        public int Width { get; set; }

        public Column(string name, string value, int width)
            {
            Name = name;
            ValueFormat = value;
            Width = width;
            }
        }
}
