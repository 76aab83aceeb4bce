/*
 * Each test seeds rooms, guests and reservations through Saved in the database shared by all
 * tests, queues an Answer that fills the options form once it shows, then calls Save, Print or
 * Export and checks what came out: the image's size and pixels, the sizes and look of the printed
 * pages, or files in the export folder, plus the choices stored in Hope.Config. Answer has to be
 * queued before the renderer call, so that its timer is already running while that call shows the
 * form. Start lies two years ahead, on 7 June, so the test reservations fall in the months that
 * the export form offers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dradavex.Config;
using Dradavex.Hope.Controls;
using Dradavex.Hope.Controls.Planner;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Xunit;
using static Dradavex.Tests.TestHelpers;

namespace Dradavex.Tests
{
    /// <summary>
    /// File › Save, Print and Export as MainForm runs them: the renderer shows its options form (answered
    /// here as a user would), then writes from the database in the test HOME.
    /// </summary>
    public class CalendarOutputTests
    {
        // The export form lists the months from last year to three years ahead.
        private static readonly DateTime Start = new DateTime(DateTime.Today.Year + 2, 6, 7);

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh config file and a
        /// database brought up to the current schema.
        /// </summary>
        public CalendarOutputTests()
        {
            Assert.NotNull(TestHome.Folder);
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            Translator.CreateActive(null);
            DBService.Instance.UpdateDatabase();
        }

        /// <summary>
        /// Each stay gets its own guest with a unique name, and days count from Start. For example,
        /// Book(room, 1, 4) runs from 8 to 11 June.
        /// </summary>
        private static Reservation Book(Room room, int fromDay, int toDay, ReservationStatus status = null)
        {
            var guest = Saved(new Guest { Name = "G" + Guid.NewGuid().ToString("N") });
            return Saved(new Reservation { Room = room, Guest = guest, Status = status, StartDate = Start.AddDays(fromDay), EndDate = Start.AddDays(toDay) });
        }

        /// <summary>Once the options form of type T shows, fills it and presses its OK or Cancel button.</summary>
        private static void Answer<T>(Action<T> fill, bool ok = true) where T : Form
        {
            // A WinForms timer ticks on the UI thread, so it can look at the open forms and click
            // their buttons. It polls every 50 ms until a shown form of type T exists, and
            // disposes itself before calling fill, so the tick does not run again while the form
            // is being filled and closed.
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Dispose();
                fill(form);
                (ok ? form.AcceptButton : form.CancelButton).PerformClick();
            };
            timer.Start();
        }

        /// <summary>A calendar from Start with a row for every room, as the renderers load it.</summary>
        private static CalendarControl Calendar()
        {
            // Lays the calendar out as the renderer does, so the test can work out the expected
            // image size and pixel positions with the same engine.
            var calendar = new CalendarControl();
            calendar.Data.SetStartDay(Start);
            foreach (Room room in DBService.Instance.GetAll<Rooms>())
                calendar.Data.RowItems.Add(new RowItem(new RowHeader(room.Id, room.Name, "")));
            return calendar;
        }

        /// <summary>Saving and printing run in the background; this waits, pumping, for the image.</summary>
        private static Bitmap Load(string file)
        {
            Bitmap image = null;
            Assert.True(TestHome.PumpUntil(() =>
            {
                // new Bitmap throws ArgumentException while the file is missing or not yet
                // readable, so the check is retried until it loads, and the assert fails if it
                // never does.
                try { image = new Bitmap(file); } catch (ArgumentException) { }
                return image != null;
            }));
            return image;
        }

        /// <summary>
        /// Runs the print and reads back the PDF that the printer stand-in (cups-pdf) writes into PDF/
        /// of the printing user's home: each page's size, width and height in points.
        /// </summary>
        private static List<SizeF> PrintedPages(Action print, Action<string> read = null)
        {
            // The home directory is the sixth field of the /etc/passwd line whose first field is
            // the user name.
            string home = File.ReadLines("/etc/passwd").Select(l => l.Split(':')).First(f => f[0] == Environment.UserName)[5];
            string folder = Path.Combine(home, "PDF"), pdf = null, text = null;
            // Jobs of other tests still in the queue would land after the files counted here.
            Assert.True(TestHome.PumpUntil(() =>
            {
                // lpstat -o lists one line per waiting print job, so empty output means that the
                // queue is empty. Waits up to 30000 ms.
                Process lpstat = Process.Start(new ProcessStartInfo("lpstat", "-o") { UseShellExecute = false, RedirectStandardOutput = true });
                return lpstat.StandardOutput.ReadToEnd().Trim() == "";
            }, 30000));
            // The files already there are remembered, so the new PDF is the first file not in this
            // list.
            string[] before = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            print();
            // The PDF counts only once it ends with %%EOF, so a file that is still being written
            // is not read early.
            Assert.True(TestHome.PumpUntil(() => Directory.Exists(folder) && (pdf = Directory.GetFiles(folder).Except(before).FirstOrDefault()) != null
                                                 && (text = File.ReadAllText(pdf, Encoding.ASCII)).TrimEnd().EndsWith("%%EOF"), 30000));
            if (read != null) read(pdf);
            // Gives one size per MediaBox of the form [0 0 w h] found in the PDF. A portrait A4
            // page, for example, gives 595 × 842.
            return Regex.Matches(text, @"/MediaBox\s*\[\s*0\s+0\s+([\d.]+)\s+([\d.]+)")
                .Cast<Match>().Select(m => new SizeF(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture))).ToList();
        }

        private static bool Near(Color expected, Color actual)
        {
            // Sums the differences of the three channels and allows less than 60 in total, to
            // absorb the drift of JPEG compression. For example, (200,0,200) against (190,10,195)
            // gives 10+10+5 = 25, which passes.
            return Math.Abs(expected.R - actual.R) + Math.Abs(expected.G - actual.G) + Math.Abs(expected.B - actual.B) < 60;
        }

        [Fact]
        public void SaveWritesTheChosenPeriodWithAllRoomsAndRemembersFolderAndGuestNames()
        {
            var status = Saved(new ReservationStatus { Name = "S" + Guid.NewGuid().ToString("N"), Color = Color.FromArgb(200, 0, 200), TextColor = Color.White });
            Room room = Saved(new Room { Name = "S" + Guid.NewGuid().ToString("N") });
            Book(room, 1, 4, status);
            string file = TestHome.NewFile("calendar.jpg");

            string offered = null;
            Answer<SaveCalendarOptionForm>(form =>
            {
                offered = form.Filename;
                // The form starts with the end passed to Save, Start+30. Shortening it to Start+9
                // lets the size check below show that the form's range is the one that is written.
                Assert.Equal(Start.AddDays(30), form.RangeEnd);
                form.RangeEnd = Start.AddDays(9);
                form.ShowGuestNames = false;
                form.Filename = file;
            });
            SaveCalendarRenderer.Save(null, Start, Start.AddDays(30));

            Assert.Matches(@"^\d{8}_\d{4}\.jpg$", offered);
            // After saving, the config holds the folder of the chosen file and the guest-names
            // choice.
            Assert.Equal(Path.GetDirectoryName(file), Hope.Config.SaveCalendarToDiscInitialDirectoryForDialog);
            Assert.False(Hope.Config.SaveCalendarShowGuestNames);
            CalendarControl calendar = Calendar();
            using (Bitmap image = Load(file))
            {
                Size size = calendar.GetSizeForEnddate(Start.AddDays(9));
                Assert.Equal(size, image.Size);
                // The middle of the room's row on the second night of the stay.
                int rows = calendar.Data.RowItems.Count, rowHeight = calendar.RenderSettings.RowHeight;
                int row = calendar.Data.RowItems.FindIndex(r => r.Header.Identifier == room.Id);
                // The row header width plus two and a half columns gives the middle of the column
                // for Start+2, the second night of the stay from day 1 to day 4.
                int x = calendar.CalculationEngine.GetWidthRowHeader() + 2 * calendar.RenderSettings.ColumnWidth + calendar.RenderSettings.ColumnWidth / 2;
                // Rows are placed up from the image's bottom edge. For example, with 5 rows of
                // height 20 in a 300-high image, row index 3 gives 300 − 2×20 + 10 = 270.
                int y = size.Height - (rows - row) * rowHeight + rowHeight / 2;
                Assert.True(Near(status.Color, image.GetPixel(x, y)), image.GetPixel(x, y).ToString());
            }
        }

        [Fact]
        public void CancelOnTheSaveFormWritesNothing()
        {
            string file = TestHome.NewFile("cancelled.jpg");
            // false presses the form's Cancel button instead of OK.
            Answer<SaveCalendarOptionForm>(form => form.Filename = file, false);
            SaveCalendarRenderer.Save(null, Start, Start.AddDays(5));
            // Gives a late background write up to 1000 ms to show up. The result is ignored, since
            // the file is expected never to appear.
            TestHome.PumpUntil(() => File.Exists(file), 1000);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void PrintSendsThePeriodToThePrinterOnPagesOfTheChosenOrientation()
        {
            Saved(new Room { Name = "P" + Guid.NewGuid().ToString("N") });
            Answer<PrintCalendarOptionForm>(form =>
            {
                // The form's 60 days, longer than the 3 days passed to Print, are expected to need
                // more than one landscape page.
                form.RangeEnd = Start.AddDays(59);
                form.Landscape = true;
            });
            List<SizeF> pages = PrintedPages(() => new PrintCalendarRenderer().Print(null, Start, Start.AddDays(3)));
            Assert.True(pages.Count > 1);
            Assert.All(pages, page => Assert.True(page.Width > page.Height));
            Assert.True(Hope.Config.PrintCalendarLandscape);
        }

        [Fact]
        public void PrintPutsEachBlockOfRoomsOnItsOwnPage()
        {
            // More rooms than a page holds, and few days: a page per block of rooms.
            while (DBService.Instance.GetCount<Room>() < 100)
                Saved(new Room { Name = "B" + Guid.NewGuid().ToString("N") });
            Answer<PrintCalendarOptionForm>(form =>
            {
                form.RangeEnd = Start.AddDays(3);
                form.Landscape = false;
            });
            string folder = Path.GetDirectoryName(TestHome.NewFile("pages"));
            PrintedPages(() => new PrintCalendarRenderer().Print(null, Start, Start.AddDays(3)),
                         pdf => Process.Start(new ProcessStartInfo("gs", "-q -dNOPAUSE -dBATCH -sDEVICE=png16m -r30 -sOutputFile=" + folder + "/%d.png " + pdf) { UseShellExecute = false }).WaitForExit());
            Assert.True(File.Exists(Path.Combine(folder, "2.png")));
            // A second page that differs from the first shows that the next block of rooms went
            // onto its own page, not a repeat of the first.
            Assert.NotEqual(File.ReadAllBytes(Path.Combine(folder, "1.png")), File.ReadAllBytes(Path.Combine(folder, "2.png")));
        }

        [Fact]
        public void ExportWritesAnImagePerMonthAndRoomWithOccupiedNightsAndMergesOnlyWhenAsked()
        {
            Room room = Saved(new Room { Name = "E" + Guid.NewGuid().ToString("N") });
            Book(room, 1, 4);
            Book(room, 4, 6);
            // Months are keyed as year × 13 + month. Start is always in June, so month + 1 is July
            // of the same year.
            int month = Start.Year * 13 + Start.Month;
            // One file per room name and month.
            int rooms = DBService.Instance.GetAll<Rooms>().Cast<Room>().Select(r => r.Name).Distinct().Count();
            string folder = Path.GetDirectoryName(TestHome.NewFile("x")), unmerged = Path.Combine(folder, "unmerged"), merged = Path.Combine(folder, "merged");
            Func<string, Bitmap> image = dir => new Bitmap(Path.Combine(dir, string.Format("{0:yyyy-MM} {1}.png", Start, room.Name)));

            foreach (string dir in new[] { unmerged, merged })
            {
                Answer<ExportCalendarOptionForm>(form =>
                {
                    form.ExportPath = dir;
                    form.SelectedMonths = new[] { month, month + 1 };
                    form.OccupiedColor = Color.Blue;
                    // Only the second pass merges, so the config ends up holding true for merging.
                    form.MergeAdjendingReservations = dir == merged;
                });
                ExportCalendarRenderer.Export(null, Start, Start.AddDays(5));
                Assert.Equal(2 * rooms, Directory.GetFiles(dir).Length);
            }
            Assert.Equal(new[] { month, month + 1 }, Hope.Config.ExportCalendarToDiscSelectedMonths);
            Assert.True(Hope.Config.ExportCalendarToDiscMergeAdjendingReservations);

            // Cells are 20 wide below an 18 high title; Start is the 7th, so the changeover (the 11th)
            // has its middle at x 210.
            using (Bitmap apart = image(unmerged), together = image(merged))
            {
                // The 15th, inside the first stay (8 to 11 June), is filled.
                Assert.Equal(Color.Blue.ToArgb(), apart.GetPixel(8 * 20 + 10, 20).ToArgb());
                // Without merging, the changeover day on the 11th stays white between the two
                // stays.
                Assert.Equal(Color.White.ToArgb(), apart.GetPixel(10 * 20 + 10, 20).ToArgb());
                // With merging, the two stays join and the 11th is filled as well.
                Assert.Equal(Color.Blue.ToArgb(), together.GetPixel(10 * 20 + 10, 20).ToArgb());
            }
        }

        [Fact]
        public void ExportWithoutAMonthWritesNothing()
        {
            string folder = Path.Combine(Path.GetDirectoryName(TestHome.NewFile("x")), "none");
            Answer<ExportCalendarOptionForm>(form =>
            {
                form.ExportPath = folder;
                form.SelectedMonths = new int[0];
            });
            ExportCalendarRenderer.Export(null, Start, Start.AddDays(5));
            // With no month selected, not even the export folder is created.
            Assert.False(Directory.Exists(folder));
        }
    }
}
