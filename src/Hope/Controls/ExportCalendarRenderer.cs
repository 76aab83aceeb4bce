using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Objects;

namespace Dradavex.Hope.Controls
{
    /// <summary>
    /// Exports, for each chosen month and each room, an availability image of that month: one cell
    /// per day, a stay coloured from the middle of its arrival day to the middle of its departure
    /// day, so a day on which one guest leaves and another arrives shows both halves.
    /// </summary>
    public class ExportCalendarRenderer
    {
        private const int CellSize = 20;
        private const int TitleHeight = 18;

        /// <summary>
        /// Shows the options dialog seeded from the saved settings (months from startdate to
        /// enddate when none were saved); only on OK does it store the choices and write the
        /// images.
        /// </summary>
        public static void Export(Form parentForm, DateTime startdate, DateTime enddate)
        {
            int[] selectedMonths = Config.ExportCalendarToDiscSelectedMonths;
            if (selectedMonths.Length == 0)
            {
                var months = new List<int>();
                for (var month = new DateTime(startdate.Year, startdate.Month, 1); month <= enddate; month = month.AddMonths(1))
                    months.Add(month.Year * 13 + month.Month);
                selectedMonths = months.ToArray();
            }

            var optionForm = new ExportCalendarOptionForm
            {
                ExportPath = Config.ExportCalendarToDiscInitialDirectoryForDialog,
                OccupiedColor = Config.ExportCalendarToDiscOccupiedColor,
                MergeAdjendingReservations = Config.ExportCalendarToDiscMergeAdjendingReservations,
                SelectedMonths = selectedMonths
            };

            if (optionForm.ShowDialog(parentForm) != DialogResult.OK) return;

            Config.ExportCalendarToDiscInitialDirectoryForDialog = optionForm.ExportPath;
            Config.ExportCalendarToDiscOccupiedColor = optionForm.OccupiedColor;
            Config.ExportCalendarToDiscMergeAdjendingReservations = optionForm.MergeAdjendingReservations;
            Config.ExportCalendarToDiscSelectedMonths = optionForm.SelectedMonths;

            WriteImages(optionForm.ExportPath, optionForm.SelectedMonths, optionForm.OccupiedColor, optionForm.MergeAdjendingReservations);
        }

        /// <summary>
        /// Writes "yyyy-MM room.png" into the folder for every month key (year * 13 + month) and
        /// room; returns the files written.
        /// </summary>
        public static List<string> WriteImages(string folder, int[] months, Color occupiedColor, bool mergeAdjendingReservations)
        {
            var files = new List<string>();
            if (string.IsNullOrEmpty(folder) || months.Length == 0) return files;
            Directory.CreateDirectory(folder);

            Rooms rooms = DBService.Instance.GetAll<Rooms>();
            foreach (int key in months)
            {
                var monthStart = new DateTime(key / 13, key % 13, 1);
                Reservations reservations = DBService.Instance.GetReservations(monthStart, monthStart.AddMonths(1));
                foreach (Room room in rooms)
                {
                    string name = string.Format("{0:yyyy-MM} {1}.png", monthStart, room.Name);
                    foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
                    string file = Path.Combine(folder, name);

                    using (Bitmap image = RenderMonth(monthStart, room, reservations.GetReservationsForRoomId(room.Id), occupiedColor, mergeAdjendingReservations))
                        image.Save(file, ImageFormat.Png);
                    files.Add(file);
                }
            }
            return files;
        }

        private static Bitmap RenderMonth(DateTime monthStart, Room room, Reservations reservations, Color occupiedColor, bool mergeAdjendingReservations)
        {
            int days = DateTime.DaysInMonth(monthStart.Year, monthStart.Month);
            var image = new Bitmap(days * CellSize + 1, TitleHeight + CellSize + 1);
            using (Graphics g = Graphics.FromImage(image))
            using (var font = new Font(FontFamily.GenericSansSerif, 7f))
            using (var occupied = new SolidBrush(occupiedColor))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.Clear(Color.White);
                g.DrawString(string.Format("{0:MMMM yyyy} - {1}", monthStart, room.ToShortString()), font, Brushes.Black, 2, 2);

                // A stay runs in half days: x of a date's middle; dates outside the month are
                // clipped to its edges.
                Func<DateTime, int> middleOf = date =>
                    Math.Max(0, Math.Min(days * CellSize, (int)(date.Date - monthStart).TotalDays * CellSize + CellSize / 2));

                foreach (KeyValuePair<DateTime, DateTime> stay in GetStays(reservations, mergeAdjendingReservations))
                {
                    int left = middleOf(stay.Key), right = middleOf(stay.Value);
                    // Unmerged stays keep a one pixel gap at both ends, so back-to-back stays stay
                    // apart.
                    if (!mergeAdjendingReservations) { left += 1; right -= 1; }
                    if (right > left) g.FillRectangle(occupied, left, TitleHeight, right - left, CellSize);
                }

                for (int day = 0; day < days; day++)
                {
                    var cell = new Rectangle(day * CellSize, TitleHeight, CellSize, CellSize);
                    g.DrawRectangle(Pens.Gray, cell);
                    g.DrawString((day + 1).ToString(), font, Brushes.Black, cell, format);
                }
            }
            return image;
        }

        /// <summary>
        /// The stays as (arrival, departure) in arrival order; with merging, stays that touch or
        /// overlap become one.
        /// </summary>
        private static List<KeyValuePair<DateTime, DateTime>> GetStays(Reservations reservations, bool merge)
        {
            var stays = new List<KeyValuePair<DateTime, DateTime>>();
            foreach (Reservation reservation in reservations)
                stays.Add(new KeyValuePair<DateTime, DateTime>(reservation.StartDate.Date, reservation.EndDate.Date));
            stays.Sort((s1, s2) => s1.Key.CompareTo(s2.Key));
            if (!merge) return stays;

            var merged = new List<KeyValuePair<DateTime, DateTime>>();
            foreach (KeyValuePair<DateTime, DateTime> stay in stays)
            {
                int last = merged.Count - 1;
                if (last >= 0 && stay.Key <= merged[last].Value)
                {
                    if (stay.Value > merged[last].Value)
                        merged[last] = new KeyValuePair<DateTime, DateTime>(merged[last].Key, stay.Value);
                }
                else merged.Add(stay);
            }
            return merged;
        }
    }
}
