/*
 * Draws the planner with a fixed set of layer renderers that share one RenderCache, and offers
 * brush and pen caches for reuse. Render clears the cache, then paints background, month header,
 * column header, grid and foreground in that order, so later layers cover earlier ones. The column
 * header is placed below the month header, and the grid below both headers. CheckForTodayChanged
 * raises OnTodayChanged when the date passed in is not equal to the last one it stored.
 */
using System;
using System.Drawing;
using Dradavex.Common.Objects;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Render
{
    public class RenderEngine
    {
        private readonly RenderCache _renderCache;
        private readonly BackgroundRenderer _background;
        private readonly ColumnHeaderRenderer _columnHeader;
        private readonly ForegroundRenderer _foreground;
        private readonly GridRenderer _grid;
        private readonly MonthHeaderRenderer _monthHeader;
        private readonly Cache<Color, float, Pen> _pens;
        private readonly CalendarControl _planner;
        private readonly Cache<Color, byte, SolidBrush> _solidBrushes;

        private Date _previousRenderTodayDate;

        public RenderEngine(CalendarControl planner)
        {
            // Keyed by colour and alpha. Color.FromArgb(alpha, color) replaces the colour's own
            // alpha with the given one.
            _solidBrushes = new Cache<Color, byte, SolidBrush>(delegate(Color color, byte alpha)
                                                                   {
                                                                       return new SolidBrush(Color.FromArgb(alpha, color));
                                                                   });

            // Keyed by colour and pen width.
            _pens = new Cache<Color, float, Pen>(delegate(Color color, float width) { return new Pen(color, width); });

            _planner = planner;

            _renderCache = new RenderCache(_planner);
            _monthHeader = new MonthHeaderRenderer(_planner, _renderCache);
            _columnHeader = new ColumnHeaderRenderer(_planner, _renderCache);
            _grid = new GridRenderer(_planner, _renderCache);
            _background = new BackgroundRenderer(_planner, _renderCache);
            _foreground = new ForegroundRenderer(_planner, _renderCache);
        }

        public Cache<Color, byte, SolidBrush> SolidBrushes
        {
            get { return _solidBrushes; }
        }

        public Cache<Color, float, Pen> Pens
        {
            get { return _pens; }
        }

        public void Render(Graphics g)
        {
            // Cleared first, so each frame computes its cached values afresh instead of reusing
            // the previous frame's.
            _renderCache.ClearCache();
            _background.Render(g, 0, 0);
            _monthHeader.Render(g, 0, 0);
            _columnHeader.Render(g, 0, _planner.RenderSettings.MonthHeaderPainter.Height);
            // The grid starts at a Y equal to the column header height plus the month header
            // height. For example, heights of 20 and 30 start the grid at 50.
            _grid.Render(g, 0,
                         _planner.RenderSettings.ColumnHeaderPainter.Height +
                         _planner.RenderSettings.MonthHeaderPainter.Height);
            _foreground.Render(g, 0, 0);
        }

        public void RedrawPlanner()
        {
            // Invalidate only marks the control for repainting. The actual Render happens when the
            // control next paints.
            _planner.Invalidate();
        }

        public void CheckForTodayChanged(Date date)
        {
            if (date.Equals(_previousRenderTodayDate)) return;

            _previousRenderTodayDate = date;
            _planner.OnTodayChanged();
        }
    }
}
