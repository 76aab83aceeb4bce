/*
 * Turns a Report into output: an RTF or PDF file in the temp folder, which is then opened with the
 * system's associated program, or a printed copy. Every call builds the document anew through
 * CreateDocument. Temp files get GUID names so calls never clash, and nothing here deletes them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.IO;
using MigraDocCore.Rendering;
using MigraDoc.Rendering.Forms;
using MigraDoc.Rendering.Printing;
using MigraDoc.RtfRendering;
using Dradavex.Logging;
using Dradavex.Reporting.Data.Base;

namespace Dradavex.Reporting
{
    public class ReportCreator
    {
        public static bool ShowAsRtf(Report report)
        {
            // Returns true on success; any failure is logged and rethrown.
            try
            {
                Document doc = report.CreateDocument();
                string filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rtf");
                SaveAsRtf(doc, filename);
                Process.Start(filename);
            }
            catch (Exception ex)
            {
                Log.Error<ReportCreator>("ShowAsPdf failed: " + ex.ToString());
                throw;
            }
            return true;
        }

        /// <summary>
        /// Only a Win32Exception with error code 1155 or 5, or with the message "application not
        /// found", becomes NoPdfViewerInstalled; every other error is logged and rethrown.
        /// </summary>
        public static ShowPdfResult ShowAsPdf(Report report)
        {
            try
            {
                Document doc = report.CreateDocument();
                string filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
                SaveAsPdf(doc, filename);
                Process.Start(filename);
            }
            catch (Win32Exception ex)
            {
                Log.Error<ReportCreator>("ShowAsPdf failed: " + ex.ToString());
                // Error 1155 means no program is associated with the file extension; Mono runs the
                // file itself and then tries xdg-open, and with no opener or no viewer behind it
                // reports 5, access denied. Both are reported as a missing PDF viewer.
                if (ex.NativeErrorCode == 1155 || ex.NativeErrorCode == 5)
                {
                    return ShowPdfResult.NoPdfViewerInstalled;
                }
                // The message is lowered before comparing and must match exactly, so any extra
                // wording falls through to throw.
                if (ex.Message.ToLowerInvariant() == "application not found")
                {
                    return ShowPdfResult.NoPdfViewerInstalled;
                }
                throw;
            }
            catch (Exception ex)
            {
                Log.Error<ReportCreator>("ShowAsPdf failed: " + ex.ToString());
                throw;
            }
            return ShowPdfResult.Succes;
        }

        public static bool Print(Report report)
        {
            // The document is built outside the try, so errors in CreateDocument propagate, while
            // failures while rendering or printing return false with no log entry.
            Document doc = report.CreateDocument();
            try
            {
                var preview = new DocumentPreview();
                // The document goes to the preview as DDL text, and the preview's renderer then
                // drives printing.
                preview.Ddl = DdlWriter.WriteToString(doc);
                DocumentRenderer renderer = preview.Renderer;
                // With no renderer nothing is printed, yet the method still returns true.
                if (renderer != null)
                {
                    var pd = new MigraDocPrintDocument();
                    pd.Renderer = renderer;
                    pd.Print();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void SaveAsPdf(Document doc, string filename)
        {
            // The true argument selects Unicode text encoding; the document must be rendered
            // before Save writes the file.
            var pdfRenderer = new PdfDocumentRenderer(true);
            pdfRenderer.Document = doc;
            pdfRenderer.RenderDocument();
            pdfRenderer.Save(filename);
        }

        private static void SaveAsRtf(Document doc, string filename)
        {
            var renderer = new RtfDocumentRenderer();
            renderer.Render(doc, filename, null);
        }
    }
}
