using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dradavex.Common;
using Dradavex.Config;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.Model.Objects;
using Dradavex.Reporting;
using Dradavex.Reporting.Data.GroupByReferrerReport;
using Dradavex.Reporting.Data.InvoiceReport;
using Dradavex.Reporting.Data.ReservationOverviewReport;
using Dradavex.Reporting.Data.RoomOccupancyReport;
using Dradavex.Reporting.Data.RoomStatusChangeReport;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using Xunit;
using static Dradavex.Tests.TestHelpers;

namespace Dradavex.Tests
{
    /// <summary>
    /// The reports on reservations saved in the test database, built from the shipped Reports/
    /// layouts and fed as the report actions feed them; the document's text is read back.
    /// </summary>
    public class ReportTests
    {
        // March 2041: 1 March is a Friday. The period carries a time, as the menu's "now" does.
        private static readonly DateTime From = new DateTime(2041, 3, 1, 10, 0, 0), Until = new DateTime(2041, 3, 31, 10, 0, 0);
        private static Reservation _q1, _q2, _q3;
        // The program's layout folder: Reports/ beside the exe (here the test host, see TestHome).
        private static string Layouts { get { return Hope.Config.ReportDataLocation; } }

        public ReportTests()
        {
            Assert.NotNull(TestHome.Folder);
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            Translator.CreateActive(null);
            DBService.Instance.UpdateDatabase();
            if (_q1 != null) return;
            Room a = Saved(new Room { Name = "RptA" }), b = Saved(new Room { Name = "RptB" });
            Guest ann = Saved(new Guest { Name = "Smith", Firstname = "Ann", City = "Springfield" });
            Guest bob = Saved(new Guest { Name = "Jones", Firstname = "Bob", City = "Shelbyville" });
            Referrer one = Saved(new Referrer { Name = "RefOne" }), two = Saved(new Referrer { Name = "RefTwo" });
            _q1 = Book(a, ann, one, new DateTime(2041, 2, 25), new DateTime(2041, 3, 5), 800m, "Q-1");
            _q2 = Book(b, bob, two, new DateTime(2041, 3, 7), new DateTime(2041, 3, 10), 300m, "Q-2");
            _q3 = Book(a, bob, one, new DateTime(2041, 3, 20), new DateTime(2041, 3, 22), 200m, "Q-3");
        }

        private static Reservation Book(Room room, Guest guest, Referrer referrer, DateTime start, DateTime end, decimal rate, string number)
        {
            return Saved(new Reservation { Room = room, Guest = guest, Referrer = referrer, StartDate = start, EndDate = end, Rate = rate, IsCustomRate = true, ReservationNumber = number });
        }

        private static string Money(decimal value)
        {
            return StringHelper.ConvertToCurrencyString(value);
        }

        /// <summary>
        /// The text of a document object: table rows as "cell|cell", one line each.
        /// </summary>
        private static string Text(DocumentObject o)
        {
            if (o is Text) return ((Text)o).Content;
            if (o is FormattedText) return Text(((FormattedText)o).Elements);
            if (o is Paragraph) return Text(((Paragraph)o).Elements) + "\n";
            if (o is TextFrame) return Text(((TextFrame)o).Elements);
            if (o is Table)
                return string.Concat(((Table)o).Rows.Cast<Row>().Select(r => string.Join("|", Enumerable.Range(0, r.Cells.Count).Select(i => Text(r.Cells[i].Elements).Trim())) + "\n"));
            return "";
        }

        private static string Text(DocumentObjectCollection elements)
        {
            return string.Concat(elements.Cast<DocumentObject>().Select(Text));
        }

        private static string Text(Document document)
        {
            return string.Concat(document.Sections.Cast<Section>().Select(s => Text(s.Elements)));
        }

        private static List<string> TableRows(Document document)
        {
            return document.Sections[0].Elements.OfType<Table>().SelectMany(t => Text(t).TrimEnd('\n').Split('\n')).ToList();
        }

        [Fact]
        public void InvoiceHoldsTheGuestEachReservationAndTheTotal()
        {
            string text = Text(new InvoiceReport(new List<BaseObject> { _q2, _q3 }, Layouts).CreateDocument());

            Assert.Contains("Bob Jones", text);
            Assert.Contains("Shelbyville", text);
            Assert.Contains("Reservation number: Q-2", text);
            Assert.Contains("Room: RptA", text);
            Assert.Contains("Arrival: " + new DateTime(2041, 3, 20).ToShortDateString(), text);
            Assert.Contains("Amount: " + Money(300m), text);
            Assert.Contains("Amount due: " + Money(500m), text);
        }

