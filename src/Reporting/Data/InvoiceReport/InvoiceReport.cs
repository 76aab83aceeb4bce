/*
 * Lays out an invoice from an XML template over a background image, placing each text frame at
 * absolute point positions. Every child element named section becomes a title frame plus one frame
 * per field element. A section drawn once uses the first item, and a repeating section draws one
 * block per item, filling columns and then rows and starting a new page section when needed. A
 * totals section first sums each field over all items and then draws the sums once. The totals
 * dictionary lives for the whole document, so same-named fields in different totals sections add
 * into one sum.
 */
using System.Collections.Generic;
using System.Xml;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using Dradavex.Model.Objects;
using Dradavex.Reporting.Data.Base;
using Dradavex.Reporting.Data.InvoiceReport.Data;

namespace Dradavex.Reporting.Data.InvoiceReport
{
    public class InvoiceReport : Report
    {
        /// <summary>
        /// These are layout sizes in point units: the width is split evenly among a section's
        /// columns, and the height decides when a block starts a new page section.
        /// </summary>
        private const int PageWidthInPixels = 530;
        private const int PageHeightInPixels = 775;
        /// <summary>
        /// The objects that supply field values, read by index in list order, so block i of a
        /// repeating section shows item i.
        /// </summary>
        private readonly List<BaseObject> _items;

        public InvoiceReport(List<BaseObject> items, string reportDataLocation) : base(reportDataLocation)
        {
            _items = items;
        }

        /// <summary>
        /// Returns null when the attribute is absent, so optional attributes fall back to defaults:
        /// int.TryParse fails on null, and null never equals "1".
        /// </summary>
        private string GetAttribute(XmlNode xmlNode, string attributeName)
        {
            if (xmlNode.Attributes[attributeName] == null)
            {
                return null;
            }
            else
            {
                return xmlNode.Attributes[attributeName].Value;
            }
        }

        public override Document CreateDocument()
        {
            Section section = CreateDefaultSection("Invoice\\background.jpg");

            XmlNode invoiceSection = GetReportXmlNode(@"Invoice\data.xml");

            // Sums keyed by field name, created on first use by GetCalculated and read back after
            // the item loop.
            var calculatedFields = new Dictionary<string, CalculatedData>();

            foreach (XmlNode xmlSection in invoiceSection.ChildNodes)
            {
                if (xmlSection.Name == "section")
                {
                    // The name, x and y attributes are required; if one is missing, this line or
                    // int.Parse below throws.
                    string sectionName = xmlSection.Attributes["name"].Value;
                    string repeatOnMultiple = GetAttribute(xmlSection, "repeatonmultiple");
                    string showStatistics = GetAttribute(xmlSection, "showstotals");

                    int height;
                    // A missing or non-numeric height gives -1, which turns off vertical stepping
                    // for this section.
                    if (!int.TryParse(GetAttribute(xmlSection, "height"), out height))
                        height = -1;

                    int columns;
                    if (!int.TryParse(GetAttribute(xmlSection, "columns"), out columns))
                        columns = 1;

                    int repeated = 1;
                    // A repeating or totals section loops once per item; any other section runs
                    // once on _items[0], so the list must hold at least one item when such a
                    // section has fields.
                    if (repeatOnMultiple == "1" || showStatistics == "1")
                    {
                        repeated = _items.Count;
                    }

                    int x = int.Parse(xmlSection.Attributes["x"].Value);
                    // iy is a variable and not a constant because it drops to 0 when blocks move
                    // onto a new page section; each template section starts again from its own y.
                    int iy = int.Parse(xmlSection.Attributes["y"].Value);

                    int xOffset = 0;
                    int yOffset = 0;
                    int columnIndex = 0;
                    for (int i = 0; i < repeated; i++)
                    {
                        if (showStatistics != "1")
                        {
                            // Titles are numbered 1, 2, 3 only when more than one block is drawn;
                            // an index of 0 leaves the title without a number.
                            AddSection(xmlSection, section, sectionName, iy + yOffset, x + xOffset,
                                       repeated > 1 ? i + 1 : 0);
                        }

                        foreach (XmlNode xmlField in xmlSection.ChildNodes)
                        {
                            if (xmlField.Name == "field")
                            {
                                if (showStatistics == "1")
                                {
                                    // Totals sections draw nothing inside the loop; each field's
                                    // value for item i goes into the sum named by the field, and
                                    // int and decimal values end up in separate sums.
                                    GetCalculated(calculatedFields, xmlField.Attributes["name"].Value).Add(
                                        ResolveFormat(_items[i], xmlField.Attributes["value"].Value));
                                }
                                else
                                {
                                    var field = new Data.Field(xmlField);
                                    // Field positions are relative to the block origin. For
                                    // example, a section at y 100 with a field at Y 20 lands at
                                    // 220 after two rows of height 50.
                                    AddField(section, xmlField, sectionName, field.Y + iy + yOffset, field.X + xOffset,
                                             _items[i]);
                                }
                            }
                        }

                        // Fills the columns of a row left to right, then moves down by the height
                        // and starts a new page section when the next block would pass the page
                        // height; a totals section only sums here and takes no room.
                        if (columnIndex + 1 < columns)
                        {
                            columnIndex++;
                            // The step uses integer division: with 3 columns each step is 530/3 =
                            // 176 points.
                            xOffset += PageWidthInPixels/columns;
                        }
                        else
                            if (height > 0 && showStatistics != "1")
                            {
                                columnIndex = 0;
                                yOffset += height;
                                xOffset = 0;
                                // With y 100 and height 200, rows land at 100, 300 and 500; after
                                // the third row 100 + 600 + 200 = 900 exceeds 775, so the next
                                // block starts at the top of a new section.
                                if (iy + yOffset + height > PageHeightInPixels)
                                {
                                    // Reassigning section sends every later block and template
                                    // section to the new page section.
                                    section = section.Document.AddSection();
                                    iy = 0;
                                    yOffset = 0;
                                }
                            }
                    }

                    if (showStatistics == "1")
                    {
                        // The summed block is drawn once, at the section's own x and the current
                        // iy, in whichever page section is current at that point.
                        AddSection(xmlSection, section, sectionName, iy, x, 0);
                        foreach (XmlNode xmlField in xmlSection.ChildNodes)
                        {
                            if (xmlField.Name == "field")
                            {
                                var field = new Data.Field(xmlField);
                                AddField(section, xmlField, sectionName, field.Y + iy, field.X,
                                         GetCalculated(calculatedFields, xmlField.Attributes["name"].Value).
                                             GetAsString());
                            }
                        }
                    }
                }
            }
            // Every page section belongs to the same document, so returning the last section's
            // document returns the whole invoice.
            return section.Document;
        }

