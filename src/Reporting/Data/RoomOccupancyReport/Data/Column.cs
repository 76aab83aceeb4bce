/*
 * Reads one table column from an XML element: label name, value expression and width. A value that
 * starts with # is a formula instead of a field format.
 */
using System.Xml;

namespace Dradavex.Reporting.Data.RoomOccupancyReport.Data
{
    public class Column
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public string ValueFieldName
        {
            // Strips the first and last character, so a five-character value yields its middle
            // three; a null value, or one shorter than two characters, throws.
            get { return Value.Substring(1, Value.Length - 2); }
        }

        public int Width { get; set; }

        public bool IsFunction
        {
            get { return !string.IsNullOrEmpty(Value) && Value[0] == '#'; }
        }

        public Column(XmlNode xmlColumn)
        {
            Name = xmlColumn.Attributes["name"].Value;
            Value = xmlColumn.Attributes["value"].Value;
            Width = int.Parse(xmlColumn.Attributes["width"].Value);
        }
    }
}