        /// <summary>
        /// A layout folder holding only the given report's data.xml.
        /// </summary>
        private static string Layout(string report, string xml)
        {
            string file = TestHome.NewFile(Path.Combine(report, "data.xml"));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, xml);
            return Path.GetDirectoryName(Path.GetDirectoryName(file));
        }

        [Fact]
        public void InvoiceTotalsWithAHeightStayOnThePageAtTheirPlace()
        {
            string layouts = Layout("Invoice", "<report name=\"Invoice\"><section name=\"Total\" x=\"300\" y=\"50\" height=\"300\" showstotals=\"1\">" +
                                               "<field name=\"Rate\" value=\"{Rate}\" x=\"0\" y=\"25\" /></section></report>");
            Document document = new InvoiceReport(new List<BaseObject> { _q1, _q2, _q3 }, layouts).CreateDocument();

            Assert.Equal(1, document.Sections.Count);
            Assert.Equal(new[] { 50.0, 75.0 }, document.Sections[0].Elements.OfType<TextFrame>().Select(f => f.Top.Position.Point));
            Assert.Contains("Amount due: " + Money(1300m), Text(document));
        }

        [Fact]
        public void ReservationOverviewHasOneRowPerReservationAndTheCurrencyTotal()
        {
            Reservations reservations = DBService.Instance.GetReservations(From, Until);
            List<string> rows = TableRows(new ReservationOverviewReport(reservations, From, Until, Layouts).CreateDocument());

            Assert.Equal(5, rows.Count);
            Assert.StartsWith("Q-1|Ann Smith|RptA|", rows[1]);
            Assert.EndsWith("|" + Money(200m), rows[3]);
            Assert.Equal("Total||||||" + Money(1300m), rows[4]);
        }

        [Fact]
        public void RoomOccupancyClipsStaysToWholeDaysOfThePeriodAndProratesTheRate()
        {
            // As Actions.CreateRoomOccupancyReportObject: clipped copies of the period's reservations.
            var clip = typeof(Reservation).Assembly.GetType("Dradavex.Hope.Controls.ActionLists.Actions").GetMethod("GetReservationForRoomOccupancyReport", BindingFlags.NonPublic | BindingFlags.Static);
            var reservations = (Reservations)clip.Invoke(null, new object[] { From, Until });
            List<string> rows = TableRows(new RoomOccupancyReport(reservations, From, Until, Layouts).CreateDocument());

            // 4 of its 8 nights (Fri, Sat, Sun, Mon) at 800 = 400; Q-3: Wed and Thu at 200.
            Assert.Equal(3, rows.Count);
            Assert.Equal("RptA||4|2|" + Money(600m), rows[1]);
            Assert.Equal("RptB||1|2|" + Money(300m), rows[2]);
            Assert.Equal(new DateTime(2041, 2, 25), DBService.Instance.Get<Reservation>(_q1.Id).StartDate);
        }

        [Fact]
        public void RoomOccupancyDividesByNothingAsZero()
        {
            // A free stay: the divisor sums to zero, one division names no column, the period has no length.
            string layouts = Layout("RoomOccupancy", "<report name=\"RoomOccupancy\"><section><groupby><column name=\"Room\" value=\"{Room.Name}\" width=\"100\" /></groupby><calculated>" +
                                                     "<column name=\"Revenue\" value=\"{Rate}\" width=\"80\" /><column name=\"PerRevenue\" value=\"#DIV(Revenue,Revenue)\" width=\"60\" />" +
                                                     "<column name=\"PerNight\" value=\"#DIV(Revenue,Nights)\" width=\"60\" /><column name=\"Occupied\" value=\"#FIXED(percentageofdays,Revenue)\" width=\"60\" /></calculated></section></report>");
            var free = new Reservations { new Reservation { Room = new Room { Name = "Free" }, StartDate = From.Date, EndDate = From.Date.AddDays(2) } };

            List<string> rows = TableRows(new RoomOccupancyReport(free, From, From, layouts).CreateDocument());
            Assert.Equal("Free|0|0|0|%", rows[1]);
        }

