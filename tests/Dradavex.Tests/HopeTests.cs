/*
 * Exercises reservation pricing, numbering, occupancy checks, filtering and rate-period overlap
 * rules through the entities and DBService. It then drives ReservationDetailControl, the
 * reservation filter form and the e-mail action the way a user would. The constructor activates a
 * configuration and a translator before every test and brings the database schema up to date once
 * per process. Rooms, guests and rate periods get GUID-based names, so tests sharing one database
 * never clash on unique names, and each test works on dates the others leave alone. Private
 * members of the controls are reached through reflection where no public entry exists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dradavex.Config;
using Dradavex.Hope.Controls;
using Dradavex.Hope.Controls.Filters;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Hope.Objects.Enumerations;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.View;
using Dradavex.View.Controls.Generic;
using Dradavex.View.Controls.WithLabel;
using Dradavex.View.WinForms.Generic;
using Xunit;
using static Dradavex.Tests.TestHelpers;

namespace Dradavex.Tests
{
    /// <summary>
    /// The reservation rules, through the program's entities and its DBService on the database in
    /// the test HOME.
    /// </summary>
    public class HopeTests
    {
        /// <summary>
        /// Static, so it outlives the separate instances xUnit creates for each test, and the
        /// schema update below runs for the first one only. It is set only after UpdateDatabase
        /// returns, so an update that throws is tried again by the next test.
        /// </summary>
        private static bool _databaseCreated;

        public HopeTests()
        {
            Assert.NotNull(TestHome.Folder);
            // Each test activates a configuration on a config.xml from the test home before
            // anything else runs.
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            // Activated with no language file. The e-mail warning is compared against
            // Translator.Get rather than a fixed string, so that assertion holds whatever text is
            // yielded.
            Translator.CreateActive(null);
            if (!_databaseCreated) DBService.Instance.UpdateDatabase();
            _databaseCreated = true;
        }

        /// <summary>
        /// Builds an unsaved RoomRate on a fresh RatePeriod whose name is "P" plus 32 hex digits,
        /// unique per call. With weekendOnly, Monday to Friday are switched off and Saturday and
        /// Sunday keep the period's defaults; the first test relies on those being on. Callers that
        /// need the period in the database save it themselves.
        /// </summary>
        private static RoomRate Rate(decimal rate, PriorityType priority, MonthType startMonth, MonthType endMonth, bool weekendOnly = false)
        {
            var period = new RatePeriod { Name = "P" + Guid.NewGuid().ToString("N"), Priority = priority, StartMonth = startMonth, EndMonth = endMonth };
            if (weekendOnly)
                period.OnMonday = period.OnTuesday = period.OnWednesday = period.OnThursday = period.OnFriday = false;
            return new RoomRate { RatePeriod = period, Rate = rate };
        }

        private static Reservation Save(Room room, Guest guest, DateTime start, DateTime end, string number = null)
        {
            return Saved(new Reservation { Room = room, Guest = guest, StartDate = start, EndDate = end, ReservationNumber = number });
        }

        /// <summary>
        /// Saves a new room. With a positive rate it also gets one all-year Medium rate, so a stay
        /// costs rate times nights. A rate of 0 (the default) or less leaves it with no rate at
        /// all, which the detail-control tests use as a room that cannot price a stay.
        /// </summary>
        private static Room NewRoom(decimal rate = 0)
        {
            var room = new Room { Name = Guid.NewGuid().ToString("N") };
            if (rate > 0)
            {
                room.RoomRates.Add(Rate(rate, PriorityType.Medium, MonthType.January, MonthType.December));
                // The rate points back at its room as well as sitting in the room's list.
                room.RoomRates[0].Room = room;
                // The rate period is saved before the room that refers to it through the rate.
                Assert.False(DBService.Instance.Save(room.RoomRates[0].RatePeriod).HasFailed);
            }
            Assert.False(DBService.Instance.Save(room).HasFailed);
            return room;
        }

        private static Guest NewGuest()
        {
            return Saved(new Guest { Name = Guid.NewGuid().ToString("N") });
        }

        [Fact]
        public void RateIsSummedPerNightFromTheHighestPriorityPeriodValidOnThatWeekday()
        {
            // The Low 50 period never wins, because the Medium one covers every night at a higher
            // priority. The High 150 one wins only where its weekday flags allow, that is, at
            // weekends.
            var rates = new RoomRates();
            rates.Add(Rate(100, PriorityType.Medium, MonthType.January, MonthType.December));
            rates.Add(Rate(150, PriorityType.High, MonthType.January, MonthType.December, true));
            rates.Add(Rate(50, PriorityType.Low, MonthType.January, MonthType.December));
            string error;

            // Friday 1 January 2027 until Monday: Friday 100, Saturday and Sunday 150.
            Assert.Equal(400m, Reservation.CalculateRate(rates, new DateTime(2027, 1, 1), new DateTime(2027, 1, 4), out error));
            Assert.True(string.IsNullOrEmpty(error));

            var summer = new RoomRates();
            summer.Add(Rate(80, PriorityType.Medium, MonthType.June, MonthType.August));
            // The end date is the departure day, so the nights are 30 May, 31 May and 1 June. The
            // first two fall outside June to August, so although 1 June would cost 80, the whole
            // result is 0 and the error names 30 May.
            Assert.Equal(0m, Reservation.CalculateRate(summer, new DateTime(2027, 5, 30), new DateTime(2027, 6, 2), out error));
            Assert.Contains(new DateTime(2027, 5, 30).ToShortDateString(), error);
        }

        [Fact]
        public void ReservationNumbersCountUpPerStartDate()
        {
            Room room = NewRoom();
            var start = new DateTime(2031, 3, 14);
            // With no stored reservation starting 14 March 2031, the number is the yyyyMMdd date
            // followed by suffix 1.
            string first = Reservation.GenerateReservationNumber(start);
            Assert.Equal("20310314-1", first);

            // Storing a reservation with that number makes the next one for the same start date
            // end in 2.
            Save(room, NewGuest(), start, start.AddDays(2), first);
            Assert.Equal("20310314-2", Reservation.GenerateReservationNumber(start));
        }

        [Fact]
        public void ARoomIsOccupiedOnlyBetweenArrivalAndDepartureAndNotByTheReservationItself()
        {
            Room room = NewRoom();
            // Occupies the nights of 10, 11 and 12 March.
            Reservation stay = Save(room, NewGuest(), new DateTime(2030, 3, 10), new DateTime(2030, 3, 13));

            // Arriving on the departure day (13th) is free, because the departure day is not an
            // occupied night. An unsaved new Reservation as the last argument leaves nothing out.
            Assert.False(DBService.Instance.IsPeriodRoomCombinationOccupied(new DateTime(2030, 3, 13), new DateTime(2030, 3, 15), room, new Reservation()));
            // Leaving on the arrival day (10th) is free too.
            Assert.False(DBService.Instance.IsPeriodRoomCombinationOccupied(new DateTime(2030, 3, 8), new DateTime(2030, 3, 10), room, new Reservation()));
            // 12 to 14 March shares the night of the 12th, so it clashes.
            Assert.True(DBService.Instance.IsPeriodRoomCombinationOccupied(new DateTime(2030, 3, 12), new DateTime(2030, 3, 14), room, new Reservation()));
            // The stay itself is passed as the one to leave out, so moving it to 11–14 March does
            // not clash with its own stored dates.
            Assert.False(DBService.Instance.IsPeriodRoomCombinationOccupied(new DateTime(2030, 3, 11), new DateTime(2030, 3, 14), room, stay));

            // Saving an overlapping stay is refused.
            var overlapping = new Reservation { Room = room, Guest = stay.Guest, StartDate = new DateTime(2030, 3, 12), EndDate = new DateTime(2030, 3, 16) };
            Assert.True(DBService.Instance.Save(overlapping).HasFailed);
        }

        [Fact]
        public void GetReservationsFiltersOnPeriodRoomAndGuest()
        {
            Room room1 = NewRoom(), room2 = NewRoom();
            Guest guest1 = NewGuest(), guest2 = NewGuest();
            // a and c share room1, b and c share guest2, and a ends on the day b starts.
            Reservation a = Save(room1, guest1, new DateTime(2029, 5, 1), new DateTime(2029, 5, 5));
            Reservation b = Save(room2, guest2, new DateTime(2029, 5, 5), new DateTime(2029, 5, 7));
            Reservation c = Save(room1, guest2, new DateTime(2029, 6, 1), new DateTime(2029, 6, 3));

            // Inclusive bounds: a stay ending on the first day still counts.
            Reservations may5 = DBService.Instance.GetReservations(new DateTime(2029, 5, 5), new DateTime(2029, 5, 5));
            Assert.NotNull(may5.FindById(a.Id));
            Assert.NotNull(may5.FindById(b.Id));
            Assert.Null(may5.FindById(c.Id));

            // Null arguments switch that filter off; room1 holds a and c, asserted in that order.
            Reservations ofRoom1 = DBService.Instance.GetReservations(null, null, room1, null);
            Assert.Equal(new[] { a.Id, c.Id }, ofRoom1.ConvertAll(r => r.Id));
            // With no end date, b (in May) drops out from 1 June on, leaving c.
            Reservations ofGuest2InJune = DBService.Instance.GetReservations(new DateTime(2029, 6, 1), null, null, guest2);
            Assert.Single(ofGuest2InJune);
            Assert.Equal(c.Id, ofGuest2InJune[0].Id);
        }

        [Fact]
        public void ARoomRefusesRatesWhosePeriodsOverlapAtTheSamePriority()
        {
            // Rates are added in memory only, and ValidateSelf checks them without the database.
            var room = new Room { Name = "101" };
            room.RoomRates.Add(Rate(100, PriorityType.Medium, MonthType.January, MonthType.June));
            room.RoomRates.Add(Rate(120, PriorityType.High, MonthType.March, MonthType.April));
            // Medium January–June and High March–April overlap, but at different priorities, which
            // is allowed.
            Assert.False(room.ValidateSelf().HasFailed);

            room.RoomRates.Add(Rate(90, PriorityType.Medium, MonthType.June, MonthType.September));
            // Medium June–September shares June with Medium January–June, so the room fails.
            Assert.True(room.ValidateSelf().HasFailed);

            // Winter, 15 November to 10 February, shares the 10th with spring starting that day, and
            // meets neither spring from the 11th nor two July weeks.
            var july = Rate(120, PriorityType.Medium, MonthType.July, MonthType.July);
            // The July period ends on the 14th, and its start day keeps the period's default.
            july.RatePeriod.EndDay = 14;
            var winter = Rate(100, PriorityType.Medium, MonthType.November, MonthType.February);
            winter.RatePeriod.StartDay = 15;
            winter.RatePeriod.EndDay = 10;
            var spring = Rate(80, PriorityType.Medium, MonthType.February, MonthType.June);
            spring.RatePeriod.StartDay = 10;
            spring.RatePeriod.EndDay = 5;
            var seasons = new Room { Name = "102" };
            seasons.RoomRates.Add(winter);
            seasons.RoomRates.Add(spring);
            Assert.True(seasons.ValidateSelf().HasFailed);
            // Spring now runs from 11 February to 30 June, ending before the July period starts.
            spring.RatePeriod.StartDay = 11;
            spring.RatePeriod.EndDay = 30;
            var year = new Room { Name = "103" };
            year.RoomRates.Add(july);
            year.RoomRates.Add(winter);
            year.RoomRates.Add(spring);
            Assert.False(year.ValidateSelf().HasFailed);
        }

        [Fact]
        public void TheDetailControlLeavesAnUntouchedReservationUnchanged()
        {
            Room room = NewRoom(90);
            var stay = new Reservation { Room = room, Guest = NewGuest(), StartDate = new DateTime(2032, 2, 2), EndDate = new DateTime(2032, 2, 4) };
            stay.CalculateAndSetRate();
            // Two nights, 2 to 4 February, at the room's 90 give 180.
            Assert.Equal(180m, stay.Rate);
            Assert.False(DBService.Instance.Save(stay).HasFailed);

            // Read back from the database, so the control works on a stored copy.
            Reservation loaded = DBService.Instance.Get<Reservation>(stay.Id);
            var control = new Dradavex.Hope.Controls.ReservationDetailControl();
            control.RefreshView(loaded);
            control.SaveView(loaded);
            // Showing the stored values and writing them back leaves IsDirty false.
            Assert.False(loaded.IsDirty);

            // Moved into a room whose rates cannot price it: the stored rate is shown and kept.
            loaded.Room = NewRoom();
            loaded.Rate = 240m;
            control.RefreshView(loaded);
            control.SaveView(loaded);
            Assert.Equal(240m, loaded.Rate);

            // Without a room, too.
            loaded.Room = null;
            loaded.Rate = 300m;
            control.RefreshView(loaded);
            control.SaveView(loaded);
            Assert.Equal(300m, loaded.Rate);
        }
        [Fact]
        public void TheReservationFormDerivesNightsRateAndNumberAndKeepsACustomRateUntilReset()
        {
            Room room = NewRoom(90);
            var start = new DateTime(2033, 4, 4);
            // As the calendar hands it over after a drag over two days of the room.
            var item = new Reservation { Room = room, StartDate = start, EndDate = start.AddDays(2) };
            // Two nights at 90 give 180 before the form changes anything.
            item.CalculateAndSetRate();
            var control = new ReservationDetailControl();
            control.RefreshView(item);

            // Three nights move the departure and the rate follows.
            All(control).OfType<IntegerUpDownWithLabel>().Single(c => c.Name == "ucNumberOfDays").Value = 3;
            control.SaveView(item);
            Assert.Equal(start.AddDays(3), item.EndDate);
            Assert.Equal(270m, item.Rate);
            Assert.False(item.IsCustomRate);
            // Compared with what GenerateReservationNumber yields now rather than a fixed suffix,
            // because the count depends on what is stored for 4 April 2033.
            Assert.Equal(Reservation.GenerateReservationNumber(start), item.ReservationNumber);

            // A rate typed in is kept as a custom rate; reset gives the computed one back.
            All(control).OfType<CurrencyUpDownWithLabel>().Single(c => c.Name == "ucRate").Value = 100m;
            control.SaveView(item);
            Assert.Equal(100m, item.Rate);
            Assert.True(item.IsCustomRate);
            // ResetUserRate is private, so it is invoked through reflection. Afterwards the rate
            // is the computed 270 again and no longer custom.
            typeof(ReservationDetailControl).GetMethod("ResetUserRate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, null);
            control.SaveView(item);
            Assert.Equal(270m, item.Rate);
            Assert.False(item.IsCustomRate);

            // A room picked in the list prices the stay from its own rates.
            Room other = NewRoom(100);
            // The inner drop-down of ucRoom. LoadDropDown is private and fills its items, which
            // then include the room created just above.
            DropDownSelectObjectControl rooms = All(control).OfType<DropDownSelectObjectWithLabel>().Single(c => c.Name == "ucRoom").InnerControl;
            rooms.GetType().GetMethod("LoadDropDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rooms, null);
            rooms.Control.SelectedItem = rooms.Control.Items.Cast<BaseObject>().First(r => r.Id == other.Id);
            control.SaveView(item);
            // The rate was no longer custom, so the newly chosen room prices the three nights at
            // 100 each: 300.
            Assert.Equal(300m, item.Rate);

            // A reservation without dates yet is numbered after the arrival the form shows: today.
            var blank = new ReservationDetailControl();
            blank.RefreshView(new Reservation());
            Assert.StartsWith(DateTime.Now.ToString("yyyyMMdd") + "-", All(blank).OfType<TextBoxWithLabel>().Single(c => c.Name == "ucReservationNumber").Value);
            var untouched = new Reservation();
            // Writing the form back into another blank reservation gives it today's arrival and
            // one night, leaving tomorrow.
            blank.SaveView(untouched);
            Assert.Equal(DateTime.Today, untouched.StartDate);
            Assert.Equal(DateTime.Today.AddDays(1), untouched.EndDate);
        }

        [Fact]
        public void AReservationWithoutGuestIsRefusedAndNotSaved()
        {
            Room room = NewRoom();
            var item = new Reservation();
            var control = new ReservationDetailControl();
            // The form shows a room and dates but no guest. SaveView then writes them into a
            // different, empty reservation.
            control.RefreshView(new Reservation { Room = room, StartDate = new DateTime(2033, 6, 1), EndDate = new DateTime(2033, 6, 3) });
            control.SaveView(item);

            ResultStatus result = DBService.Instance.Save(item);
            Assert.True(result.HasFailed);
            // The refusal names the missing Guest, and nothing is stored for the new room.
            Assert.Contains("Guest", result.GetMessage());
            Assert.Empty(DBService.Instance.GetReservations(null, null, room, null));
        }

        [Fact]
        public void TheReservationListShowsThisMonthsReservationsOnceFindIsClicked()
        {
            DateTime first = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            Reservation thisMonth = Save(NewRoom(), NewGuest(), first, first.AddDays(1));
            // Starts on the 2nd of next month, outside the filter's default period.
            Reservation nextMonth = Save(NewRoom(), NewGuest(), first.AddMonths(1).AddDays(1), first.AddMonths(1).AddDays(3));
            var form = new FilterForm<ReservationFilterDetailControl>();
            form.Show();
            try
            {
                var filter = All(form).OfType<ReservationFilterDetailControl>().First();
                // The filter opens on this month, from its first to its last day; GetValue takes
                // lower-case field keys.
                Assert.Equal(first, (DateTime)filter.GetValue("startdate"));
                Assert.Equal(first.AddMonths(1).AddDays(-1), (DateTime)filter.GetValue("enddate"));
                var list = All(form).OfType<Dradavex.View.Controls.Generic.ListControl>().First();
                // The list stays empty until a search runs.
                Assert.Empty(list.ShownObjects);

                var find = All(filter).OfType<LinkLabel>().First();
                // The Find link is visible, lies inside the filter and takes less than half its
                // width.
                Assert.True(find.Visible && find.Right <= filter.Width && find.Width < filter.Width / 2);
                // LinkLabel has no PerformClick, so Control's protected OnClick is invoked through
                // reflection.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(find, new object[] { EventArgs.Empty });
                Assert.Contains(list.ShownObjects, o => o.Id == thisMonth.Id);
                Assert.DoesNotContain(list.ShownObjects, o => o.Id == nextMonth.Id);
            }
            finally
            {
                // Closing in finally keeps a failed assertion from leaving the form open for later
                // tests.
                form.Close();
            }
        }

        /// <summary>
        /// Takes the place of the program's message box. It records the last warning text and
        /// ignores the title, so a test can see whether a warning came and what it said.
        /// </summary>
        private class Warnings : IShowMessageBox
        {
            public string Last;
            public void ShowWarning(string message, string title) { Last = message; }
        }

        [Fact]
        public void SendEmailWarnsWithoutAnAddressAndOtherwiseHandsTheGuestToTheMailClient()
        {
            // The detail panel's "Send e-mail" runs Actions.SendEmail (internal to the program).
            MethodInfo sendEmail = typeof(ReservationDetailControl).Assembly.GetType("Dradavex.Hope.Controls.ActionLists.Actions").GetMethod("SendEmail");
            var warnings = new Warnings();
            var stay = new Reservation { Guest = NewGuest() };
            sendEmail.Invoke(null, new object[] { stay, warnings });
            // A guest without an e-mail address only gets the NoEmailAddress warning.
            Assert.Equal(Translator.Get(CustomFormText.ReservationDetailForm, "NoEmailAddress"), warnings.Last);

            // The desktop's opener stands in for the mail client here: it notes what it was given.
            string bin = Path.GetDirectoryName(TestHome.NewFile("xdg-open")), opened = Path.Combine(bin, "opened.txt");
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            // Waiting for chmod makes the script executable before the program tries to run it.
            Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepending the folder to PATH (colon-separated, as on Unix) makes this script found
            // before the system's opener.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                // Cleared so the later check shows that no warning comes once an address is
                // present.
                warnings.Last = null;
                stay.Guest.Email = "jan@example.com";
                sendEmail.Invoke(null, new object[] { stay, warnings });
                // The opener runs in its own process, so the test waits until the file appears
                // rather than checking at once.
                Assert.True(TestHome.PumpUntil(() => File.Exists(opened)));
            }
            finally
            {
                // PATH is restored even on failure, so later tests use the real opener.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            Assert.Null(warnings.Last);
            // The opener receives a mailto URI with the guest's address and an empty subject and
            // body.
            Assert.Equal("mailto:jan@example.com?subject=&body=", File.ReadAllText(opened).Trim());
        }
    }
}
