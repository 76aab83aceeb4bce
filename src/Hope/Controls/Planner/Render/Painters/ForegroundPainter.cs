/*
 * Draws the planner's foreground overlays: holiday and today column highlights, faded rows, row
 * and message icons, popups, overlap arrows in cells, and the boxed hint texts that tell the user
 * how to create or edit reservations and add rooms. Each method paints directly on the Graphics it
 * is given. Brushes and pens come from the base Painter's GetBrush and GetPen, while HowToText
 * creates and disposes its own gradient brushes and pen. The hint methods share one layout: center
 * the text between the given x and the planner's right edge, 60 pixels below y, then let HowToText
 * draw the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render.Painters.Base;
using Dradavex.Internationalization;
using Dradavex.View.Icons;
using Point = System.Drawing.Point;

namespace Dradavex.Hope.Controls.Planner.Render.Painters
{
    public class ForegroundPainter : Painter
    {
        public ForegroundPainter(CalendarControl planner) : base(planner)
        {
        }
        public void HolidayColumn(Graphics g, Rectangle r)
        {
            // Rectangle is a struct, so moving the top up one pixel and adding one to the height
            // changes only this copy and keeps the bottom edge where the caller placed it.
            r.Y -= 1;
            r.Height += 1;
            g.FillRectangle(GetBrush(Color.LightSteelBlue, 96), r);
            g.DrawRectangle(GetPen(Color.SteelBlue), r);
        }
        public void TodayColumn(Graphics g, int x, int y, int width, int height)
        {
            // Same one-pixel upward extension as HolidayColumn, built from separate coordinates.
            Rectangle r = new Rectangle(x, y - 1, width, height + 1);
            g.FillRectangle(GetBrush(Color.LightGreen, 96), r);
            g.DrawRectangle(GetPen(Color.Green), r);
        }
        public void FadedRow(Graphics g, int x, int y, int width, int height)
        {
            g.FillRectangle(GetBrush(Color.Lavender, 152), x, y, width, height);
        }
        public void AddRowIcon(int x, Image image, int y, Graphics g)
        {
            g.DrawImageUnscaled(image, x, y);
        }
        public void AddMassRowIcon(int x, Image image, int y, Graphics g)
        {
            g.DrawImageUnscaled(image, x, y);
        }
        public void TwitterIcon(int x, int y, Image image, Graphics g)
        {
            g.DrawImageUnscaled(image, x, y);
        }
        public void TwitterBackground(Color backColor, Rectangle r, Graphics g)
        {
            // The color's own alpha is passed as GetBrush's second argument, the position where
            // the other methods give fixed values such as 96.
            g.FillRectangle(GetBrush(backColor, backColor.A), r);
        }
        public void TwitterMessage(Rectangle r, string message, Font f, Graphics g)
        {
            TextRenderer.DrawText(g, message, f, r, Color.White);
        }
        public void PopupInformation(Graphics g, string text, Rectangle rText, Rectangle rBackground)
        {
            g.FillRectangle(SystemBrushes.Info, rBackground);
            g.DrawRectangle(SystemPens.ActiveCaption, rBackground);
            RenderHelper.RenderText(g, text, _planner.Font, SystemColors.InfoText, TextFormatFlags.VerticalCenter, rText);
        }
        /// <summary>
        /// Picks the arrow that matches how a new period would overlap at this cell;
        /// PeriodOverlapType.Overlap and any other value throw NotImplementedException.
        /// </summary>
        public void ValidCellForNewPeriodStartIcon(Graphics g, int x, int y, int width, int height, PeriodOverlapType overlapType)
        {
            Image image;
            switch (overlapType)
            {
                case PeriodOverlapType.NoOverlap:
                    image = PngVault.ArrowDouble_16x14;
                    break;
                case PeriodOverlapType.StartDateOverlap:
                    image = PngVault.ArrowLeft_16x14;
                    break;
                case PeriodOverlapType.EndDateOverlap:
                    image = PngVault.ArrowRight_16x14;
                    break;
                default:
                    throw new NotImplementedException();
            }
            // Centers the image in the cell with a one-pixel offset. Example: a 30 by 20 cell with
            // a 16 by 14 image moves x by 1 + 7 = 8 and y by 1 + 3 = 4.
            x += 1 + (width - image.Width) / 2;
            y += 1 + (height - image.Height) / 2;
            g.DrawImageUnscaled(image, x, y, image.Width, image.Height);
        }
        public void TipHowToCreateReservation(Graphics g, int x, int y, int width, int height, Rectangle activeCell)
        {
            Font font = _planner.Font;
            Point point = new Point(x, y);
            Size textSize = TextRenderer.MeasureText(g, _planner.Data.Text.HowToCreateReservation, font);
            // Centers the text between x and the planner's right edge. Example: planner width 800,
            // x at 200 and text width 160 give X = 200 + (800 - 200 - 160) / 2 = 420.
            point.X += (_planner.Width - point.X - textSize.Width) / 2;
            point.Y += 60;
            // When the text is wider than the space to the right of x, the offset is negative and
            // the hint is not drawn at all.
            if (point.X < x || point.Y < y)
                return;
            HowToText(g, _planner.Data.Text.HowToCreateReservation, point, textSize, activeCell);
        }
        /// <summary>
        /// Chooses the hint by overlap type. Once the matching Config counter reaches maxCount, the
        /// status hint replaces the enddate, startdate or move hint. NoOverlap and other values
        /// throw NotImplementedException.
        /// </summary>
        public void TipHowToEditReservation(Graphics g, int x, int y, int width, int height, Rectangle activeCell, PeriodOverlapType overlapType, int maxCount)
        {
            string text;
            switch (overlapType)
            {
                case PeriodOverlapType.EndDateOverlap:
                    if (Config.NumberOfReservationsEnddateChangedWithCalendar >= maxCount)
                        text = _planner.Data.Text.HowToEditReservationStatus;
                    else
                        text = _planner.Data.Text.HowToEditReservationEnddate;
                    break;
                case PeriodOverlapType.StartDateOverlap:
                    if (Config.NumberOfReservationsStartdateChangedWithCalendar >= maxCount)
                        text = _planner.Data.Text.HowToEditReservationStatus;
                    else
                        text = _planner.Data.Text.HowToEditReservationStartdate;
                    break;
                case PeriodOverlapType.Overlap:
                    if (Config.NumberOfReservationsMovedWithCalendar >= maxCount)
                        text = _planner.Data.Text.HowToEditReservationStatus;
                    else
                        text = _planner.Data.Text.HowToEditReservationMove;
                    break;
                default:
                    throw new NotImplementedException();
            }
            Size textSize = TextRenderer.MeasureText(g, text, _planner.Font);
            Point point = new Point(x, y);
            // Same centering as TipHowToCreateReservation, but here the result is drawn without
            // the bounds check.
            point.X += (_planner.Width - point.X - textSize.Width) / 2;
            point.Y += 60;
            HowToText(g, text, point, textSize, activeCell);
        }
        /// <summary>
        /// Draws a box padded 10 pixels around the text with a vertical white to steel-blue
        /// gradient and a gradient border. While no period is selected, it also draws two lines
        /// from the bottom middle of the active cell to the box's top corners. The text is drawn
        /// last, so it sits on top.
        /// </summary>
        private void HowToText(Graphics g, string text, Point textLocation, Size textSize, Rectangle active)
        {
            Rectangle r = new Rectangle(textLocation.X - 10, textLocation.Y - 10, textSize.Width + 20, textSize.Height + 20);
            System.Drawing.Drawing2D.LinearGradientBrush b = new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.White, Color.LightSteelBlue, 90f);
            g.FillRectangle(b, r);
            b.Dispose();
            // The border brush's gradient spans a rectangle one pixel taller at each end; r is
            // then restored, so the border itself is drawn at the fill size.
            r.Inflate(0, 1);
            b = new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.LightSteelBlue, Color.SteelBlue, 90f);
            r.Inflate(0, -1);
            Pen p = new Pen(b, 1f);
            g.DrawRectangle(p, r);
            // The pen and gradient brushes created in this method are disposed here once drawn.
            p.Dispose();
            b.Dispose();
            if (_planner.CalculationData.SelectedPeriod == null)
            {
                p = GetPen(Color.FromArgb(164, Color.SteelBlue));
                int middle = active.Left + active.Width / 2;
                g.DrawLine(p, middle, active.Bottom, r.Left, r.Top);
                g.DrawLine(p, middle, active.Bottom, r.Right, r.Top);
            }
            TextRenderer.DrawText(g, text, _planner.Font, textLocation, Color.DimGray);
        }

        #region AddRoom
        public void TipAddRoomText(Graphics g, int x, int y, int width, int height)
        {
            Font font = _planner.Font;
            Point point = new Point(x, y);
            Size textSize = TextRenderer.MeasureText(g, _planner.Data.Text.HowToCreateRoomText, font);
            point.X += (_planner.Width - point.X - textSize.Width) / 2;
            point.Y += 60;
            if (point.X < x || point.Y < y)
                return;
            // The pointer lines lead from the add-row icon's rectangle in the row header instead
            // of from a cell.
            HowToText(g, _planner.Data.Text.HowToCreateRoomText, point, textSize, _planner.CalculationData.RowHeader_AddRowIcon);
        }
        #endregion
    }
}
