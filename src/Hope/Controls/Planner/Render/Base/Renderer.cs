/*
 * Base for planner renderers: each holds the calendar control and a shared render cache, and draws
 * itself at a given position.
 */
using System.Drawing;

namespace Dradavex.Hope.Controls.Planner.Render.Base
{
	internal abstract class Renderer
	{
		protected RenderCache _cache;
		protected readonly CalendarControl _calendar;
		protected Renderer(CalendarControl calendar, RenderCache renderCache)
		{
			_calendar = calendar;
			_cache = renderCache;
		}

		public abstract void Render(Graphics g, int x, int y);
	}
}
