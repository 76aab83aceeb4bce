using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dradavex.Common
{
    /// <summary>
    /// Text drawing uses TextRenderer, the GDI renderer, so measuring and drawing give the same
    /// widths.
    /// </summary>
    public static class RenderHelper
    {
        /// <summary>
        /// Render text.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="s">String</param>
        /// <param name="f">Font</param>
        /// <param name="textColor">Color</param>
        /// <param name="formatFlags">TextFormatFlags</param>
        /// <param name="r">Rectangle</param>
        public static void RenderText(Graphics g, string s, Font f,
                                          Color textColor,
                                          TextFormatFlags formatFlags,
                                          Rectangle r)
        {
            TextRenderer.DrawText(g, s, f, r, textColor, formatFlags);
        }

        /// <summary>
        /// Render only a piece of the text, so only the text that
        /// actually fits in the width of the control will be
        /// displayed. If there is not enough room to display
        /// any text at all, nothing will be rendered.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="s">String</param>
        /// <param name="f">Font</param>
        /// <param name="textColor">Color</param>
        /// <param name="formatFlags">TextFormatFlags</param>
        /// <param name="r">Rectangle</param>
        public static void RenderTextThatFits(Graphics g, string s, Font f,
                                                Color textColor,
                                                TextFormatFlags formatFlags,
                                                Rectangle r)
        {
            string adjustedString = GetTextThatFits(r, s, f,
                                                    formatFlags);
            RenderText(g, adjustedString, f, textColor, formatFlags, r);
        }

        public static Size GetSizeForText(string s, Font f)
        {
            return TextRenderer.MeasureText(s, f);
        }

        /// <summary>
        /// Get text that actually fits in the width of the control
        /// will be displayed. If there is not enough room to display
        /// any text at all, String.Empty is returned.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="s"></param>
        /// <param name="f"></param>
        /// <param name="formatFlags"></param>
        /// <returns></returns>
        public static string GetTextThatFits(Rectangle r, string s, Font f,
                                                TextFormatFlags formatFlags)
        {
            // The string is measured inside the target rectangle with the same flags that will be
            // used for drawing.
            Size textSize = TextRenderer.MeasureText(s, f,
                                                        r.Size,
                                                        formatFlags);
            if (textSize.Width > r.Width)
            {
                // Adds "..." and then deletes the character just before it until the text fits.
                // For example, "Invoice" becomes "Invoice...", then "Invoic...", "Invoi..." and so
                // on.
                s += "...";
                while (textSize.Width >= r.Width)
                {
                    // Stops once only the three dots are left. Lone dots are then returned as an
                    // empty string, so nothing is drawn.
                    if (s.Length < 4)
                    {
                        break;
                    }
                    s = s.Remove(s.Length > 4 ? s.Length - 4 : 0, 1);
                    textSize = TextRenderer.MeasureText(s, f, r.Size,
                                                            formatFlags);
                }
            }
            return s == "..." ? string.Empty : s;
        }

        public static Brush CreateGradientOverlayBrush(Rectangle r)
        {
            // The default alpha of 204 gives 80% opaque white at the top edge.
            return CreateGradientOverlayBrush(r, 204);
        }

        /// <summary>
        /// Create gradient to highlight a floaty text
        /// </summary>
        /// <param name="r">The rectangle area for the gradient highlight</param>
        /// <param name="alpha">Overlay alpha factor</param>
        /// <returns>Brush</returns>
        private static Brush CreateGradientOverlayBrush(Rectangle r,
                                        byte alpha)
        {
            // An angle of 90 runs the gradient downward, from alpha white at the top to fully
            // transparent at the bottom.
            return new LinearGradientBrush(r, Color.FromArgb(alpha, Color.White),
                                          Color.FromArgb(0, Color.White), 90);
        }

        public static void RenderImage(Graphics g, Image normalImage,
                                        Image mouseoverImage,
                                        Rectangle imagePosition,
                                        Point mouseLocation)
        {
            // Both images are drawn, and hovered, centred vertically at the left of imagePosition.
            int verticalPadding = (imagePosition.Height - normalImage.Height) / 2;
            var newImageBounds = new Rectangle(imagePosition.X,
                                        imagePosition.Y + verticalPadding,
                                        normalImage.Width,
                                        normalImage.Height);
            if (newImageBounds.Contains(mouseLocation))
            {
                g.DrawImage(mouseoverImage, new Rectangle(
                                            newImageBounds.Location,
                                            mouseoverImage.Size));
                return;
            }
            g.DrawImage(normalImage, new Rectangle(
                                        newImageBounds.Location,
                                        normalImage.Size));
        }
    }
}
