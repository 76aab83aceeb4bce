/*
 * Paints the planner's foreground layer over the grid: holiday and today column tints, the add-row
 * strip, the hover highlight on a cell, a dismissible tweet banner, usage tips and popups near the
 * mouse. Render is the only entry point and draws in a fixed order, so tips and popups land on top
 * of the tints and highlights. Besides painting, it writes hit-test rectangles into
 * CalculationData (tweet banner, its close box, the add-row icons) for click handling elsewhere.
 * TwitterRectangle and RowHeader_AddRowIcon are set to empty when their element is not drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render.Base;
using Dradavex.Hope.Controls.Planner.Render.Painters;
using Dradavex.Hope.Objects;
using Dradavex.View;
using ColumnHeader = Dradavex.Hope.Controls.Planner.Calculations.Data.ColumnHeader;

namespace Dradavex.Hope.Controls.Planner.Render
{
	internal class ForegroundRenderer : Renderer
	{
		#region Properties
		/// <summary>
		/// Read from RenderSettings on every access, so a painter swapped in the settings is used
		/// on the next paint.
		/// </summary>
		private ForegroundPainter Painter {
			get {
				return _calendar.RenderSettings.ForegroundPainter;
			}
		}
		#endregion

		#region Constructors
		public ForegroundRenderer(CalendarControl planner, RenderCache renderCache)
			: base(planner, renderCache)
		{
		}
		#endregion

		#region Methods
		public override void Render(Graphics g, int x, int y)
		{
			// From here y is the top of the column header; holiday and today columns start there,
			// with x moved right past the row headers.
			y += _cache.MonthHeaderHeight;

			// Holidays are painted first, but their hover text is kept and shown only at the end,
			// so the popup sits above the tips.
			String holidayText = RenderHolidays(g, x + _cache.RowHeaderWidth, y);

			if (_calendar.IsInteractive)
			{
				RenderToday(g, x + _cache.RowHeaderWidth, y);
			}

			// Moves y to the top of the last visible row slot. Example: ColumnHeaderHeight 20,
			// TotalVisibleRowHeight 100 and RowHeight 25 advance y by 95.
			y += _cache.ColumnHeaderHeight + _cache.TotalVisibleRowHeight - _cache.RowHeight;

			if (_calendar.IsInteractive)
			{
				RenderRow_AddNewRow(g, x, y);
			}

			// Unlike the other overlays, the cell highlight is also drawn when the control is not
			// interactive.
			RenderHighlightedCell(g);

			if (_calendar.IsInteractive)
			{
				if (Config.ShowTwitterMessage)
				{
					RenderTwitter(g, x, y);
				}
				else
				{
					_calendar.CalculationData.TwitterRectangle = Rectangle.Empty;
				}

				RenderTipCreateOrEditReservationText(g);
				RenderTipAddRoomText(g);
			
				// The reservation popup stays hidden while any mouse button is held.
				if (!_calendar.CalculationData.Mouse.IsMouseButtonDown())
				{
					RenderReservationBarPopup(g);
				}

				if (!String.IsNullOrEmpty(holidayText))
				{
					RenderPopupAtMouseLocation(g, holidayText);
				}
			}
		}

		private void RenderTwitter(Graphics g, int x, int y)
		{
			// Set again below only when the banner is drawn, so a hidden tweet leaves no click area.
			_calendar.CalculationData.TwitterRectangle = Rectangle.Empty;
			// With no tweet, or a tweet equal to Config.HideTwitterMessage, nothing is drawn and
			// the banner rectangle stays empty.
			String twitter = TwitterHelper.GetLatestTweet();

			if (String.IsNullOrEmpty(twitter))
			{
				return;
			}

			if (Config.HideTwitterMessage == twitter)
			{
				return;
			}

			Image image = Dradavex.View.Icons.PngVault.Twitter_24x24;
			Font fnt = new Font("Comic Sans MS", 10);
			Size textSize = TextRenderer.MeasureText(g, twitter, fnt);

			// The text must fit, together with the icon, in the control width left of the vertical
			// scroll bar; each pass drops one trailing character and re-measures, and an emptied
			// text becomes "...".
			while (textSize.Width + image.Width > _calendar.Width - _calendar.Data.VScrollBar.Width)
			{
				if (twitter.Length == 0)
				{
					twitter = "...";
					break;
				}

				twitter = twitter.Substring(0, twitter.Length - 1) + "...";
				twitter = twitter.Substring(0, twitter.Length - 3);
				textSize = TextRenderer.MeasureText(g, twitter, fnt);
			}

			// The banner is as tall as the taller of the icon and the text.
			Int32 height = image.Height > textSize.Height ? image.Height : textSize.Height;
			Int32 width = textSize.Width + image.Width;

			// The banner sits on the bottom edge and is centred left of the scroll bar. Example:
			// control width 800, scroll bar 17, banner 400 gives x = (800 - 17 - 400) / 2 = 191.
			y = _calendar.Height - height;
			x = (_calendar.Width - _calendar.Data.VScrollBar.Width - width) / 2;
				
			Color border = Color.Black;

			using (Bitmap image16 = new Bitmap(image))
			{
				// The background colour is sampled from pixel (1,1) of the icon; GetPixel needs a
				// Bitmap, so a copy is made and disposed.
				border = image16.GetPixel(1, 1);
			}

			// The background starts right of the icon and spans the text, 4 pixels and the close
			// icon's width.
			Rectangle backgroundSize = new Rectangle(x + image.Width, y, textSize.Width + 4 + Dradavex.View.Icons.PngVault.Delete_16x16.Width, height);
			Rectangle textBounds = backgroundSize;
			textBounds.Width = textSize.Width;
			// The close box sits at the right edge of the text, vertically centred in the banner.
			Rectangle closeSize = new Rectangle(textBounds.Right, y + (height - Dradavex.View.Icons.PngVault.Delete_16x16.Height) / 2, Dradavex.View.Icons.PngVault.Delete_16x16.Width, Dradavex.View.Icons.PngVault.Delete_16x16.Height);

			Painter.TwitterIcon(x, y + (height - image.Height) / 2, image, g);
			Painter.TwitterBackground(border, backgroundSize, g);
			Painter.TwitterMessage(textBounds, twitter, fnt, g);
			
			g.DrawImageUnscaled(Dradavex.View.Icons.PngVault.TwitterClose_16x16, closeSize);
			fnt.Dispose();

			_calendar.CalculationData.TwitterCloseRectangle = closeSize;
			// The clickable banner spans the icon, the text and the close box.
			_calendar.CalculationData.TwitterRectangle = new Rectangle(x, y, width + closeSize.Width, height);
		}

		private void RenderPopupAtMouseLocation(Graphics g, String s)
		{
			// The text box sits 8 pixels right of and below the mouse, and the border adds 5
			// pixels on each side.
			Size size = RenderHelper.GetSizeForText(s, _calendar.Font);
			Rectangle textRectangle = new Rectangle(_calendar.CalculationData.Mouse.Location, size);
			textRectangle.X += 8;
			textRectangle.Y += 8;

			Rectangle borderRectangle = textRectangle;
			borderRectangle.X -= 5;
			borderRectangle.Y -= 5;
			borderRectangle.Width += 10;
			borderRectangle.Height += 10;

			//too far to the right
			if (borderRectangle.Right > _cache.DataArea.Right)
			{
				// Shifts text and border left by the overflow. Example: DataArea.Right 600 and
				// border right 640 move both 40 pixels left; the left and top edges are not
				// checked.
				Int32 diff = borderRectangle.Right - _cache.DataArea.Right;
				borderRectangle.X -= diff;
				textRectangle.X -= diff;
			}

			//too far below
			if (borderRectangle.Bottom > _cache.DataArea.Bottom)
			{
				Int32 diff = borderRectangle.Bottom - _cache.DataArea.Bottom;
				borderRectangle.Y -= diff;
				textRectangle.Y -= diff;
			}

			Painter.PopupInformation(g, s, textRectangle, borderRectangle);
		}

		private void RenderReservationBarPopup(Graphics g)
		{
			// A popup needs a period under the mouse, non-empty popup text and the mouse inside
			// that period's PopupArea.
			OccupiedPeriod period = _calendar.CalculationData.OccupiedPeriods.GetByPoint(_calendar.CalculationData.Mouse.Location);
			if (period == null)
			{
				return;
			}
			else if (String.IsNullOrEmpty(period.Period.PopupInformation))
			{
				return;
			}
			else if (!period.PopupArea.Contains(_calendar.CalculationData.Mouse.Location))
			{
				return;
			}

			RenderPopupAtMouseLocation(g, period.Period.PopupInformation);
		}

		private void RenderToday(Graphics g, Int32 x, Int32 y)
		{
			if (_cache.IsTodayVisible())
			{
				// Date subtraction gives a day count; with 3 days since RenderStartDate and
				// ColumnWidth 30 the column is drawn at x + 90.
				Int32 numberOfDaysUntilToday = new Date() - _cache.RenderStartDate;
				
				//Update today
				_calendar.RenderEngine.CheckForTodayChanged(new Date());

				Painter.TodayColumn(g, x + (numberOfDaysUntilToday * _cache.ColumnWidth), y, _cache.ColumnWidth, _cache.TotalVisibleRowHeight + _cache.ColumnHeaderHeight);
			}
		}

		/// <summary>
		/// Returns text to display on popup
		/// </summary>
		/// <param name="g"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		private String RenderHolidays(Graphics g, Int32 x, Int32 y)
		{
			//Find holidays
			Dictionary<DateTime, Holiday> HolidayTable = CreateHolidayHash();

			//Find columns
			String holidayText = "";
			// Loops over every visible day, both ends included; AddDays advances j itself, so the
			// loop works on a clone and leaves RenderStartDate unchanged.
			for (Date j = _cache.RenderStartDate.Clone(); j <= _cache.RenderEndDate; j.AddDays(1))
			{
				DateTime date = j.GetAsDateTime();

				if (HolidayTable.ContainsKey(date))
				{
					Int32 numberOfDaysUntilHoliday = j - _cache.RenderStartDate;

					//Render holiday color
					Rectangle holidayArea = CreateHolidayRectangle(x, y, numberOfDaysUntilHoliday);
					Painter.HolidayColumn(g, holidayArea);

					// The tint covers header and rows, but hover text is taken only when the mouse
					// is over the header part.
					holidayArea.Height = _cache.ColumnHeaderHeight;
					if (holidayArea.Contains(_cache.MouseLocation))
					{
						holidayText = HolidayTable[date].Name;
					}
				}
			}

			return holidayText;
		}

		private Rectangle CreateHolidayRectangle(Int32 x, Int32 y, Int32 numberOfDaysUntilHoliday)
		{
			return new Rectangle(x + (numberOfDaysUntilHoliday * _cache.ColumnWidth), y, _cache.ColumnWidth, _cache.TotalVisibleRowHeight + _cache.ColumnHeaderHeight);
		}

		private Dictionary<DateTime, Holiday> CreateHolidayHash()
		{
			Dictionary<DateTime, Holiday> ht = new Dictionary<DateTime, Holiday>();
			foreach (Holiday h in _calendar.Data.Holidays)
			{
				if (h != null)
				{
					if (h.IsYearlyReoccuring)
					{
						// A yearly holiday is keyed in the start year, and also in the end year
						// when the visible range crosses New Year; a 29 February only in leap years.
						// Of two holidays on the same date the later one is kept.
						if (DateTime.DaysInMonth(_cache.RenderStartDate.Year, h.Date.Month) >= h.Date.Day)
							ht[new DateTime(_cache.RenderStartDate.Year, h.Date.Month, h.Date.Day)] = h;

						// When the view crosses New Year (say 20 December to 10 January), a 1
						// January holiday must be keyed in the end year to be found.
						if (_cache.RenderEndDate.Year != _cache.RenderStartDate.Year && DateTime.DaysInMonth(_cache.RenderEndDate.Year, h.Date.Month) >= h.Date.Day)
						{
							ht[new DateTime(_cache.RenderEndDate.Year, h.Date.Month, h.Date.Day)] = h;
						}
					}
					else
					{
						// Keyed by the day alone: a holiday's date can carry the time it was made.
						ht[h.Date.Date] = h;
					}
				}
			}

			return ht;
		}


		private void RenderRow_AddNewRow(Graphics g, Int32 x, Int32 y)
		{
			if (_calendar.CalculationEngine.IsAddRowIconVisible())
			{
				// The faded strip spans the whole control width from x = 0, not just the data
				// area.
				Painter.FadedRow(g, 0, y, _calendar.CalculationEngine.GetControlSize().Width, _cache.RowHeight);

				//Paint icon
				Image image = Dradavex.View.Icons.PngVault.Plus_15x15;
				// Centres the plus icon horizontally in the row header and moves it down by the
				// icon height times the padding factor.
				x += (_cache.RowHeaderWidth - image.Width) / 2;
				y += (Int32)(image.Height * _calendar.RenderSettings.RowHeader_AddRowIcon_PaddingFactor);
				_calendar.CalculationData.RowHeader_AddRowIcon = new Rectangle(x, y, image.Width, image.Height);

				Painter.AddRowIcon(x, image, y, g);

				//Render mass add icon
				x += image.Width + 3;
				// The mass-add icon sits 3 pixels right of the plus icon with their bottoms
				// aligned: 15 - 9 puts it 6 pixels lower.
				y += image.Height - Dradavex.View.Icons.PngVault.PlusDouble_19x9.Height;
				_calendar.CalculationData.RowHeader_AddRowMassIcon = new Rectangle(x, y, Dradavex.View.Icons.PngVault.PlusDouble_19x9.Width, Dradavex.View.Icons.PngVault.PlusDouble_19x9.Height);
				Painter.AddMassRowIcon(x, Dradavex.View.Icons.PngVault.PlusDouble_19x9, y, g);
			}
			else
			{
				// Only the single-add rectangle is cleared here; RenderTipAddRoomText reads it to
				// tell whether the icon was drawn.
				_calendar.CalculationData.RowHeader_AddRowIcon = Rectangle.Empty;
			}
		}

		private void RenderTipAddRoomText(Graphics g)
		{
			// The add-room tip shows only when there are no rows and the add icon was drawn in
			// this pass, which relies on RenderRow_AddNewRow running earlier in Render.
			if (_cache.Rows.Count > 0)
			{
				return;
			}
			else if (_calendar.CalculationData.RowHeader_AddRowIcon == Rectangle.Empty)
			{
				return;
			}

			// The tip fills the free space below the rows at the bottom of the control and is
			// skipped when that space is under 70 pixels.
			Int32 tipHeight = _cache.MaximumDataAreaHeight - _cache.TotalVisibleRowHeight;
			if (tipHeight < 70)
			{
				return;
			}

			Painter.TipAddRoomText(g, 0, _calendar.Height - tipHeight, _calendar.Width, tipHeight);
		}

		private void RenderTipCreateOrEditReservationText(Graphics g)
		{
			ColumnHeaderCollection headers = _calendar.CalculationData.ColumnHeader.Columns;
			ColumnHeader header = headers.GetByX(_calendar.CalculationData.Mouse.Location.X);
			if (header == null)
			{
				return;
			}

			RowHeaderPositionCollection rows = _calendar.CalculationData.RowHeaderPositions;
			RowHeaderPosition row = rows.GetByY(_calendar.CalculationData.Mouse.Location.Y);
			if (row == null)
			{
				return;
			}

			RowItem rowItem = _calendar.Data.RowItems.FindByRowHeader(row.RowHeader);
			if (rowItem == null)
			{
				return;
			}


			Int32 tipHeight = _cache.MaximumDataAreaHeight - _cache.TotalVisibleRowHeight;
			if (tipHeight < 70)
			{
				return;
			}

			PeriodOverlapType overlapType = rowItem.Data.OccupiedPeriods.HasOverlap(header.Date);
			Rectangle activeCell = new Rectangle(header.Position.X, row.Position.Y, _cache.ColumnWidth, _cache.RowHeight);

			// Each kind of tip stops once its Config counter reaches this limit.
			Int32 maxProducedTipsPerSession = 2;

			// A cell where a new reservation can start gets the create tip until two reservations
			// have been created with the calendar.
			if (IsValidOverlapTypeForNewReservation(overlapType, header, _calendar.CalculationData.Mouse.Location))
			{
				if (Config.NumberOfReservationsCreatedWithCalendar < maxProducedTipsPerSession)
				{
					Painter.TipHowToCreateReservation(g, 0, _calendar.Height - tipHeight, _calendar.Width, tipHeight, activeCell);
				}
			}
			else
			{
				// Each overlap type's edit tip is turned off by its own counter, but turned back
				// on while the status-change counter is still under the limit, so some edit tip
				// remains.
				Boolean tipEnabled = true;
				if (overlapType == PeriodOverlapType.EndDateOverlap)
				{
					if (Config.NumberOfReservationsEnddateChangedWithCalendar >= maxProducedTipsPerSession)
					{
						tipEnabled = false;
					}
				}
				else if (overlapType == PeriodOverlapType.Overlap)
				{
					if (Config.NumberOfReservationsMovedWithCalendar >= maxProducedTipsPerSession)
					{
						tipEnabled = false;
					}
				}
				else if (overlapType == PeriodOverlapType.StartDateOverlap)
				{
					if (Config.NumberOfReservationsStartdateChangedWithCalendar >= maxProducedTipsPerSession)
					{
						tipEnabled = false;
					}
				}

				if (!tipEnabled)
				{
					//If the user is running up against a menu tip, ensure that he can edit his reservation from a cell as well.
					if (Config.NumberOfReservationsStatusChangedWithCalendar < maxProducedTipsPerSession)
					{
						tipEnabled = true;
					}
				}

				if (tipEnabled)
				{
					Painter.TipHowToEditReservation(g, 0, _calendar.Height - tipHeight, _calendar.Width, tipHeight, activeCell, overlapType, maxProducedTipsPerSession);
				}
			}
		}

		private void RenderHighlightedCell(Graphics g)
		{
			if (_calendar.CalculationData.Mouse.IsLeftMouseButtonDown())
			{
				//Normal use of left mouse is DragDrop. Ignore.
				return;
			}

			ColumnHeaderCollection headers = _calendar.CalculationData.ColumnHeader.Columns;
			ColumnHeader header = headers.GetByX(_calendar.CalculationData.Mouse.Location.X);

			if (header == null)
			{
				return;
			}

			RowHeaderPositionCollection rows = _calendar.CalculationData.RowHeaderPositions;
			RowHeaderPosition row = rows.GetByY(_calendar.CalculationData.Mouse.Location.Y);

			if (row == null)
			{
				return;
			}

			//Determine the colour we should paint the hover area
			RowItem rowItem = _calendar.Data.RowItems.FindByRowHeader(row.RowHeader);

			if (rowItem == null)
			{
				return;
			}

			// The hovered cell must pass two checks: against the row's occupied periods, then
			// against the selected period if one exists.
			PeriodOverlapType overlapType = rowItem.Data.OccupiedPeriods.HasOverlap(header.Date);
			
			//Check if overlaptype if valid
			var isOverlapTypeValid = IsValidOverlapTypeForNewReservation(overlapType, header, _calendar.CalculationData.Mouse.Location);

			if (!isOverlapTypeValid)
			{
				return;
			}

			//Check if overlaptype is valid for the selected period
			if (_calendar.CalculationData.SelectedPeriod != null)
			{
				overlapType = _calendar.CalculationData.SelectedPeriod.Period.HasOverlap(header.Date);
				isOverlapTypeValid = IsValidOverlapTypeForNewReservation(overlapType, header, _calendar.CalculationData.Mouse.Location);

				if (!isOverlapTypeValid)
				{
					return;
				}
			}
			

			// The icon receives the overlap type from the last check made, which is the selected
			// period's when there is one.
			Painter.ValidCellForNewPeriodStartIcon(g, header.Position.X, row.Position.Y, _cache.ColumnWidth, _cache.RowHeight, overlapType);
		}

		private bool IsValidOverlapTypeForNewReservation(PeriodOverlapType overlapType, ColumnHeader columnHeader, Point mouseLocation)
		{
			switch (overlapType)
			{
				case PeriodOverlapType.NoOverlap:
					return true;

				case PeriodOverlapType.Overlap:
					return false;

				// An end-date cell accepts only its right half. Example: header X 100 and
				// ColumnWidth 30 need mouse X above 115; at exactly 115 neither half passes.
				case PeriodOverlapType.EndDateOverlap:
					//right half = OK
					if (mouseLocation.X > columnHeader.Position.X + _cache.ColumnWidth / 2)
					{
						return true;
					}
					//left half = Not ok
					return false;

				case PeriodOverlapType.StartDateOverlap:
					if (mouseLocation.X < columnHeader.Position.X + _cache.ColumnWidth / 2)
					{
						return true;
					}
					return false;

				default:
					// Any other overlap type throws, so new enum values must be handled here.
					throw new NotImplementedException();
			}
		}
		#endregion
	}
}
