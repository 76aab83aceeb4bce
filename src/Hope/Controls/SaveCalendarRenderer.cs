/*
 * Saves a date range of the calendar to disk as a JPEG image. Save shows an option dialog that is
 * prefilled from Config and from a default file name built from the current time. On OK it writes
 * the chosen options back to Config and runs SaveToFile through ActionEngine. SaveToFile hands
 * LoadPlannerData to CalendarControl.SaveToFile as a callback. That callback fills whatever
 * control it is given with rooms, holidays and reservations read from the database.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Dradavex.Actions;
using Dradavex.Common;
using Dradavex.Hope.Controls;
using Dradavex.Hope.Controls.Planner;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Objects;
using Dradavex.View.WinForms;
using PlannerData = Dradavex.Hope.Controls.Planner.Data;

namespace Dradavex.Hope.Controls
{
    public class SaveCalendarRenderer
    {
        public static void Save(Form parentForm, DateTime startdate, DateTime enddate)
        {
            SaveCalendarOptionForm optionForm = new SaveCalendarOptionForm
            {
                ShowGuestNames = Config.SaveCalendarShowGuestNames,
                RangeStart = startdate,
                RangeEnd = enddate,
                Filename = Path.Combine(Config.SaveCalendarToDiscInitialDirectoryForDialog, string.Format("{0}.jpg", DateTime.Now.ToString("yyyyMMdd_HHmm")))
            };

            if (optionForm.ShowDialog(parentForm) == DialogResult.OK)
            {
                // The user may change the range in the dialog, so the parameters are overwritten
                // with the dialog's values.
                startdate = optionForm.RangeStart;
                enddate = optionForm.RangeEnd;
                Config.SaveCalendarShowGuestNames = optionForm.ShowGuestNames;
                // Only the folder is remembered, to be the starting directory the next time the
                // dialog opens.
                Config.SaveCalendarToDiscInitialDirectoryForDialog = Path.GetDirectoryName(optionForm.Filename);                

                SaveCalendarRenderer calendarRenderer = new SaveCalendarRenderer();
                // The format is always JPEG, whatever extension the user gives the file name.
                ActionEngine.Execute<bool>(() => calendarRenderer.SaveToFile(startdate, enddate, optionForm.ShowGuestNames, optionForm.Filename, ImageFormat.Jpeg));
            }
        }

        private bool SaveToFile(DateTime startdate, DateTime enddate, bool showGuestNames, string filename, ImageFormat imageFormat)
        {
            // LoadPlannerData is passed as a callback, so the data is loaded into the control that
            // CalendarControl.SaveToFile supplies.
            return CalendarControl.SaveToFile(startdate, enddate, showGuestNames, filename, imageFormat, LoadPlannerData);
        }

        private void LoadPlannerData(CalendarControl plannerControl)
        {
            // The reservation range comes from the control's own DataLoadedFrom and
            // DataLoadedUntil, not from the dates chosen in the dialog.
            Reservations reservations = DBService.Instance.GetReservations(plannerControl.Data.DataLoadedFrom.GetAsDateTime(),
                                                                           plannerControl.Data.DataLoadedUntil.GetAsDateTime());
            Rooms rooms = DBService.Instance.GetAll<Rooms>();

            // Set default values to the reservations and rooms. They might get overwritten by actual information if available.
            ReservationStatus defaultStatus = DBService.Instance.Get<ReservationStatus>(ReservationStatus.Unconfirmed);
            // If the Unconfirmed status record is missing, reservations without a status fall back
            // to red (236, 0, 0) with white text.
            Color reservationDefaultColor = defaultStatus != null ? defaultStatus.Color : Color.FromArgb(236, 0, 0);
            Color reservationDefaultTextColor = defaultStatus != null ? defaultStatus.TextColor : Color.White;

            // Clear runs first so that rows from any earlier load are not duplicated.
            plannerControl.Data.Clear();
            plannerControl.Data.Holidays = DBService.Instance.GetAll<Holidays>();

            foreach (Room room in rooms)
            {
                // The room type name is shown only when Config.ShowRoomTypeOnCalendar is on and
                // the room has a type; otherwise an empty string is used.
                PlannerData.Objects.RowItem rowItem = new PlannerData.Objects.RowItem(new PlannerData.Objects.RowHeader(room.Id,
                    room.Name, Config.ShowRoomTypeOnCalendar && room.Type != null ? room.Type.Name : ""));

                plannerControl.Data.RowItems.Add(rowItem);
                // Each reservation becomes one occupied period on its room's row, labelled with
                // the guest's short string.
                foreach (Reservation reservation in reservations.GetReservationsForRoomId(room.Id))
                {
                    // A reservation without a status gets the default colours and a null status
                    // id.
                    rowItem.Data.OccupiedPeriods.Add(new PlannerData.Objects.Period(null, rowItem, reservation.Id,
                        reservation.StartDate, reservation.EndDate,
                        reservation.Guest.ToShortString(),
                        reservation.Status != null ? reservation.Status.Color : reservationDefaultColor,
                        reservation.Status != null ? reservation.Status.Id : null,
                            reservation.Status != null ? reservation.Status.TextColor : reservationDefaultTextColor, null));
                }
            }
        }
    }
}
