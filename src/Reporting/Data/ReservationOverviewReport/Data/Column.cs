/*
 * Describes one column of the reservation overview layout, read from the attributes of a column
 * element: its name, value, width, optional alignment and whether a currency total is shown.
 */
using System.Xml;

namespace Dradavex.Reporting.Data.ReservationOverviewReport.Data
{
    class Column
    {
        public string Name { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Strips the first and last characters of Value, so "{X}" gives "X"; Value needs at least
        /// two characters.
        /// </summary>
        public string ValueFieldName { get { return Value.Substring(1,Value.Length-2); } }
        public int Width { get; set; }
        public string Alignment { get; set; }
        public bool ShowTotalForCurrency { get;set; }

        public Column(XmlNode xmlColumn)
        {
            Name = xmlColumn.Attributes["name"].Value;
            Value = xmlColumn.Attributes["value"].Value;
            Width = int.Parse(xmlColumn.Attributes["width"].Value);
            Alignment = xmlColumn.Attributes["alignment"] != null ?xmlColumn.Attributes["alignment"].Value:null;
            bool showtotal;
            // ShowTotalForCurrency stays false when the attribute is absent or isn't a valid
            // boolean.
            if (xmlColumn.Attributes["showtotalforcurrency"] != null && bool.TryParse(xmlColumn.Attributes["showtotalforcurrency"].Value, out showtotal))
            {
                ShowTotalForCurrency = showtotal; 
            }
        }
        
        
    }
}
