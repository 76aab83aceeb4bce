/*
 * Three render targets for the planner: the screen GUI, a file, or print.
 */
namespace Dradavex.Hope.Controls.Planner.Data
{
    public enum RenderType
    {
        Gui,
        File,
        Print,
    }
}