        /// <summary>
        /// Creates an empty sum on first request, so the summing pass and the drawing pass share
        /// one instance per name.
        /// </summary>
        private CalculatedData GetCalculated(Dictionary<string, CalculatedData> calculatedFields, string name)
        {
            if (!calculatedFields.ContainsKey(name))
            {
                calculatedFields.Add(name, new CalculatedData());
            }
            return calculatedFields[name];
        }

        private void AddSection(XmlNode xmlSection, Section section, string sectionName, int y, int x, int? index)
        {
            TextFrame textFrame = CreateTextFrame(section, x, y);
            string counter = "";
            if (index != 0)
            {
                counter = " " + index;
            }
            // The section name serves as the GetText key for the title, and the optional counter
            // follows it after a space.
            Paragraph para = textFrame.AddParagraph(GetText(sectionName) + counter);
            para.Format.Font = new Font("Arial", Unit.FromPoint(14));
        }

        private void AddField(Section section, XmlNode xmlField, string sectionName, int y, int x,
                              BaseObject item)
        {
            var field = new Data.Field(xmlField);
            // Resolves the field's ValueFormat against the item and then draws through the string
            // overload.
            AddField(section, xmlField, sectionName, y, x, ResolveFormatToString(item, field.ValueFormat));
        }

        private void AddField(Section section, XmlNode xmlField, string sectionName, int y, int x,
                              string fieldValue)
        {
            var field = new Data.Field(xmlField);
            TextFrame textFrame = CreateTextFrame(section, x, y);
            Paragraph para = textFrame.AddParagraph();
            // The label key is "section.field", for example "Customer.Name"; the label is bold and
            // followed by a space, then comes the value in regular type.
            FormattedText text = para.AddFormattedText(GetText(string.Format("{0}.{1}", sectionName, field.Name)) + " ");
            text.Font = new Font("Arial", Unit.FromPoint(10));
            text.Bold = true;
            text = para.AddFormattedText(fieldValue);
            text.Font = new Font("Arial", Unit.FromPoint(10));
        }

        /// <summary>
        /// Positions are in points, left measured relative to the character and top relative to the
        /// margin. Wrap-through lets frames overlay the background and each other, and every frame
        /// is a fixed 300 points wide.
        /// </summary>
        private TextFrame CreateTextFrame(Section section, int x, int y)
        {
            TextFrame textFrame = section.AddTextFrame();
            textFrame.Left = Unit.FromPoint(x);
            textFrame.Top = Unit.FromPoint(y);
            textFrame.RelativeHorizontal = RelativeHorizontal.Character;
            textFrame.RelativeVertical = RelativeVertical.Margin;
            textFrame.WrapFormat.Style = WrapStyle.Through;
            textFrame.Width = Unit.FromPoint(300);
            return textFrame;
        }
    }
}
