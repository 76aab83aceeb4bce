/*
 * Prints the room-occupancy calendar for a chosen date range. Print asks for options through a
 * dialog, stores them in Config and runs PrintCalendar, which drives a PrintDocument one page at a
 * time. Each page builds an off-screen CalendarControl for the current start date and first room
 * row, fills it through LoadPlannerData, and draws it into a bitmap. Pages move across dates
 * first; once the range end is reached, the dates reset and the next band of rooms begins. The two
 * fields carry the row band from page to page and stay on the instance between calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using Dradavex.Actions;
using Dradavex.Hope;
using Dradavex.Hope.Controls;
using Dradavex.Hope.Controls.Planner;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Objects;
using Dradavex.Logging;
using Dradavex.Model;
namespace Dradavex.Hope.Controls
{
	public class PrintCalendarRenderer
	{
		private delegate Size CalendarEventHandler(CalendarControl calendar);
		/// <summary>
		/// Number of room rows that fit on one page; int.MaxValue means not yet measured, and
		/// RenderCalendarControl sets it once from the first rendered height.
		/// </summary>
		private int _numberOfRowsAvailable = int.MaxValue;
		/// <summary>
		/// First room row on the current page; PrintPage advances it by _numberOfRowsAvailable for
		/// each new band of rooms.
		/// </summary>
		private int _indexOfFirstRow;
		public void Print(Form parentForm, DateTime startdate, DateTime enddate)
		{
			PrintCalendarOptionForm optionForm = new PrintCalendarOptionForm
			{
				ShowGuestNames = Config.PrintCalendarShowGuestNames,
				RangeStart = startdate,
				RangeEnd = enddate,
				Printername = Config.PrintCalendarPrinterName,
				Landscape = Config.PrintCalendarLandscape
			};
			// Config is updated only when the dialog closes with OK; cancelling prints nothing.
			if (optionForm.ShowDialog(parentForm) == DialogResult.OK)
			{
				Config.PrintCalendarShowGuestNames = optionForm.ShowGuestNames;
				Config.PrintCalendarLandscape = optionForm.Landscape;
				Config.PrintCalendarPrinterName = optionForm.Printername;
				ActionEngine.Execute<bool>(() => PrintCalendar(optionForm.RangeStart, optionForm.RangeEnd, optionForm.Landscape, optionForm.ShowGuestNames, optionForm.Printername));
			}
		}
		private bool PrintCalendar(DateTime startdateOriginal, DateTime enddateOriginal, bool landscape, bool showGuestNames, string printerName)
		{
			try
			{
				DateTime startdate = startdateOriginal;
				DateTime enddate = enddateOriginal;
				PrintDocument printDocument = new PrintDocument();
				printDocument.PrinterSettings.PrinterName = printerName;
				// .NET hands out a new copy of the printer's page settings on each get (Mono keeps one),
				// so one copy takes the margins and orientation and becomes the document's.
				PageSettings pageSettings = printDocument.PrinterSettings.DefaultPageSettings;
				// Margins are in hundredths of an inch, so 40 gives 0.4 inch on each side.
				pageSettings.Margins = new Margins(40, 40, 40, 40);
				pageSettings.Landscape = landscape;
				printDocument.DefaultPageSettings = pageSettings;
				// Settings are queried again for every page, so the chosen orientation is copied
				// onto each page rather than only the default.
				printDocument.QueryPageSettings += delegate(object sender, QueryPageSettingsEventArgs e)
				{
					e.PageSettings.Landscape = printDocument.DefaultPageSettings.Landscape;
				};
				// StandardPrintController sends pages to the printer without the progress dialog
				// that the Windows Forms default controller shows.
				printDocument.PrintController = new StandardPrintController();
				int roomCount = DBService.Instance.GetCount<Room>();
				printDocument.PrintPage += delegate(object sender, PrintPageEventArgs e)
				{
					DateTime calendarEndDate;
					// The first pass fills the whole margin area and reports through
					// calendarEndDate the last day that fits.
					Bitmap pageBitmap = Render(startdate, new SizeF(e.MarginBounds.Width - e.MarginBounds.X, e.MarginBounds.Height), showGuestNames, out calendarEndDate);
					e.Graphics.DrawImageUnscaled(pageBitmap, e.MarginBounds.Location);
					// Example: for 1–31 March with 14 days per page, pages start on 1, 15 and 29
					// March, and only the 29 March pass reaches enddate.
					if (calendarEndDate < enddate)
					{
						e.HasMorePages = true;
						startdate = calendarEndDate.AddDays(1);
						return;
					}
					// On the last date page the full-size image is wiped and redrawn, sized to end
					// exactly on enddate with _numberOfRowsAvailable rows.
					e.Graphics.Clear(Color.White);
					pageBitmap = Render(startdate, enddate, showGuestNames);
					e.Graphics.DrawImageUnscaled(pageBitmap, e.MarginBounds.Location);
					// Example: 20 rows per page and 45 rooms give bands starting at rows 0, 20 and
					// 40; after the third, 40 + 20 is not below 45, so printing stops.
					if (_indexOfFirstRow + _numberOfRowsAvailable < roomCount)
					{
						e.HasMorePages = true;
						// The next band of rooms starts again from the beginning of the requested
						// range.
						startdate = startdateOriginal;
						enddate = enddateOriginal;
						_indexOfFirstRow += _numberOfRowsAvailable;
					}
				};
				printDocument.Print();
				return true;
			}
			catch (Exception exception)
			{
				// Any failure is logged with the range and the guest-name option, and reported as
				// false instead of thrown.
				Log.Error<SaveCalendarRenderer>(string.Format("Print calender failed: Startdate: {0}, Enddate: {1}, ShowGuestName: {2} {3}{4}", startdateOriginal, enddateOriginal, showGuestNames, Environment.NewLine, exception));
				return false;
			}
		}
		private Bitmap Render(DateTime startdate, DateTime enddate, bool showGuestNames)
		{
			// The control itself works out the size that ends on enddate with the measured row
			// count.
			return RenderCalendarControl(startdate, showGuestNames, (CalendarControl calendar) => calendar.GetSizeForEnddate(enddate, _numberOfRowsAvailable));
		}
		private Bitmap Render(DateTime startdate, SizeF calendarSize, bool showGuestNames, out DateTime enddate)
		{
			CalendarControl calendar = null;
			// The size callback also captures the control, so its computed end date can be read
			// after drawing.
			Bitmap bitmap = RenderCalendarControl(startdate, showGuestNames, delegate(CalendarControl c)
			{
				calendar = c;
				return new Size((int)calendarSize.Width, (int)calendarSize.Height);
			});
			enddate = calendar.CalculationEngine.GetEndDate().GetAsDateTime();
			return bitmap;
		}
		private Bitmap RenderCalendarControl(DateTime startdate, bool showGuestNames, CalendarEventHandler getCalendarSize)
		{
			CalendarControl plannerControl = new CalendarControl();
			plannerControl.RenderType = Dradavex.Hope.Controls.Planner.Data.RenderType.Print;
			plannerControl.RenderSettings.ShowGuestNames = showGuestNames;
			plannerControl.Data.SetStartDay(startdate);
			// Rows before _indexOfFirstRow are skipped, which makes this page show the current
			// band of rooms.
			plannerControl.CalculationData.FirstVisibleRow = _indexOfFirstRow;
			plannerControl.LoadData += ()	=> LoadPlannerData(plannerControl);
			plannerControl.InitializeLanguage();
			plannerControl.Initialize();
			plannerControl.SetQuality(InterpolationMode.Default, SmoothingMode.AntiAlias, PixelOffsetMode.Default, CompositingQuality.Default, System.Drawing.Text.TextRenderingHint.AntiAlias);
			// The first reload gives the size callback loaded data to measure; the second runs
			// after resizing, so the drawn data matches the new size.
			plannerControl.ReloadData();
			plannerControl.Size = getCalendarSize(plannerControl);
			plannerControl.ReloadData();
			// Measured only on the first render, which in PrintPage is always the margin-sized
			// one, so every page uses the same row count.
			if (this._numberOfRowsAvailable == int.MaxValue)
			{
				this._numberOfRowsAvailable = plannerControl.GetNumberOfRowsForHeight(plannerControl.Size.Height);
			}
			Bitmap bitmap = new Bitmap(plannerControl.Bounds.Width, plannerControl.Bounds.Height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				plannerControl.Draw(graphics);
			}
			return bitmap;
		}
		private void LoadPlannerData(CalendarControl plannerControl)
		{
			// Only reservations inside the control's loaded date range are fetched.
			Reservations reservations = DBService.Instance.GetReservations(plannerControl.Data.DataLoadedFrom.GetAsDateTime(), plannerControl.Data.DataLoadedUntil.GetAsDateTime());
			Rooms allRooms = DBService.Instance.GetAll<Rooms>();
			ReservationStatus status = DBService.Instance.Get<ReservationStatus>(ReservationStatus.Unconfirmed);
			// Reservations without a status fall back to the Unconfirmed status colors, or to red
			// with white text if that status is missing.
			Color reservationColor = (status != null) ? status.Color : Color.FromArgb(236, 0, 0);
			Color reservationTextColor = (status != null) ? status.TextColor : Color.White;
			plannerControl.Data.Clear();
			plannerControl.Data.Holidays = DBService.Instance.GetAll<Holidays>();
			foreach (Room room in allRooms)
			{
				// Each room gets one row, in the order GetAll returns them; the type name appears
				// only when Config.ShowRoomTypeOnCalendar is set and the room has a type.
				RowItem rowItem = new RowItem(new RowHeader(room.Id, room.Name, (Config.ShowRoomTypeOnCalendar && room.Type != null) ? room.Type.Name : string.Empty));
				plannerControl.Data.RowItems.Add(rowItem);
				foreach (Reservation reservation in reservations.GetReservationsForRoomId(room.Id))
				{
					rowItem.Data.OccupiedPeriods.Add(new Period(null, rowItem, reservation.Id, reservation.StartDate, reservation.EndDate, reservation.Guest.ToShortString(), (reservation.Status != null) ? reservation.Status.Color : reservationColor, (reservation.Status != null) ? reservation.Status.Id : null, (reservation.Status != null) ? reservation.Status.TextColor : reservationTextColor, null));
				}
			}
		}
	}
}
