/*
 * Describes one room status column read from a column element: name, display text format,
 * brace-wrapped value field and width, all required.
 */
using System.Xml;

namespace Dradavex.Reporting.Data.RoomStatusChangeReport.Data
{
    class Column
    {
        public string Name { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// A Value of "{X}" gives the field name "X".
        /// </summary>
        public string ValueFieldName { get { return Value.Substring(1,Value.Length-2); } }
        public string Text { get; set; }
        public int Width { get; set; }

        public Column(XmlNode xmlColumn)
        {
            Name = xmlColumn.Attributes["name"].Value;
            Text = xmlColumn.Attributes["text"].Value;
            Value = xmlColumn.Attributes["value"].Value;
            Width = int.Parse(xmlColumn.Attributes["width"].Value);
        }
        
        
    }
}
