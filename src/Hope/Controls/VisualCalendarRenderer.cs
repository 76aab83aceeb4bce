/*
 * Connects the generic CalendarControl to the hotel database. Initialize attaches the control's
 * events to forms and DBService calls, and subscribes to database change notifications, before
 * calling base.Initialize. Rows and periods are filled in two ways: LoadPlannerData rebuilds them
 * all from scratch, and UpdatePlannerData reconciles the existing periods in place. The reconcile
 * is driven from OnDraw at most once every five seconds, and _lastDataRefresh coordinates the two.
 * OnUpdated is passed into every Period it creates, and is the check-and-save step that a drag
 * relies on to keep or undo a change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Dradavex.Hope.Controls.Planner;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Objects;
using Dradavex.Model;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Controls
{
    public class VisualCalendarRenderer : CalendarControl
    {
        /// <summary>
        /// Starts at MinValue so the first draw can refresh. LoadPlannerData sets it to MaxValue
        /// while rebuilding, which blocks RefreshView, and then sets it to the current time.
        /// </summary>
        private DateTime _lastDataRefresh = DateTime.MinValue;

        public void Initialize()
        {
            // A full rebuild runs whenever the base control raises LoadData.
            LoadData += LoadPlannerData;

            RowHeaderClicked += delegate(RowHeader rowHeader)
                                    {
                                        FormLoader.ShowEditRoom(FindForm(),
                                                                                DBService.Instance.Get<Room>(
                                                                                    rowHeader.Identifier));
                                    };
            AddRowClicked += delegate { FormLoader.ShowCreateRoom(FindForm()); };
            AddRowMassClicked += delegate { FormLoader.ShowCreateRoomMass(FindForm()); };
            SelectedOccupiedPeriodMouseClicked += delegate(RowHeader rowHeader, Period period)
                                                      {
                                                          FormLoader.ShowEditReservation(FindForm(),
                                                                                                     DBService.Instance.
                                                                                                         Get<Reservation>
                                                                                                         (period.
                                                                                                              Identifier));
                                                      };

            GetReservationStatuses +=
                delegate { return DBService.Instance.GetAll<ReservationStatuses>(); };

            // The status is saved only when the reservation reports a change. The period's colours
            // follow the new status only in that case.
            ChangeReservationStatus += delegate(Period period, BaseObject status)
                                           {
                                               Reservation reservation = DBService.Instance.Get<Reservation>(period.Identifier);
                                               reservation.Status = (ReservationStatus) status;
                                               
                                               if (reservation.IsDirty)
                                               {
                                                   DBService.Instance.Save(reservation);
                                                   period.Color = reservation.Status.Color;
                                                   period.TextColor = reservation.Status.TextColor;
                                               }
                       };

            EditPeriod += delegate(RowHeader rowHeader, Period period)
                              {
                                  FormLoader.ShowEditReservation(FindForm(),
                                                                             DBService.Instance.Get<Reservation>(
                                                                                 period.Identifier));
                              };
            // Builds a new, unsaved reservation for the clicked room and opens it in the edit
            // form. The time of day is dropped from both dates. Without an end date, the stay is
            // one day: a start on the 5th gives an end on the 6th.
            RowItemSelectedForPeriod += delegate(RowHeader rowHeader, Period period)
                                            {
                                                if (rowHeader == null || period == null) return;

                                                // Ingeklikt. Wil nieuwe reservatie invoeren
                                                Reservation item =
                                                    new Reservation
                                                        {
                                                            StartDate =
                                                                new DateTime(period.StartDate.Year,
                                                                             period.StartDate.Month,
                                                                             period.StartDate.Day)
                                                        };

                                                if (period.EndDate != null)
                                                {
                                                    item.EndDate =
                                                        new DateTime(period.EndDate.Year, period.EndDate.Month,
                                                                     period.EndDate.Day);
                                                }
                                                else
                                                {
                                                    item.EndDate = item.StartDate.AddDays(1);
                                                }

                                                item.Room = DBService.Instance.Get<Room>(rowHeader.Identifier);
                                                // Priced from the room's rates: the form takes a
                                                // rate that differs from them as one set by hand.
                                                item.CalculateAndSetRate();
                                                
                                                FormLoader.ShowEditReservation(FindForm(), item);
                                            };

            DeleteReservation +=
                delegate(string id) { DBService.Instance.Delete(DBService.Instance.Get<Reservation>(id)); };

            // A change to rooms also sets ProcessScrollbar before the full reload. Changes to
            // reservations or guests only reload.
            DBService.Instance.RoomCollectionChanged += RoomCollectionChanged;

            DBService.Instance.ReservationCollectionChanged += LoadPlannerData;
            DBService.Instance.GuestCollectionChanged += LoadPlannerData;

            // Called last, so every handler above is attached before the base initialization runs.
            base.Initialize();
        }

        protected override void OnDraw()
        {
            RefreshView();
        }

        private void RefreshView()
        {
            // Skips the reconcile when a mouse button is down, so a period being dragged is not
            // reset to its stored dates mid-drag. It also skips while a full load is running, or
            // within five seconds of the last refresh. For example, after a refresh at 10:00:00, a
            // draw at 10:00:04 is skipped and a draw at 10:00:06 refreshes.
            if (_calculationData.Mouse.Buttons != System.Windows.Forms.MouseButtons.None ||
                _lastDataRefresh == DateTime.MaxValue || _lastDataRefresh.AddSeconds(5) >= DateTime.Now) return;

            UpdatePlannerData();
            _lastDataRefresh = DateTime.Now;
        }

        private void RoomCollectionChanged()
        {
            // Setting this flag before the reload lets the scrollbar account for rooms added or
            // removed.
            _calculationData.ProcessScrollbar = true;
            LoadPlannerData();
        }

        private void UpdatePlannerData()
        {
            // Without a loaded date range there is nothing to query, so nothing is changed.
            if (Data.DataLoadedFrom == null) return;
            if (Data.DataLoadedUntil == null) return;

            Reservations reservations = DBService.Instance.GetReservations(Data.DataLoadedFrom.GetAsDateTime(), Data.DataLoadedUntil.GetAsDateTime());
            Rooms rooms = DBService.Instance.GetAll<Rooms>();

            ReservationStatus defaultStatus = DBService.Instance.Get<ReservationStatus>(ReservationStatus.Unconfirmed);
            // Fallback colours for reservations without a status, used when the Unconfirmed status
            // cannot be found.
            Color statusColor = defaultStatus != null ? defaultStatus.Color : Color.FromArgb(236, 0, 0);
            Color statusTextColor = defaultStatus != null ? defaultStatus.TextColor : Color.White;

            // Haal alle holidays op voor een weergave in de planner
            Data.Holidays = DBService.Instance.GetAll<Holidays>();

            // Keep up all periods to we can remove ones that no longer exisits
            Dictionary<string, Period> occupiedPeriods = new Dictionary<string, Period>();

            // Ga alle items langs
            foreach (RowItem rowItem in Data.RowItems)
            {
                // Collects every period now shown, keyed by reservation id. Dictionary.Add throws
                // if the same id appears twice.
                foreach (Period period in rowItem.Data.OccupiedPeriods)
                {
                    occupiedPeriods.Add(period.Identifier, period);
                }
            }

            // Ga nu alle kamers langs en kijk wat de boeking is. Als code al bestaat is er een update
            foreach (Room room in rooms)
            {
                RowItem item = Data.RowItems.FindById(room.Id);

                // Loop through the reservations
                foreach (Reservation reservation in reservations.GetReservationsForRoomId(room.Id))
                {
                    // An existing period is updated in place, so the Period object the control
                    // already holds keeps its identity. Its dates, text, colours and popup text
                    // are overwritten from the database.
                    if (occupiedPeriods.ContainsKey(reservation.Id))
                    {
                        // Exist already, keep it up to date
                        Period period = occupiedPeriods[reservation.Id];
                        period.StartDate = new Date(reservation.StartDate);
                        period.EndDate = new Date(reservation.EndDate);
                        period.Text = reservation.Guest.ToShortString();
                        period.Color = reservation.Status != null ? reservation.Status.Color : statusColor;
                        period.StatusId = reservation.Status != null ? reservation.Status.Id : null;
                        period.TextColor = reservation.Status != null ? reservation.Status.TextColor : statusTextColor;
                        period.PopupInformation = reservation.ExtraInformation;

                        // Check if room changed...
                        if (period.ParentRow.Header.Identifier != room.Id)
                        {
                            // Old room no longer has it so remove it...
                            period.ParentRow.Data.OccupiedPeriods.RemoveById(period.Identifier);

                            // ...and add it to the correct room
                            item.Data.OccupiedPeriods.Add(period);
                        }
                    }
                    else
                    {
                        // Nieuwe reservatie. Deze eventueel toevoegen
                        item.Data.OccupiedPeriods.Add(
                            new Period(OnUpdated, item, reservation.Id, reservation.StartDate,
                                                       reservation.EndDate, reservation.Guest.ToShortString(),
                                                       reservation.Status != null ? reservation.Status.Color : statusColor,
                                                       reservation.Status != null
                                                           ? reservation.Status.Id
                                                           : null,
                                                       reservation.Status != null
                                                           ? reservation.Status.TextColor
                                                           : statusTextColor,
                                                       reservation.ExtraInformation));
                    }

                    // Remove it from the occupiedPeriods so we can check for removed ones later
                    occupiedPeriods.Remove(reservation.Id);
                }
            }

            // Loop through left overs and remove them
            foreach (string remainingReservationId in occupiedPeriods.Keys)
            {
                // Ids not matched by any room's reservations in the range are removed from
                // whichever row holds them. The search stops at the first row that reports a
                // removal.
                foreach (RowItem rowItem in Data.RowItems)
                {
                    if (rowItem.Data.OccupiedPeriods.RemoveById(remainingReservationId))
                    {
                        // Removed
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Full rebuild: every row is cleared and recreated from the rooms, each with a new Period
        /// for each of its reservations in the loaded range.
        /// </summary>
        private void LoadPlannerData()
        {
            if (Data.DataLoadedFrom == null) return;
            if (Data.DataLoadedUntil == null) return;

            // Set before any database call so RefreshView stays idle until the rebuild finishes.
            _lastDataRefresh = DateTime.MaxValue;

            Reservations reservations = DBService.Instance.GetReservations(Data.DataLoadedFrom.GetAsDateTime(), Data.DataLoadedUntil.GetAsDateTime());
            Rooms rooms = DBService.Instance.GetAll<Rooms>();

            ReservationStatus defaultStatus = DBService.Instance.Get<ReservationStatus>(ReservationStatus.Unconfirmed);

            Color statusColor = defaultStatus != null ? defaultStatus.Color : Color.FromArgb(236, 0, 0);
            Color statusTextColor = defaultStatus != null ? defaultStatus.TextColor : Color.White;

            // Delete old data
            Data.RowItems.Clear();

            // Haal alle holidays op voor een weergave in de planner
            Data.Holidays = DBService.Instance.GetAll<Holidays>();

            // Ga nu alle kamers langs en kijk wat de boeking is
            foreach (Room room in rooms)
            {
                // The room type name is shown only when Config.ShowRoomTypeOnCalendar is on and
                // the room has a type; otherwise the text is empty.
                RowItem item =
                    new RowItem(
                        new RowHeader(room.Id, room.Name,
                                      Config.ShowRoomTypeOnCalendar && room.Type != null ? room.Type.Name : ""));

                Data.RowItems.Add(item);

                // Loop through the reservations
                foreach (Reservation reservation in reservations.GetReservationsForRoomId(room.Id))
                {
                    Period period =
                        new Period(OnUpdated, item, reservation.Id, reservation.StartDate,
                                                 reservation.EndDate, reservation.Guest.ToShortString(), reservation.Status != null ? reservation.Status.Color : statusColor, reservation.Status != null ? reservation.Status.Id : null, reservation.Status != null ? reservation.Status.TextColor : statusTextColor, reservation.ExtraInformation);

                    // Add it to the occupied list for that particular row
                    item.Data.OccupiedPeriods.Add(period);
                }
            }

            // Restarts the five-second wait before the next reconcile.
            _lastDataRefresh = DateTime.Now;
        }

        public DateTime StartDate
        {
            get { return _data.StartDate.GetAsDateTime(); }
        }

        public DateTime EndDate
        {
            get { return _calculationEngine.GetEndDate().GetAsDateTime(); }
        }

        /// <summary>
        /// Commit step for a dragged or resized period. It returns false when the room is occupied
        /// for the new dates. It returns true without saving when nothing changed. Otherwise it
        /// returns whether the save succeeded. The room and dates are set before
        /// CalculateAndSetRate, so the rate follows them.
        /// </summary>
        private bool OnUpdated(Period period)
        {
            Reservation reservation = DBService.Instance.Get<Reservation>(period.Identifier);
            Room room = DBService.Instance.Get<Room>(period.ParentRow.Header.Identifier);

            bool isOccupied = DBService.Instance.IsPeriodRoomCombinationOccupied(period.StartDate.GetAsDateTime(),
                                                                                                     period.EndDate.GetAsDateTime(), room, reservation);

            if (!isOccupied)
            {
                reservation.Room = room;

                reservation.EndDate = period.EndDate.GetAsDateTime();
                reservation.StartDate = period.StartDate.GetAsDateTime();
                reservation.CalculateAndSetRate();

                if (!reservation.IsDirty) return true;

                ResultStatus saveResult = DBService.Instance.Save(reservation);
                return (!saveResult.HasFailed);
            }

            return false;
        }

        /// <summary>
        /// Both range bounds are cleared before ReloadData, and Redraw runs after it so the repaint
        /// shows the reloaded data.
        /// </summary>
        public void ForceReloadAndRedraw()
        {
            // Force a full data reload when diverting data
            _data.DataLoadedFrom = null;
            _data.DataLoadedUntil = null;

            ReloadData();
            Redraw();
        }
    }
}
