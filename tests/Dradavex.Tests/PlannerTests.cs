/*
 * Exercises the planner calendar end to end: each test saves rooms, guests and reservations
 * through DBService, builds a calendar whose first shown day is Start, and paints it onto an
 * off-screen bitmap. It then drives the calendar by setting mouse and keyboard state on its
 * CalculationData and painting again, and checks the database and the calendar's periods
 * afterwards. The tests rely on each Draw to pick up the input state set just before it, so every
 * simulated press, move, release or key is followed by a Paint. Planner builds the full renderer,
 * which loads from the database itself, while Plain builds a bare control filled by its own
 * LoadData handler. Cell and Drag turn a room and day offset into pixels and replay press, move
 * and release through them.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Config;
using Dradavex.Hope.Controls;
using Dradavex.Hope.Controls.Planner;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.KeyActions;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Xunit;
using static Dradavex.Tests.TestHelpers;
using ColumnHeader = Dradavex.Hope.Controls.Planner.Calculations.Data.ColumnHeader;

namespace Dradavex.Tests
{
    /// <summary>
    /// The planner calendar as the main window uses it: a VisualCalendarRenderer on the database in
    /// the test HOME, drawn on a bitmap and fed mouse and key input through its calculation engine.
    /// </summary>
    public class PlannerTests
    {
        /// <summary>
        /// Every day offset in the tests counts from this day, which is also set as the calendar's
        /// first shown day, so offset 0 is the first column.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2031, 3, 3);

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test: it needs the
        /// test HOME, points configuration at a config.xml there, activates a translator with null,
        /// and updates the database before any Saved call.
        /// </summary>
        public PlannerTests()
        {
            Assert.NotNull(TestHome.Folder);
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            Translator.CreateActive(null);
            DBService.Instance.UpdateDatabase();
            // Only the web tests reach the web, through the web stand-in.
            Hope.Config.ShowTwitterMessage = false;
        }

        /// <summary>
        /// The guest gets a random 32-character hex name (Guid "N" format), so it never matches
        /// another test's guest; Book(room, 2, 5) stores a stay from Start plus 2 days to Start
        /// plus 5 days.
        /// </summary>
        private static Reservation Book(Room room, int fromDay, int toDay)
        {
            var guest = Saved(new Guest { Name = Guid.NewGuid().ToString("N") });
            return Saved(new Reservation { Room = room, Guest = guest, StartDate = Start.AddDays(fromDay), EndDate = Start.AddDays(toDay) });
        }

        /// <summary>
        /// The 3000 pixel height lets every test room's row fit without scrolling. The start day
        /// and lock flag are set before Initialize and the first Paint, which lays out the headers
        /// and cells that Cell and the tests read from CalculationData.
        /// </summary>
        private static VisualCalendarRenderer Planner(bool locked = false)
        {
            var planner = new VisualCalendarRenderer { Size = new Size(1000, 3000) };
            planner.Data.SetStartDay(Start);
            planner.Data.ReservationsLocked = locked;
            planner.InitializeLanguage();
            planner.Initialize();
            Paint(planner);
            return planner;
        }

        private static void Paint(CalendarControl planner)
        {
            // The bitmap is thrown away; the call is made only for what Draw does to the control's
            // layout and input handling.
            using (var bitmap = new Bitmap(planner.Width, planner.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
                planner.Draw(g);
        }

        /// <summary>The middle of a day's cell in a room's row.</summary>
        private static Point Cell(CalendarControl planner, Room room, int day)
        {
            // The column is found by the day's Date and the row by comparing each row header's
            // Identifier with the room id, so the room must have a row and the day a column on
            // screen.
            ColumnHeader column = planner.CalculationData.ColumnHeader.Columns.GetByDate(new Date(Start.AddDays(day)));
            RowHeaderPosition row = planner.CalculationData.RowHeaderPositions.Find(r => r.RowHeader.Identifier == room.Id);
            // For a column at X 300 with width 40 and a row at Y 100 with height 20 this gives
            // (320, 110); tests shift X by 5 either way to land on one half of a day.
            return new Point(column.Position.X + column.Position.Width / 2, row.Position.Y + row.Position.Height / 2);
        }

        /// <summary>Presses the left button at from, moves through path and releases, painting between.</summary>
        private static void Drag(CalendarControl planner, Point from, params Point[] path)
        {
            // The position is set before the button and painted once, so the press registers at
            // from before any move.
            planner.CalculationData.Mouse.Location = from;
            planner.CalculationData.Mouse.Buttons = MouseButtons.Left;
            Paint(planner);
            // Each point is painted as a separate move; passing from again as the only path point
            // makes a plain click.
            foreach (Point to in path)
            {
                planner.CalculationData.Mouse.Location = to;
                Paint(planner);
            }
            // The release happens at the last path point, or at from when path is empty.
            planner.CalculationData.Mouse.Buttons = MouseButtons.None;
            Paint(planner);
        }

        /// <summary>
        /// A bare calendar control holding only the given rooms and their bookings, so its events
        /// can be watched without the forms the program hooks to them.
        /// </summary>
        private static CalendarControl Plain(Action<CalendarControl> hook, params Room[] rooms)
        {
            var planner = new CalendarControl { Size = new Size(1000, 3000) };
            planner.Data.SetStartDay(Start);
            // Clear runs first so each load rebuilds the rows rather than adding to them. Each
            // room gets a row keyed by its id, and each reservation a period keyed by its id,
            // which is what PeriodOf looks up.
            planner.LoadData += delegate
                                    {
                                        planner.Data.Clear();
                                        foreach (Room room in rooms)
                                        {
                                            var row = new RowItem(new RowHeader(room.Id, room.Name, ""));
                                            planner.Data.RowItems.Add(row);
                                            // Reservations are read from the database for the
                                            // window from Start to 40 days later and filtered to
                                            // this room.
                                            foreach (Reservation r in DBService.Instance.GetReservations(Start, Start.AddDays(40)).GetReservationsForRoomId(room.Id))
                                                row.Data.OccupiedPeriods.Add(new Period(null, row, r.Id, r.StartDate, r.EndDate, "", Color.Red, null, Color.White, null));
                                        }
                                    };
            // The hook runs before InitializeLanguage and Initialize, so handlers the test adds,
            // including a second LoadData handler, are attached before the first load and paint.
            hook(planner);
            planner.InitializeLanguage();
            planner.Initialize();
            Paint(planner);
            return planner;
        }

        /// <summary>
        /// Looks up the row by room id, then the period by reservation id; tests read a null result
        /// as the reservation not being on that room's row.
        /// </summary>
        private static Period PeriodOf(CalendarControl planner, Room room, Reservation reservation)
        {
            return planner.Data.RowItems.FindById(room.Id).Data.OccupiedPeriods.FindById(reservation.Id);
        }

        [Fact]
        public void ReservationsBecomeBarsOnTheirRoomsRowAndDays()
        {
            Room first = Saved(new Room { Name = "P1" + Guid.NewGuid().ToString("N") });
            // Only the second room has a room type, so its row's subname can be checked against
            // the type's name.
            Room second = Saved(new Room { Name = "P2" + Guid.NewGuid().ToString("N"), Type = Saved(new RoomType { Name = "Suite" }) });
            Reservation reservation = Book(second, 2, 5);
            // The extra information is set after Book and saved again; the planner is expected to
            // show it as the period's popup information.
            reservation.ExtraInformation = "Late arrival";
            Saved(reservation);

            VisualCalendarRenderer planner = Planner();
            Assert.Equal("Suite", planner.Data.RowItems.FindById(second.Id).Header.Subname);

            // The reservation belongs to the second room, so the first room's row has no period
            // for it.
            Assert.Null(PeriodOf(planner, first, reservation));
            Period period = PeriodOf(planner, second, reservation);
            Assert.Equal(new Date(Start.AddDays(2)), period.StartDate);
            Assert.Equal(new Date(Start.AddDays(5)), period.EndDate);
            Assert.Equal(reservation.Guest.ToShortString(), period.Text);
            Assert.Equal("Late arrival", period.PopupInformation);
            // Day 3 lies inside the bar of days 2 to 5, so hit-testing the middle of that cell
            // returns the bar drawn for this period.
            OccupiedPeriod bar = planner.CalculationData.OccupiedPeriods.GetByPoint(Cell(planner, second, 3));
            Assert.Same(period, bar.Period);

            // Hovering the bar hands its period, with the information to show, to the planner.
            Period hovered = null;
            planner.OccupiedDataMouseOver += (row, p) => hovered = p;
            // No button is set here: a plain move and a paint are enough to raise the hover event.
            planner.CalculationData.Mouse.Location = Cell(planner, second, 3);
            Paint(planner);
            Assert.Same(period, hovered);
        }

        [Fact]
        public void DraggingABarMovesTheReservationUnlessThePlaceIsTaken()
        {
            Room first = Saved(new Room { Name = "P1" + Guid.NewGuid().ToString("N") });
            Room second = Saved(new Room { Name = "P2" + Guid.NewGuid().ToString("N") });
            Reservation moving = Book(first, 2, 5);
            // This booking in the second room on days 10 to 12 is the obstacle for the second
            // drag.
            Book(second, 10, 12);
            VisualCalendarRenderer planner = Planner();

            // Two days later and into the other room: free, so it is saved there.
            Drag(planner, Cell(planner, first, 3), Cell(planner, second, 5));
            // Grabbed at day 3 and released at day 5 in the second room, the bar shifts by 2 days:
            // days 2 to 5 become 4 to 7, and the room becomes the second.
            Reservation saved = DBService.Instance.Get<Reservation>(moving.Id);
            Assert.Equal(second.Id, saved.Room.Id);
            Assert.Equal(Start.AddDays(4), saved.StartDate);
            Assert.Equal(Start.AddDays(7), saved.EndDate);

            // Onto the other booking of that room: refused, and the bar goes back.
            Drag(planner, Cell(planner, second, 5), Cell(planner, second, 10));
            // Grabbed at day 5 and released at day 10, the shift is 5 days, giving 9 to 12, which
            // overlaps the booking on 10 to 12; so neither the stored start nor the period's start
            // leaves day 4.
            Assert.Equal(Start.AddDays(4), DBService.Instance.Get<Reservation>(moving.Id).StartDate);
            Assert.Equal(new Date(Start.AddDays(4)), PeriodOf(planner, second, moving).StartDate);
        }

        [Fact]
        public void ALockedCalendarDoesNotMoveBars()
        {
            Room room = Saved(new Room { Name = "P" + Guid.NewGuid().ToString("N") });
            Reservation reservation = Book(room, 2, 5);
            VisualCalendarRenderer planner = Planner(true);

            // A drag by five days on a locked calendar; both the stored reservation and the bar
            // must keep day 2.
            Drag(planner, Cell(planner, room, 3), Cell(planner, room, 8));

            Assert.Equal(Start.AddDays(2), DBService.Instance.Get<Reservation>(reservation.Id).StartDate);
            Assert.Equal(new Date(Start.AddDays(2)), PeriodOf(planner, room, reservation).StartDate);
        }

        [Fact]
        public void DraggingOverEmptyDaysOffersThatRoomAndThoseDaysButNotOverABooking()
        {
            Room room = Saved(new Room { Name = "P" + Guid.NewGuid().ToString("N") });
            Book(room, 6, 8);
            RowHeader offeredRow = null;
            Period offered = null;
            // The hook records the row and period of each RowItemSelectedForPeriod event; only the
            // plain control is used, so no form reacts to the event.
            CalendarControl planner = Plain(p => p.RowItemSelectedForPeriod += (rowHeader, period) => { offeredRow = rowHeader; offered = period; }, room);

            // Days 1 to 3 are free, so exactly that room and those days are offered.
            Drag(planner, Cell(planner, room, 1), Cell(planner, room, 3));
            Assert.Equal(room.Id, offeredRow.Identifier);
            Assert.Equal(new Date(Start.AddDays(1)), offered.StartDate);
            Assert.Equal(new Date(Start.AddDays(3)), offered.EndDate);

            // Only the period is reset; a null after the next drag shows that no event was raised.
            offered = null;
            // Days 4 to 7 run into the booking on days 6 to 8, so nothing is offered.
            Drag(planner, Cell(planner, room, 4), Cell(planner, room, 7));
            Assert.Null(offered);
        }

        [Fact]
        public void TheDeleteKeyDeletesTheSelectedReservation()
        {
            Room room = Saved(new Room { Name = "P" + Guid.NewGuid().ToString("N") });
            Reservation reservation = Book(room, 2, 5);
            VisualCalendarRenderer planner = Planner();

            // A click on a bar selects it; Delete then removes it from the reservations and the row.
            Point bar = Cell(planner, room, 3);
            // A drag whose only path point is the starting point is a click, which selects the
            // bar.
            Drag(planner, bar, bar);
            // The key is read from the keyboard state on the next paint, like the mouse.
            planner.CalculationData.Keyboard.Key = Keys.Delete;
            Paint(planner);

            Assert.Empty(DBService.Instance.GetReservations(Start, Start.AddDays(10)).GetReservationsForRoomId(room.Id));
            Assert.Null(PeriodOf(planner, room, reservation));

            // The key's action reports itself done.
            var action = new DeleteKeyAction(planner);
            // The action is built directly on the planner after the deletion, and it must report
            // itself finished as soon as it starts.
            action.StartAction();
            Assert.True(action.IsFinished);
        }

        [Fact]
        public void TheArrowsMonthTextAndTodayMoveTheFirstDay()
        {
            // The renderer is kept as a CalendarControl here; only base control members are used.
            CalendarControl planner = Planner();
            // Each arrow is clicked in the middle of its area; the right one moves the first day
            // forward by one, and the left one moves it back.
            Drag(planner, Middle(planner.CalculationData.ColumnHeader.RightArrow), Middle(planner.CalculationData.ColumnHeader.RightArrow));
            Assert.Equal(new Date(Start.AddDays(1)), planner.Data.StartDate);
            Drag(planner, Middle(planner.CalculationData.ColumnHeader.LeftArrow), Middle(planner.CalculationData.ColumnHeader.LeftArrow));
            Assert.Equal(new Date(Start), planner.Data.StartDate);

            // The second month shown is April 2031.
            Point april = Middle(planner.CalculationData.MonthHeader.Headers[1].Position);
            Drag(planner, april, april);
            Assert.Equal(new Date(2031, 4, 1), planner.Data.StartDate);

            Point today = Middle(planner.CalculationData.MonthHeader.ShowTodayArea);
            Drag(planner, today, today);
            Assert.Equal(new Date(), planner.Data.StartDate);
        }
        [Fact]
        public void DraggingOverTheDayHeaderOffersTheRoomsFreeForThoseDays()
        {
            Room first = Saved(new Room { Name = "P1" + Guid.NewGuid().ToString("N") });
            Room second = Saved(new Room { Name = "P2" + Guid.NewGuid().ToString("N") });
            Book(first, 2, 6);
            RowHeader offeredRow = null;
            Period offered = null;
            CalendarControl planner = Plain(p => p.RowItemSelectedForPeriod += (rowHeader, period) => { offeredRow = rowHeader; offered = period; }, first, second);
            // Takes the X of that day's cell in the first room's row and a Y 5 pixels below the
            // top of the columns' bounds, so the press lands in the day header, not in a room row.
            Func<int, Point> header = day => new Point(Cell(planner, first, day).X, planner.CalculationData.ColumnHeader.Columns.GetBounds().Y + 5);

            // Only the second room is free on days 3 to 5: it is taken without asking.
            Drag(planner, header(3), header(5));
            // Days 3 to 5 overlap the first room's booking on days 2 to 6, leaving the second room
            // as the only candidate.
            Assert.Equal(second.Id, offeredRow.Identifier);
            Assert.Equal(new Date(Start.AddDays(3)), offered.StartDate);
            Assert.Equal(new Date(Start.AddDays(5)), offered.EndDate);

            // Both are free on days 10 to 12: the user picks one of them in a list.
            int listed = 0;
            // The test expects the list to appear during Drag and the call not to return until it
            // closes. A Windows Forms timer ticks from the message loop the dialog runs, so it
            // polls every 50 ms for an open form holding a ListView.
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
                              {
                                  foreach (Form form in Application.OpenForms)
                                  {
                                      var list = form.Controls.OfType<ListView>().FirstOrDefault();
                                      if (list == null) continue;
                                      // The timer stops before acting, so no later tick touches
                                      // the form again.
                                      timer.Stop();
                                      listed = list.Items.Count;
                                      // The assertions after the drag expect the item at index 1
                                      // to be the second room.
                                      list.Items[1].Selected = true;
                                      // Confirms with the only button in the form's
                                      // FlowLayoutPanel whose DialogResult is not Cancel; Single
                                      // throws if there is not exactly one such panel or button.
                                      form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.DialogResult != DialogResult.Cancel).PerformClick();
                                      return;
                                  }
                              };
            timer.Start();
            Drag(planner, header(10), header(12));
            // Both rooms are free on days 10 to 12, so both are listed.
            Assert.Equal(2, listed);
            Assert.Equal(second.Id, offeredRow.Identifier);
            Assert.Equal(new Date(Start.AddDays(10)), offered.StartDate);
        }

        [Fact]
        public void DraggingTheFirstOrLastDayOfABarChangesArrivalOrDeparture()
        {
            Room room = Saved(new Room { Name = "P" + Guid.NewGuid().ToString("N") });
            Reservation reservation = Book(room, 4, 7);
            VisualCalendarRenderer planner = Planner();
            // The bar starts and ends at the middle of its first and last day.
            Func<int, int, Point> inDay = (day, shift) => new Point(Cell(planner, room, day).X + shift, Cell(planner, room, day).Y);

            // The end is grabbed on day 7 and dropped on day 9.
            Drag(planner, inDay(7, -5), inDay(9, -5));
            Assert.Equal(Start.AddDays(9), DBService.Instance.Get<Reservation>(reservation.Id).EndDate);

            // The start moves from day 4 to day 2, and the stored end stays at day 9.
            Drag(planner, inDay(4, 5), inDay(2, 5));
            Reservation saved = DBService.Instance.Get<Reservation>(reservation.Id);
            Assert.Equal(Start.AddDays(2), saved.StartDate);
            Assert.Equal(Start.AddDays(9), saved.EndDate);

            // Dragged past the other end the date stays, and it follows the mouse again on the way back.
            Drag(planner, inDay(9, -5), inDay(1, -5), inDay(10, -5));
            Assert.Equal(Start.AddDays(10), DBService.Instance.Get<Reservation>(reservation.Id).EndDate);
            // The start goes from 2 past the end at 10 to day 12, then back to 1, and is saved as
            // 1.
            Drag(planner, inDay(2, 5), inDay(12, 5), inDay(1, 5));
            Assert.Equal(Start.AddDays(1), DBService.Instance.Get<Reservation>(reservation.Id).StartDate);
        }

        [Fact]
        public void HolidaysAreMarkedAlsoOnASharedDayALeapDayOrWithATime()
        {
            Room room = Saved(new Room { Name = "P" + Guid.NewGuid().ToString("N") });
            // The yearly holiday from an earlier year and the one-off holiday fall on the same
            // day, offset 2. The leap-day entry only has to load and draw without failing; no cell
            // is checked for it. The last one falls on offset 9 but carries a time of noon.
            var holidays = new Holidays
                               {
                                   new Holiday { Name = "Yearly", Date = new DateTime(2020, 3, 5), IsYearlyReoccuring = true },
                                   new Holiday { Name = "Once", Date = new DateTime(2031, 3, 5) },
                                   new Holiday { Name = "Leap day", Date = new DateTime(2028, 2, 29), IsYearlyReoccuring = true },
                                   new Holiday { Name = "Made at noon", Date = Start.AddDays(9).AddHours(12) }
                               };
            // Handlers run in the order they were added, so this LoadData handler runs after
            // Plain's and sets the holidays after its Clear.
            CalendarControl planner = Plain(p => p.LoadData += () => p.Data.Holidays = holidays, room);

            // A holiday's cell is tinted, the Tuesday before it is not.
            using (var bitmap = new Bitmap(planner.Width, planner.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    planner.Draw(g);
                // Reads the bitmap's pixel at the middle of a day's cell in the room's row.
                Func<int, Color> cell = day => bitmap.GetPixel(Cell(planner, room, day).X, Cell(planner, room, day).Y);
                // Offsets 2 and 9 are holidays and offsets 1 and 8 are not, so each pair must
                // differ in colour.
                Assert.NotEqual(cell(1), cell(2));
                Assert.NotEqual(cell(8), cell(9));
            }
        }

        [Fact]
        public void ClicksOnASelectedBarARoomNameAndThePlusIconsReachThePlanner()
        {
            Room room = Saved(new Room { Name = "P" + Guid.NewGuid().ToString("N") });
            Reservation reservation = Book(room, 2, 5);
            Period opened = null;
            RowHeader roomClicked = null;
            int added = 0, massAdded = 0;
            // The hook records the reservation opened, the row clicked, and counts for both add
            // icons.
            CalendarControl planner = Plain(p =>
                                                {
                                                    p.SelectedOccupiedPeriodMouseClicked += (row, period) => opened = period;
                                                    p.RowHeaderClicked += row => roomClicked = row;
                                                    p.AddRowClicked += () => added++;
                                                    p.AddRowMassClicked += () => massAdded++;
                                                }, room);

            // The first click selects the bar, the second opens it.
            Point bar = Cell(planner, room, 3);
            Drag(planner, bar, bar);
            Assert.Null(opened);
            Drag(planner, bar, bar);
            // The second click on the already selected bar raises the event with that
            // reservation's period.
            Assert.Equal(reservation.Id, opened.Identifier);

            // Clicks the middle of the first row header, which here is the room's row because the
            // control holds only this room.
            Point name = Middle(planner.CalculationData.RowHeaderPositions[0].Position);
            Drag(planner, name, name);
            Assert.Equal(room.Id, roomClicked.Identifier);

            Point plus = Middle(planner.CalculationData.RowHeader_AddRowIcon), plusPlus = Middle(planner.CalculationData.RowHeader_AddRowMassIcon);
            Drag(planner, plus, plus);
            Drag(planner, plusPlus, plusPlus);
            // Each icon's click raises its own event exactly once.
            Assert.Equal(1, added);
            Assert.Equal(1, massAdded);
        }

        [Fact]
        public void TheContextMenuOfABarChangesItsStatusAndDeletesIt()
        {
            Room room = Saved(new Room { Name = "P" + Guid.NewGuid().ToString("N") });
            Reservation reservation = Book(room, 2, 5);
            VisualCalendarRenderer planner = Planner();
            // The status is fetched from the database by its id string; the test needs its name
            // and colour.
            var confirmed = DBService.Instance.Get<ReservationStatus>("A65CE680-CFD6-11DE-8206-625C55D89593");
            // A right press and release, each followed by a paint, at day 3 inside the bar; the
            // test expects this to set the planner's ContextMenu.
            Action rightClick = () =>
                                    {
                                        planner.CalculationData.Mouse.Location = Cell(planner, room, 3);
                                        planner.CalculationData.Mouse.Buttons = MouseButtons.Right;
                                        Paint(planner);
                                        planner.CalculationData.Mouse.Buttons = MouseButtons.None;
                                        Paint(planner);
                                    };

            rightClick();
            MenuItem changeStatus = planner.ContextMenu.MenuItems[0];
            // The first menu item holds one submenu entry per status; the one whose text contains
            // this status's name is clicked.
            changeStatus.MenuItems.Cast<MenuItem>().Single(m => m.Text.Contains(confirmed.Name)).PerformClick();
            Assert.Equal(confirmed.Id, DBService.Instance.Get<Reservation>(reservation.Id).Status.Id);
            // The bar's colour must follow the new status's colour, not only the stored status.
            Assert.Equal(confirmed.Color, PeriodOf(planner, room, reservation).Color);

            rightClick();
            // The last item of the context menu is the one expected to delete the reservation.
            planner.ContextMenu.MenuItems.Cast<MenuItem>().Last().PerformClick();
            Assert.Empty(DBService.Instance.GetReservations(Start, Start.AddDays(10)).GetReservationsForRoomId(room.Id));
            Assert.Null(PeriodOf(planner, room, reservation));
        }

        [Fact]
        public void TheWheelAndTheScrollbarMoveThroughTheRoomsAndAHeldArrowRepeats()
        {
            // The rooms are never saved; Plain builds rows from them directly, and the test only
            // needs their names in order.
            var rooms = new Room[60];
            for (int i = 0; i < rooms.Length; i++)
                rooms[i] = new Room { Name = "R" + i };
            // At 400 pixels tall the 60 rows no longer fit, so the vertical scrollbar is expected
            // to turn on.
            CalendarControl planner = Plain(p => p.Size = new Size(1000, 400), rooms);
            // The scrollbar is only expected to react to input with this flag set; the next paint
            // applies it.
            planner.CalculationData.ProcessScrollbar = true;
            Paint(planner);
            Assert.True(planner.Data.VScrollBar.Enabled);

            // One notch down over the rows scrolls one room.
            planner.CalculationData.Mouse.Location = Middle(planner.CalculationEngine.GetDataArea());
            // In Windows Forms, -120 is one wheel notch toward the user, which must scroll exactly
            // one room.
            planner.CalculationData.Mouse.WheelDelta = -120;
            Paint(planner);
            Assert.Equal(1, planner.Data.VScrollBar.Value);
            Assert.Equal("R1", planner.CalculationData.RowHeaderPositions[0].RowHeader.Mainname);

            // Setting the scrollbar value directly must also move the rows on the next paint.
            planner.Data.VScrollBar.Value = 10;
            Paint(planner);
            Assert.Equal("R10", planner.CalculationData.RowHeaderPositions[0].RowHeader.Mainname);

            // Once every room fits, the bar is off and the first room is on top again.
            planner.Size = new Size(1000, 3000);
            Paint(planner);
            Assert.False(planner.Data.VScrollBar.Enabled);
            Assert.Equal("R0", planner.CalculationData.RowHeaderPositions[0].RowHeader.Mainname);
            // The small size is restored without a paint; the next paint happens when the arrow is
            // pressed.
            planner.Size = new Size(1000, 400);

            // Held down, the right arrow keeps moving the first day.
            planner.CalculationData.Mouse.Location = Middle(planner.CalculationData.ColumnHeader.RightArrow);
            planner.CalculationData.Mouse.Buttons = MouseButtons.Left;
            Paint(planner);
            // The left button stays held while PumpUntil runs with the condition of the first day
            // reaching offset 3 and 3000 as its second argument; the assert after the release
            // fails if repeating never got that far.
            TestHome.PumpUntil(() => planner.Data.StartDate >= new Date(Start.AddDays(3)), 3000);
            planner.CalculationData.Mouse.Buttons = MouseButtons.None;
            Paint(planner);
            Assert.True(planner.Data.StartDate >= new Date(Start.AddDays(3)));
        }

        [Fact]
        public void TheTopPanelListsTodaysArrivalsAndDeparturesOfTheirStatuses()
        {
            var unconfirmed = DBService.Instance.Get<ReservationStatus>("9DCAD0B8-CFD6-11DE-8C90-3B5C55D89593");
            var checkedOut = DBService.Instance.Get<ReservationStatus>("25797008-768C-483a-8D5C-31779F2EC042");
            // Each stay gets its own saved room and guest, so the guests' names tell the panel's
            // entries apart.
            Func<DateTime, DateTime, ReservationStatus, Reservation> stay = (from, until, status) =>
                Saved(new Reservation { Room = Saved(new Room { Name = Guid.NewGuid().ToString("N") }), Guest = Saved(new Guest { Name = Guid.NewGuid().ToString("N") }), StartDate = from, EndDate = until, Status = status });
            // Arriving today and leaving today share one status; the third also leaves today but
            // has the other status, which keeps it out of the panel.
            Reservation arriving = stay(DateTime.Today, DateTime.Today.AddDays(2), unconfirmed);
            Reservation leaving = stay(DateTime.Today.AddDays(-3), DateTime.Today, unconfirmed);
            Reservation notInGroup = stay(DateTime.Today.AddDays(-2), DateTime.Today, checkedOut);

            var panel = new ArrivingAndLeavingTodayControl();
            Reservation clicked = null;
            panel.ReservationClicked += r => clicked = r;
            panel.InitializeText();
            panel.RefreshView();

            // The panel shows each reservation as a link label starting with the guest's short
            // name, found among the controls All returns for the panel.
            var names = All(panel).OfType<LinkLabel>().ToList();
            Assert.Contains(names, l => l.Text.StartsWith(arriving.Guest.ToShortString()));
            Assert.Contains(names, l => l.Text.StartsWith(leaving.Guest.ToShortString()));
            Assert.DoesNotContain(names, l => l.Text.StartsWith(notInGroup.Guest.ToShortString()));
            // One group box must carry the name of the arriving group, fetched from the database
            // by its object id.
            Assert.Contains(All(panel).OfType<GroupBox>(), g => g.Text == DBService.Instance.Get<GroupReservationByStatus>(GroupReservationByStatus.ArrivingObjectId).Name);

            // A name opens that reservation.
            var link = names.First(l => l.Text.StartsWith(arriving.Guest.ToShortString()));
            // OnLinkClicked is not public, so it is called by reflection with the label's first
            // link, raising LinkClicked as a user's click would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            Assert.Equal(arriving.Id, clicked.Id);

            // A refresh lets go of the names it replaces.
            panel.RefreshView();
            // After a second refresh the label from the first one must be disposed, not just
            // removed from the panel.
            Assert.True(link.IsDisposed);
        }
    }
}
