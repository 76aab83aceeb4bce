/*
 * Holds one positioned field of an invoice layout: its name, a value format with brace
 * placeholders, and x and y coordinates, all read from attributes of an XML element.
 */
using System.Xml;

namespace Dradavex.Reporting.Data.InvoiceReport.Data
{
    public class Field
    {
        public int X
        {
            get;
            set;
        }

        public int Y
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string ValueFormat
        {
            get;
            set;
        }
        /// <summary>
        /// All four attributes are required; a missing one, or an x or y that isn't an integer,
        /// throws.
        /// </summary>
        public Field(XmlNode xmlField)
        {
            Name = xmlField.Attributes["name"].Value;
            ValueFormat = xmlField.Attributes["value"].Value;
            X = int.Parse(xmlField.Attributes["x"].Value);
            Y = int.Parse(xmlField.Attributes["y"].Value);
        }
    }
}
