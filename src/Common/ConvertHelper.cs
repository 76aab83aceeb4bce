/*
 * Truncates each float toward zero, so an X of 2.9 becomes 2 and a Width of -1.5 becomes -1.
 */
using System.Drawing;

namespace Dradavex.Common
{
    public static class ConvertHelper
    {
        public static Rectangle ConvertToRectangle(RectangleF rF)
        {
            return new Rectangle((int) rF.X, (int) rF.Y, (int) rF.Width, (int) rF.Height);
        }
    }
}
