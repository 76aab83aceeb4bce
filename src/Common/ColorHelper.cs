/*
 * Returns an opaque grey with every channel set to n; n outside 0–255 throws.
 */
using System.Drawing;

namespace Dradavex.Common
{
    public static class ColorHelper
    {
        public static Color GetGrey(int n)
        {
            return Color.FromArgb(n, n, n); 
        }
    }
}
