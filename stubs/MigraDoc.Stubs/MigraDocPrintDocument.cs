// Stand-in for MigraDoc's print document (MigraDoc.Rendering.Printing), which the port MigraDocCore lacks:
// renders the prepared pages to a temporary PDF and hands it to the default printer with `lp` (CUPS).
using System;
using System.Diagnostics;
using System.IO;
using MigraDocCore.Rendering;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace MigraDoc.Rendering.Printing
{
    public class MigraDocPrintDocument
    {
        public DocumentRenderer Renderer { get; set; }

        public void Print()
        {
            string filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            var pdf = new PdfDocument();
            for (int pageNr = 1; pageNr <= Renderer.FormattedDocument.PageCount; pageNr++)
            {
                PageInfo pageInfo = Renderer.FormattedDocument.GetPageInfo(pageNr);
                PdfPage page = pdf.AddPage();
                page.Width = pageInfo.Width;
                page.Height = pageInfo.Height;
                page.Orientation = pageInfo.Orientation;
                using (XGraphics gfx = XGraphics.FromPdfPage(page))
                {
                    Renderer.RenderPage(gfx, pageNr);
                }
            }
            pdf.Save(filename);
            try
            {
                // lp copies the file to the print queue before it exits, so the file can go afterwards.
                var startInfo = new ProcessStartInfo("lp", "\"" + filename + "\"");
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                using (Process lp = Process.Start(startInfo))
                {
                    lp.StandardOutput.ReadToEnd();
                    string error = lp.StandardError.ReadToEnd();
                    lp.WaitForExit();
                    if (lp.ExitCode != 0)
                        throw new InvalidOperationException("lp failed: " + error);
                }
            }
            finally
            {
                File.Delete(filename);
            }
        }
    }
}