        [Fact]
        public void RoomStatusChangeHasOneRowPerDayWithItsArrivalsAndDepartures()
        {
            Reservations reservations = DBService.Instance.GetReservations(From, Until);
            var report = new RoomStatusChangeReport(reservations, From, Until, Layouts);
            List<string> rows = TableRows(report.CreateDocument());

            Func<int, string> day = d => new DateTime(2041, 3, d).ToShortDateString();
            Assert.Equal(new[] { "||Arrivals|Departures", "|" + day(5) + "||RptA: Ann Smith", "|" + day(7) + "|RptB: Bob Jones|",
                                 "|" + day(10) + "||RptB: Bob Jones", "|" + day(20) + "|RptA: Bob Jones|", "|" + day(22) + "||RptA: Bob Jones" }, rows);
            // Its rows keep a day together (KeepWith), which the print path's DDL reader fails on:
            // DocumentPreview leaves it out, so the report prints.
            Assert.True(ReportCreator.Print(report));
        }

        [Fact]
        public void GroupByReferrerMakesOneTablePerReferrer()
        {
            Reservations reservations = DBService.Instance.GetReservations(From, Until);
            Document document = new GroupByReferrerReport(reservations, From, Until, Layouts).CreateDocument();

            var tables = document.Sections[0].Elements.OfType<Table>().Select(t => Text(t)).ToList();
            Assert.Equal(2, tables.Count);
            Assert.Contains("RefOne\n", Text(document));
            Assert.Matches("^[^\n]*\nQ-1\\|Ann Smith\\|RptA\\|.*\nQ-3\\|Bob Jones\\|", tables[0]);
            Assert.Matches("^[^\n]*\nQ-2\\|Bob Jones\\|RptB\\|[^\n]*\n$", tables[1]);
        }

        [Fact]
        public void ThePeriodDialogWithoutDatesGivesCancel()
        {
            var dialog = new Dradavex.View.WinForms.PeriodSelectionForm();
            dialog.Show();
            All(dialog).OfType<System.Windows.Forms.Button>().Single(b => b.Text == Translator.Get(ButtonText.Select)).PerformClick();
            Assert.Equal(System.Windows.Forms.DialogResult.Cancel, dialog.DialogResult);
        }

        [Fact]
        public void AnEmptyPeriodGivesReportsWithoutRows()
        {
            DateTime from = new DateTime(2043, 1, 1), until = new DateTime(2043, 1, 31);
            Reservations none = DBService.Instance.GetReservations(from, until);
            Assert.Empty(none);

            Assert.Equal("Total||||||0", TableRows(new ReservationOverviewReport(none, from, until, Layouts).CreateDocument()).Skip(1).Single());
            Assert.Single(TableRows(new RoomOccupancyReport(none, from, until, Layouts).CreateDocument()));
            Assert.Single(TableRows(new RoomStatusChangeReport(none, from, until, Layouts).CreateDocument()));
            Assert.Empty(new GroupByReferrerReport(none, from, until, Layouts).CreateDocument().Sections[0].Elements.OfType<Table>());
        }

        [Fact]
        public void AReportThatCannotBeBuiltReachesTheErrorHandler()
        {
            Exception reported = null;
            System.Threading.ThreadExceptionEventHandler handler = (s, e) => reported = e.Exception;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
            System.Windows.Forms.Application.ThreadException += handler;
            try
            {
                // A layout folder without the report's data.xml.
                Dradavex.View.ViewHelper.ShowPdfInNewThread(new InvoiceReport(new List<BaseObject> { _q1 }, TestHome.NewFile("none")));
                Assert.True(TestHome.PumpUntil(() => reported != null));
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= handler;
            }
        }

        [Fact]
        public void ShowAsPdfSavesTheFileAndReportsAMissingViewer()
        {
            var before = new HashSet<string>(Directory.GetFiles(Path.GetTempPath(), "*.pdf"));
            var report = new InvoiceReport(new List<BaseObject> { _q1 }, Layouts);

            ShowPdfResult result = ReportCreator.ShowAsPdf(report);

            // Here, with no PDF viewer, that is the program's own message instead of an exception.
            Assert.True(result == ShowPdfResult.NoPdfViewerInstalled || result == ShowPdfResult.Succes);
            Assert.Contains(Directory.GetFiles(Path.GetTempPath(), "*.pdf"), f => !before.Contains(f));
        }
    }
}
