/*
 * Holds two colours and an angle that describe a form background, and paints them over a rectangle
 * with a brush made by ViewHelper. CreateGradient maps each kind of screen to a preset tint. Every
 * preset fades to white at 90 degrees.
 */
using System.Drawing;

namespace Dradavex.View.WinForms.Objects
{
    /// <summary>
    /// A form background: a linear gradient from one colour to another at an angle.
    /// </summary>
    public class Gradient
    {
        public enum GradientType
        {
            Default,
            Edit,
            List,
            RecycleBin
        }

        public Color Color1 { get; private set; }
        public Color Color2 { get; private set; }
        public float Angle { get; private set; }

        public Gradient(Color color1, Color color2, float angle)
        {
            Color1 = color1;
            Color2 = color2;
            Angle = angle;
        }

        /// <summary>
        /// Each kind of screen gets its own tint, fading to white.
        /// </summary>
        public static Gradient CreateGradient(GradientType type)
        {
            // Default and any value outside the enum both fall to the light steel blue preset.
            switch (type)
            {
                case GradientType.Edit:
                    return new Gradient(Color.Lavender, Color.White, 90f);
                case GradientType.List:
                    return new Gradient(Color.AliceBlue, Color.White, 90f);
                case GradientType.RecycleBin:
                    return new Gradient(Color.MistyRose, Color.White, 90f);
                default:
                    return new Gradient(Color.LightSteelBlue, Color.White, 90f);
            }
        }

        public void Paint(Graphics g, Rectangle r)
        {
            // An area of zero or negative width or height is skipped, so no brush is made for it.
            if (r.Width <= 0 || r.Height <= 0)
                return;
            // The brush is disposed after each fill, so a new one is made on every paint.
            using (var brush = ViewHelper.CreateBrush(r, Color1, Color2, Angle))
            {
                g.FillRectangle(brush, r);
            }
        }
    }
}
