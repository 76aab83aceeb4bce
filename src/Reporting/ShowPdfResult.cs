/*
 * Two outcomes of showing a PDF; Succes is 0, and the other value signals that no viewer is
 * installed.
 */
namespace Dradavex.Reporting
{
    public enum ShowPdfResult
    {
        Succes,
        NoPdfViewerInstalled
    }
}
