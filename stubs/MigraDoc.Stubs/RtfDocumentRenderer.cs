// Stand-in for MigraDoc's RTF renderer, which the port MigraDocCore lacks: writes the document's
// paragraphs (also those in text frames) and table rows as a plain RTF file, without formatting or images.
using System.IO;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;

namespace MigraDoc.RtfRendering
{
    public class RtfDocumentRenderer
    {
        /// <summary>
        /// The working directory is where MigraDoc finds images; nothing here reads it.
        /// </summary>
        public void Render(Document document, string filename, string workingDirectory)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20" + "\n");
            for (int s = 0; s < document.Sections.Count; s++)
            {
                if (s > 0)
                    rtf.Append(@"\page" + "\n");
                // Only section bodies are written. Headers, footers and page setup are left out,
                // and so is any element other than a paragraph, text frame or table, such as a
                // page break or chart. MigraDoc's renderer writes all of these.
                WriteElements(rtf, document.Sections[s].Elements);
            }
            rtf.Append("}\n");
            File.WriteAllText(filename, rtf.ToString(), Encoding.ASCII);
        }

        private static void WriteElements(StringBuilder rtf, DocumentElements elements)
        {
            foreach (DocumentObject element in elements)
            {
                if (element is Paragraph)
                {
                    rtf.Append(@"\pard ").Append(GetText(((Paragraph)element).Elements)).Append(@"\par" + "\n");
                }
                else if (element is TextFrame)
                {
                    WriteElements(rtf, ((TextFrame)element).Elements);
                }
                else if (element is Table)
                {
                    WriteTable(rtf, (Table)element);
                }
            }
        }

        private static void WriteTable(StringBuilder rtf, Table table)
        {
            foreach (Row row in table.Rows)
            {
                rtf.Append(@"\trowd");
                // Cell right edges in twips (20 to the point); a column without a width gets 100 points.
                double right = 0;
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    Unit width = table.Columns[c].Width;
                    right += width.IsEmpty ? 100 : width.Point;
                    rtf.Append(@"\cellx").Append((int)(right * 20));
                }
                rtf.Append("\n");
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    var text = new StringBuilder();
                    foreach (DocumentObject element in row.Cells[c].Elements)
                    {
                        if (element is Paragraph)
                        {
                            if (text.Length > 0)
                                text.Append(@"\line ");
                            text.Append(GetText(((Paragraph)element).Elements));
                        }
                    }
                    rtf.Append(@"\pard\intbl ").Append(text).Append(@"\cell" + "\n");
                }
                rtf.Append(@"\row" + "\n");
            }
        }

        /// <summary>
        /// Fields, footnotes and bookmarks give no text here, while MigraDoc's renderer writes
        /// them, for example fields as RTF fields.
        /// </summary>
        private static string GetText(ParagraphElements elements)
        {
            var text = new StringBuilder();
            foreach (DocumentObject element in elements)
            {
                if (element is Text)
                {
                    text.Append(Escape(((Text)element).Content));
                }
                else if (element is FormattedText)
                {
                    text.Append(GetText(((FormattedText)element).Elements));
                }
                else if (element is Hyperlink)
                {
                    text.Append(GetText(((Hyperlink)element).Elements));
                }
                else if (element is Character)
                {
                    var character = (Character)element;
                    int count = character.Count < 1 ? 1 : character.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (character.SymbolName == SymbolName.Tab)
                            text.Append(@"\tab ");
                        else if (character.SymbolName == SymbolName.LineBreak)
                            text.Append(@"\line ");
                        else if (character.Char != '\0')
                            text.Append(Escape(character.Char.ToString()));
                        else
                            text.Append(' ');
                    }
                }
            }
            return text.ToString();
        }

        private static string Escape(string s)
        {
            var text = new StringBuilder();
            foreach (char ch in s ?? "")
            {
                if (ch == '\\' || ch == '{' || ch == '}')
                    text.Append('\\').Append(ch);
                else if (ch > 127)
                    text.Append(@"\u").Append((int)(short)ch).Append('?');
                else
                    text.Append(ch);
            }
            return text.ToString();
        }
    }
}
