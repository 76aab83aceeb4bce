/*
 * Maps each supported MouseCursors value to a new Cursor loaded from a .cur resource stored with
 * this type; any other value throws ArgumentOutOfRangeException.
 */
using System.Windows.Forms;

namespace Dradavex.Hope.Controls.Planner.Images.Cursors
{
    public static class MouseCursor
    {
        public static Cursor GetCursor(MouseCursors mouseCursor)
        {
            switch (mouseCursor)
            {
                case MouseCursors.ArrowDown:
                    return new Cursor(typeof(MouseCursor), "ArrowDown.cur");
                default:
                    throw new System.ArgumentOutOfRangeException("mouseCursor");
            }
        }
    }
}
