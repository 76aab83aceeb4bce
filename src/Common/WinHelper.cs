/*
 * Windows Forms helpers that find the innermost focused control and move and grow rectangles.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Dradavex.Common
{
    public static class WinHelper
    {
        /// <summary>
        /// Follows ActiveControl down through nested containers. A control that is not a container
        /// is returned as is, and a container with no active control gives null.
        /// </summary>
        public static Control FindFocusedControl(Control control)
        {
            var container = control as ContainerControl;
            while (container != null)
            {
                control = container.ActiveControl;
                container = control as ContainerControl;
            }
            return control;
        }

        /// <summary>
        /// Inflate grows every side, so (10,10,100,20) offset by 5,5 and inflated by 4,2 becomes
        /// (11,13,108,24).
        /// </summary>
        public static RectangleF OffsetAndInflate(RectangleF r, int offsetX, int offsetY, int inflateWidth, int inflateHeight)
        {
            r.Offset(offsetX, offsetY);
            r.Inflate(inflateWidth, inflateHeight);
            return r;
        }

        /// <summary>
        /// Only width and height grow, so the same input gives (15,15,104,22).
        /// </summary>
        public static Rectangle OffsetAndInflate(Rectangle r, int offsetX, int offsetY, int inflateWidth, int inflateHeight)
        {
            r.Offset(offsetX, offsetY);
            r.Width += inflateWidth;
            r.Height += inflateHeight;
            return r;
        }
    }
}
