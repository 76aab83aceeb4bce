// Stand-in for MigraDoc's preview control (MigraDoc.Rendering.Forms), which the port MigraDocCore lacks:
// only what the report printing uses, a document given as DDL and the renderer prepared for it.
using System.Text.RegularExpressions;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.IO;
using MigraDocCore.Rendering;

namespace MigraDoc.Rendering.Forms
{
    public class DocumentPreview
    {
        private DocumentRenderer _renderer;

        /// <summary>
        /// Setting the DDL reads it into a document and lays that out into pages.
        /// </summary>
        public string Ddl
        {
            set
            {
                // MigraDocCore's DDL parser fails on a row's KeepWith (a NullReferenceException inside
                // it), so that setting is left out of what it reads: a printed table may then break
                // between rows that were to be kept together.
                Document document = DdlReader.DocumentFromString(Regex.Replace(value, @"^\s*KeepWith = \d+\s*$", "", RegexOptions.Multiline));
                _renderer = new DocumentRenderer(document);
                _renderer.PrepareDocument();
            }
        }

        public DocumentRenderer Renderer
        {
            get { return _renderer; }
        }
    }
}
