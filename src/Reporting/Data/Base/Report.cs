/*
 * Base class for reports that build a MigraDocCore document from an XML layout file kept under a
 * report data folder. A derived report first loads its layout with GetReportXmlNode, which also
 * records the report name that GetText needs for translated labels. It then calls
 * CreateDefaultSection to start a fresh A4 document and adds tables, header rows and fields with
 * the helpers here. ResolveFormat fills brace placeholders in a layout string with field values
 * read from a model object through its entity metadata, following dotted paths across referenced
 * objects.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using Dradavex.Internationalization;

namespace Dradavex.Reporting.Data.Base
{
    /// <summary>
    /// Subclasses build the whole document in CreateDocument; the helpers keep the document and
    /// report name in fields, so one instance builds one document at a time.
    /// </summary>
    public abstract class Report
    {
        /// <summary>
        /// Set from the name attribute of the report element by GetReportXmlNode; GetText builds
        /// translation keys from it, so it stays null until that call.
        /// </summary>
        protected string _reportName;
        /// <summary>
        /// Replaced with a new Document on every CreateDefaultSection call.
        /// </summary>
        private Document _document;
        /// <summary>
        /// Folder that GetReportLocation combines relative paths with; the parameterless
        /// constructor leaves it null, and Path.Combine throws on a null part.
        /// </summary>
        private string _reportDataLocation;

        public abstract Document CreateDocument();

        protected Report()
        {
        }

        protected Report(string reportDataLocation)
        {
            _reportDataLocation = reportDataLocation;
        }

        protected Section CreateDefaultSection()
        {
            // Same section setup with no background image.
            return this.CreateDefaultSection(null);
        }

        protected string GetReportLocation(string location)
        {
            // Path.Combine returns location unchanged when it is already a rooted path.
            return Path.Combine(_reportDataLocation, location);
        }

        protected void SetAlternatingColor(MigraDocCore.DocumentObjectModel.Tables.Cell cell)
        {
            // Alpha 64 out of 255 gives a light, translucent steel blue for shading every other
            // row.
            cell.Shading.Color = this.ConvertColor(System.Drawing.Color.FromArgb(64, System.Drawing.Color.SteelBlue));
        }

        protected Section CreateDefaultSection(string backgroundImage)
        {
            // A new document is made on each call; the returned section belongs to it, and derived
            // reports return it through section.Document.
            _document = new Document();
            _document.UseCmykColor = true;
            _document.Info.Title = "Altavex";
            _document.Info.Subject = "";
            // A license object built without license text keeps its initial name, an empty string.
            _document.Info.Author = new Security.AltavexLicense().Name;

            _document.DefaultPageSetup.PageFormat = PageFormat.A4;

            _document.DefaultPageSetup.RightMargin = Unit.FromMillimeter(10);
            _document.DefaultPageSetup.LeftMargin = Unit.FromMillimeter(10);
            // The bottom margin keeps the MigraDoc default.
            _document.DefaultPageSetup.TopMargin = Unit.FromMillimeter(10);

            // Title paragraphs added with the Heading1 style come out at 18 pt, centred, with 1.5
            // line spacing.
            Style style = _document.Styles["Heading1"];
            style.Font.Size = Unit.FromPoint(18);
            style.ParagraphFormat.LineSpacingRule = LineSpacingRule.OnePtFive;
            style.ParagraphFormat.Alignment = ParagraphAlignment.Center;

            Section section = _document.AddSection();
            if (!string.IsNullOrEmpty(backgroundImage))
            {
                // The image name is relative to the report data folder; a missing file is skipped
                // without error, leaving a plain section.
                backgroundImage = GetReportLocation(backgroundImage);
                if (File.Exists(backgroundImage))
                {
                    // MigraDocCore reads image files through an image source, set once per process.
                    if (ImageSource.ImageSourceImpl == null)
                        ImageSource.ImageSourceImpl = new PdfSharpCore.Utils.ImageSharpImageSource<SixLabors.ImageSharp.PixelFormats.Rgba32>();
                    Image image = section.AddImage(ImageSource.FromFile(backgroundImage));
                    // Through wrapping lets the following content flow over the image, so it acts
                    // as a page background.
                    image.WrapFormat.Style = WrapStyle.Through;
                }                
            }

            return section;
        }

        /// <summary>
        /// Only top-level nodes of the loaded file are checked; the first one named report is
        /// returned, and its name attribute, which must exist, becomes _reportName. Returns null
        /// when there is none.
        /// </summary>
        protected XmlNode GetReportXmlNode( string relativeDataPath)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(GetReportLocation(relativeDataPath));
            foreach (XmlNode node in xml.ChildNodes)
            {
                if (node.Name == "report")
                {
                    _reportName = node.Attributes["name"].Value;
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Always yields text: every placeholder value goes through ValueHandler, and an empty
        /// result stays an empty string rather than null.
        /// </summary>
        protected string ResolveFormatToString(Model.Objects.BaseObject item, string valueFormat)
        {
            return ResolveFormat(item, valueFormat, true) as string;
        }

        /// <summary>
        /// Returns the field's own value, not text, when valueFormat is one whole placeholder such
        /// as {A}; otherwise the filled-in string, or null if it comes out empty.
        /// </summary>
        protected object ResolveFormat(Model.Objects.BaseObject item, string valueFormat)
        {
            return ResolveFormat(item, valueFormat, false);
        }

        /// <summary>
        /// Works through each {path} in valueFormat from left to right. Each dot-separated part
        /// names a field, matched case-insensitively in the metadata of the current type, and its
        /// value becomes the object for the next part, so every part but the last must yield a
        /// BaseObject. For "x {A.B}" the value of A is read from item, B from that value, and B's
        /// text replaces {A.B}. A null anywhere on the path replaces the placeholder with an empty
        /// string.
        /// </summary>
        private object ResolveFormat(Model.Objects.BaseObject item, string valueFormat, bool convertToString)
        {
            string resultString = valueFormat;

            int startPos = valueFormat.IndexOf('{');
            while (startPos >= 0)
            {
                int endPos = valueFormat.IndexOf('}', startPos);
                string field = valueFormat.Substring(startPos + 1, endPos - startPos - 1);
                string[] fields = field.Split(new char[] { '.' });

                Type type = item.GetType();
                object value = null;
                string result = string.Empty;
                for (int i = 0; i < fields.Length; i++)
                {
                    Model.Metadata.EntityInfo info = Model.Metadata.EntityInfo.GetInfo(type);
                    List<Model.Metadata.FieldInfo> fieldInfos = info.FieldInfos;
                    Model.Metadata.FieldInfo fieldInfo = fieldInfos.Find(delegate(Model.Metadata.FieldInfo obj) {
                        return obj.Name.Equals(fields[i], StringComparison.OrdinalIgnoreCase);
                    });
                    // On the first part value is still null, so the field is read from item; later
                    // parts read from the previous part's value.
                    value = fieldInfo.GetValue((Model.Objects.BaseObject)value ?? item);
                    if (value != null && i == fields.Length - 1)
                    {
                        // A raw value comes back only when no string is asked for and the
                        // placeholder spans the whole format: for "{A}" LastIndexOf('{') is 0 and
                        // IndexOf('}') is the last index, so A's value is returned unconverted;
                        // for "x{A}" the 1 > 0 test forces text.
                        if (convertToString || valueFormat.LastIndexOf('{') > 0 || valueFormat.IndexOf('}') < valueFormat.Length - 1)
                        {
                            result = new Common.ValueHandler().ConvertValueToString(value, fieldInfo);
                        }
                        else
                        {
                            return value;
                        }
                        type = item.GetType();
                    }
                    else
                    {
                        if(value == null)
                        {
                            break;
                        }
                        type = value.GetType();
                    }
                }
                // Replace swaps every copy of this placeholder at once; the search for the next
                // one continues in the unchanged valueFormat, so its indices stay valid while
                // resultString changes length.
                resultString = resultString.Replace("{" + field + "}", result);
                startPos = valueFormat.IndexOf('{', endPos);
            }
            // An empty result in a non-string call becomes null, e.g. "{A}" with A null.
            if (string.IsNullOrEmpty(resultString) && !convertToString)
            {
                return null;
            }
            return resultString;
        }

        protected MigraDocCore.DocumentObjectModel.Color ConvertColor(System.Drawing.Color c)
        {
            // Copies the alpha and RGB channels one to one into a MigraDoc colour.
            return new MigraDocCore.DocumentObjectModel.Color(c.A, c.R, c.G, c.B);    
        }        

        protected Table CreateTable(Section section)
        {
            Table table = section.AddTable();
            // Five points above and below each cell, none at the sides.
            table.BottomPadding = Unit.FromPoint(5);
            table.TopPadding = Unit.FromPoint(5);
            table.LeftPadding = 0;
            table.RightPadding = 0;
            return table;
        }

        protected void AddField(Section section, string label, string value, bool isLabelBold)
        {
            Paragraph paragraph = section.AddParagraph();
            // Label and value share one paragraph with no separator added between them; only the
            // label is bold, and only when isLabelBold is set.
            FormattedText formattedText = paragraph.AddFormattedText(label);
            formattedText.Font.Bold = isLabelBold;
            paragraph.AddText(value);
        }

        protected Row AddHeaderRow(Table table)
        {
            Row row = table.AddRow();
            // Rows with HeadingFormat are repeated at the top of each page the table spans.
            row.HeadingFormat = true;
            row.Format.Font.Bold = true;
            return row;
        }

        protected string GetText(string key)
        {
            // The key has the form Report.<report name>.<key>, e.g. report name R and key Title
            // give Report.R.Title; GetReportXmlNode must have run first.
            return Translator.Get(string.Format("Report.{0}.{1}", _reportName, key));
        }

    }
}
