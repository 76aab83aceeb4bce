using System;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Config;
using Dradavex.Hope.Controls;
using Dradavex.Hope.Controls.Planner;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Xunit;
using ColumnHeader = Dradavex.Hope.Controls.Planner.Calculations.Data.ColumnHeader;

namespace Dradavex.Tests
{
    /// <summary>
    /// The planner calendar as the main window uses it: a VisualCalendarRenderer on the database in
    /// the test HOME, drawn on a bitmap and fed mouse and key input through its calculation engine.
    /// </summary>
    public class PlannerTests
    {
        private static readonly DateTime Start = new DateTime(2031, 3, 3);

        public PlannerTests()
        {
            Assert.NotNull(TestHome.Folder);
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            Translator.CreateActive(null);
            DBService.Instance.UpdateDatabase();
        }

        private static T Saved<T>(T item) where T : Model.Objects.BaseObject
        {
            Assert.False(DBService.Instance.Save(item).HasFailed);
            return item;
        }

        private static Reservation Book(Room room, int fromDay, int toDay)
        {
            var guest = Saved(new Guest { Name = Guid.NewGuid().ToString("N") });
            return Saved(new Reservation { Room = room, Guest = guest, StartDate = Start.AddDays(fromDay), EndDate = Start.AddDays(toDay) });
        }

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
            using (var bitmap = new Bitmap(planner.Width, planner.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
                planner.Draw(g);
        }

        /// <summary>The middle of a day's cell in a room's row.</summary>
        private static Point Cell(CalendarControl planner, Room room, int day)
        {
            ColumnHeader column = planner.CalculationData.ColumnHeader.Columns.GetByDate(new Date(Start.AddDays(day)));
            RowHeaderPosition row = planner.CalculationData.RowHeaderPositions.Find(r => r.RowHeader.Identifier == room.Id);
            return new Point(column.Position.X + column.Position.Width / 2, row.Position.Y + row.Position.Height / 2);
        }

        /// <summary>Presses the left button at from, moves to to and releases, painting between.</summary>
        private static void Drag(CalendarControl planner, Point from, Point to)
        {
            planner.CalculationData.Mouse.Location = from;
            planner.CalculationData.Mouse.Buttons = MouseButtons.Left;
            Paint(planner);
            planner.CalculationData.Mouse.Location = to;
            Paint(planner);
            planner.CalculationData.Mouse.Buttons = MouseButtons.None;
            Paint(planner);
        }

        private static Period PeriodOf(CalendarControl planner, Room room, Reservation reservation)
        {
            return planner.Data.RowItems.FindById(room.Id).Data.OccupiedPeriods.FindById(reservation.Id);
        }

        [Fact]
        public void ReservationsBecomeBarsOnTheirRoomsRowAndDays()
        {
            Room first = Saved(new Room { Name = "P1" + Guid.NewGuid().ToString("N") });
            Room second = Saved(new Room { Name = "P2" + Guid.NewGuid().ToString("N") });
            Reservation reservation = Book(second, 2, 5);

            VisualCalendarRenderer planner = Planner();

            Assert.Null(PeriodOf(planner, first, reservation));
            Period period = PeriodOf(planner, second, reservation);
            Assert.Equal(new Date(Start.AddDays(2)), period.StartDate);
            Assert.Equal(new Date(Start.AddDays(5)), period.EndDate);
            Assert.Equal(reservation.Guest.ToShortString(), period.Text);
            OccupiedPeriod bar = planner.CalculationData.OccupiedPeriods.GetByPoint(Cell(planner, second, 3));
            Assert.Same(period, bar.Period);
        }

        [Fact]
        public void DraggingABarMovesTheReservationUnlessThePlaceIsTaken()
        {
            Room first = Saved(new Room { Name = "P1" + Guid.NewGuid().ToString("N") });
            Room second = Saved(new Room { Name = "P2" + Guid.NewGuid().ToString("N") });
            Reservation moving = Book(first, 2, 5);
            Book(second, 10, 12);
            VisualCalendarRenderer planner = Planner();

            // Two days later and into the other room: free, so it is saved there.
            Drag(planner, Cell(planner, first, 3), Cell(planner, second, 5));
            Reservation saved = DBService.Instance.Get<Reservation>(moving.Id);
            Assert.Equal(second.Id, saved.Room.Id);
            Assert.Equal(Start.AddDays(4), saved.StartDate);
            Assert.Equal(Start.AddDays(7), saved.EndDate);

            // Onto the other booking of that room: refused, and the bar goes back.
            Drag(planner, Cell(planner, second, 5), Cell(planner, second, 10));
            Assert.Equal(Start.AddDays(4), DBService.Instance.Get<Reservation>(moving.Id).StartDate);
            Assert.Equal(new Date(Start.AddDays(4)), PeriodOf(planner, second, moving).StartDate);
        }

        [Fact]
        public void ALockedCalendarDoesNotMoveBars()
        {
            Room room = Saved(new Room { Name = "P" + Guid.NewGuid().ToString("N") });
            Reservation reservation = Book(room, 2, 5);
            VisualCalendarRenderer planner = Planner(true);

            Drag(planner, Cell(planner, room, 3), Cell(planner, room, 8));

            Assert.Equal(Start.AddDays(2), DBService.Instance.Get<Reservation>(reservation.Id).StartDate);
            Assert.Equal(new Date(Start.AddDays(2)), PeriodOf(planner, room, reservation).StartDate);
        }

        [Fact]
        public void DraggingOverEmptyDaysOffersThatRoomAndThoseDaysButNotOverABooking()
        {
            Room room = Saved(new Room { Name = "P" + Guid.NewGuid().ToString("N") });
            Book(room, 6, 8);
            var planner = new CalendarControl { Size = new Size(1000, 3000) };
            planner.Data.SetStartDay(Start);
            planner.LoadData += delegate
                                    {
                                        var row = new RowItem(new RowHeader(room.Id, room.Name, ""));
                                        planner.Data.Clear();
                                        planner.Data.RowItems.Add(row);
                                        foreach (Reservation r in DBService.Instance.GetReservations(Start, Start.AddDays(40)).GetReservationsForRoomId(room.Id))
                                            row.Data.OccupiedPeriods.Add(new Period(null, row, r.Id, r.StartDate, r.EndDate, "", Color.Red, null, Color.White, null));
                                    };
            RowHeader offeredRow = null;
            Period offered = null;
            planner.RowItemSelectedForPeriod += (rowHeader, period) => { offeredRow = rowHeader; offered = period; };
            planner.InitializeLanguage();
            planner.Initialize();
            Paint(planner);

            Drag(planner, Cell(planner, room, 1), Cell(planner, room, 3));
            Assert.Equal(room.Id, offeredRow.Identifier);
            Assert.Equal(new Date(Start.AddDays(1)), offered.StartDate);
            Assert.Equal(new Date(Start.AddDays(3)), offered.EndDate);

            offered = null;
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
            Drag(planner, bar, bar);
            planner.CalculationData.Keyboard.Key = Keys.Delete;
            Paint(planner);

            Assert.Empty(DBService.Instance.GetReservations(Start, Start.AddDays(10)).GetReservationsForRoomId(room.Id));
            Assert.Null(PeriodOf(planner, room, reservation));
        }

        [Fact]
        public void TheArrowsMonthTextAndTodayMoveTheFirstDay()
        {
            CalendarControl planner = Planner();
            Func<Rectangle, Point> middle = r => new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

            Drag(planner, middle(planner.CalculationData.ColumnHeader.RightArrow), middle(planner.CalculationData.ColumnHeader.RightArrow));
            Assert.Equal(new Date(Start.AddDays(1)), planner.Data.StartDate);
            Drag(planner, middle(planner.CalculationData.ColumnHeader.LeftArrow), middle(planner.CalculationData.ColumnHeader.LeftArrow));
            Assert.Equal(new Date(Start), planner.Data.StartDate);

            // The second month shown is April 2031.
            Point april = middle(planner.CalculationData.MonthHeader.Headers[1].Position);
            Drag(planner, april, april);
            Assert.Equal(new Date(2031, 4, 1), planner.Data.StartDate);

            Point today = middle(planner.CalculationData.MonthHeader.ShowTodayArea);
            Drag(planner, today, today);
            Assert.Equal(new Date(), planner.Data.StartDate);
        }
    }
}
