using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render.Painters.Base;

namespace Dradavex.Hope.Controls.Planner.Render.Painters
{
    /// <summary>
    /// Paints the bar of a booking in its status colours, with the guest name when the settings
    /// ask for it.
    /// </summary>
    public class OccupiedBarPainter : Painter
    {
        private readonly int _height;

        public OccupiedBarPainter(CalendarControl planner) : base(planner)
        {
            _height = planner.Font.Height + 4;
        }

        public int Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Also sets the period's popup area to the bar, where hovering shows its information.
        /// </summary>
        public void PaintOccupiedBar(Graphics g, GraphicsPath path, OccupiedPeriod occupiedPeriod)
        {
            Period period = occupiedPeriod.Period;
            Rectangle bounds = Rectangle.Round(path.GetBounds());
            occupiedPeriod.PopupArea = bounds;
            g.FillPath(GetBrush(period.Color), path);
            g.DrawPath(GetPen(ControlPaint.Dark(period.Color)), path);
            if (_planner.RenderSettings.ShowGuestNames && !string.IsNullOrEmpty(period.Text))
            {
                // The text keeps clear of the slanted ends.
                Rectangle textBounds = Rectangle.Inflate(bounds, -_height / 2, 0);
                TextRenderer.DrawText(g, period.Text, _planner.Font, textBounds, period.TextColor,
                                      TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
        }

        public void PaintOccupiedBarSelected(Graphics g, GraphicsPath path)
        {
            g.DrawPath(GetPen(SystemColors.Highlight, 4f), path);
        }

        /// <summary>
        /// Marks a bar being moved onto another booking of the row with red hatching.
        /// </summary>
        public void PaintOccupiedBarCollision(Graphics g, RowItem rowItem, Period period, GraphicsPath path)
        {
            using (var brush = new HatchBrush(HatchStyle.WideUpwardDiagonal, Color.Red, Color.Transparent))
            {
                g.FillPath(brush, path);
            }
            g.DrawPath(GetPen(Color.Red, 2f), path);
        }
    }
}
