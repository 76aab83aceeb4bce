// Stand-in for MigraDoc's preview control (MigraDoc.Rendering.Forms), which the port MigraDocCore lacks:
// only what the report printing uses, a document given as DDL and the renderer prepared for it.
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.IO;
using MigraDocCore.Rendering;

namespace MigraDoc.Rendering.Forms
{
    public class DocumentPreview
    {
        private string _ddl;
        private DocumentRenderer _renderer;

        /// <summary>
        /// Setting the DDL reads it into a document and lays that out into pages.
        /// </summary>
        public string Ddl
        {
            get { return _ddl; }
            set
            {
                _ddl = value;
                Document document = DdlReader.DocumentFromString(value);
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
