/*
 * Base for planner painters: it holds the planner and gives subclasses pens and solid brushes from
 * the render engine's stores, plus helpers that request a full redraw and fill a rectangle with a
 * colour.
 */
using System.Drawing;
using Dradavex.Hope.Controls.Planner.Render.Settings;

namespace Dradavex.Hope.Controls.Planner.Render.Painters.Base
{
    public abstract class Painter
    {
        protected readonly CalendarControl _planner;

        protected Painter(CalendarControl planner)
        {
            _planner = planner;
        }

        protected RenderEngine Engine
        {
            get { return _planner.RenderEngine; }
        }

        protected Brush GetBrush(Color c)
        {
            return GetBrush(c, 255);
        }

        protected Brush GetBrush(Color c, byte alpha)
        {
            // Brushes are fetched from the engine's SolidBrushes store by colour and alpha rather
            // than created here.
            return Engine.SolidBrushes.Get(c, alpha);
        }

        protected Pen GetPen(Color c)
        {
            return GetPen(c, 1f);
        }

        protected Pen GetPen(Color c, float width)
        {
            return Engine.Pens.Get(c, width);
        }

        protected void RedrawAll()
        {
            Engine.RedrawPlanner();
        }

        protected void DrawSolidColor(Graphics g, Color c, Rectangle destination)
        {
            // Uses the colour's own alpha, unlike GetBrush(Color), which asks for 255.
            g.FillRectangle(GetBrush(c, c.A), destination);
        }
    }
}
