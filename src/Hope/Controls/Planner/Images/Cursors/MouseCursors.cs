/*
 * Lists planner cursor images; ArrowDown is its only member.
 */
namespace Dradavex.Hope.Controls.Planner.Images.Cursors
{
    public enum MouseCursors
    {
        ArrowDown,
    }
}
