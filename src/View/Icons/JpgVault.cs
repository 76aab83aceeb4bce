/*
 * Loads two embedded JPEG resources once, when the class is first used, and shares them.
 */
using System.Drawing;
using Dradavex.Common;

namespace Dradavex.View.Icons
{
    public static class JpgVault
    {
        public static readonly Image LogoSmall = ReflectionHelper.GetImage("Dradavex.View.Icons.jpg.logo_small.jpg");
        public static readonly Image EmptyPixel = ReflectionHelper.GetImage("Dradavex.View.Icons.jpg.empty_pixel.jpg");
    }
}
