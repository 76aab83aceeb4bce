/*
 * Drives the main window, its dialogs and its background jobs through their real controls:
 * start-up, languages, error reporting, exit, backups, database location checks, options, unsaved
 * errors, help pages, the audit trail and the About form's licence entry. Most tests activate a
 * fresh configuration from TestHome.NewFile, but the main-window test uses the configuration file
 * in the program's own application-data folder so that MainForm reads the values set there. Modal
 * dialogs are closed by Windows Forms timers that tick only while the message loop is pumped
 * through TestHome.PumpUntil or a modal loop, and each closed dialog's control texts are recorded
 * for the assertions. One test replaces DBService's private singleton by reflection and puts the
 * original back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Config;
using Dradavex.Hope;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Launcher;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.View.Controls.WithLabel;
using Xunit;
using static Dradavex.Tests.TestHelpers;
using HopeConfig = Dradavex.Hope.Config;

namespace Dradavex.Tests
{
    /// <summary>
    /// The main window's own jobs: start-up, backup, options, languages, help pages, errors, the
    /// audit trail, the welcome screen, the licence entry and exit. Controls need a display: run
    /// under xvfb-run.
    /// </summary>
    public class StartupJobTests
    {
        public StartupJobTests()
        {
            // Forces TestHome's static initializer to run before any test reads HOME or the
            // configuration.
            Assert.NotNull(TestHome.Folder);
        }

        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            // Depth first, with each item yielded before its submenu, so a menu entry at any depth
            // can be found by Tag or Text.
            foreach (ToolStripItem item in items)
            {
                yield return item;
                var menu = item as ToolStripMenuItem;
                if (menu != null)
                    foreach (var sub in Items(menu.DropDownItems)) yield return sub;
            }
        }

        /// <summary>
        /// MainForm registers a calendar handler with DBService that can be added only once, so one
        /// main window per test run walks its jobs in a user's order.
        /// </summary>
        [Fact]
        public void TheMainWindowStartsComesBackShowsWelcomeAndTrialSwitchesLanguageShowsErrorsAndExits()
        {
            // With HOME pointed at the test home, this application-data folder lies inside the
            // temporary test folder.
            string appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dradavex");
            string settings = Path.Combine(appData, "config.xml");
            Directory.CreateDirectory(appData);
            Configurator.CreateActive(settings);
            HopeConfig.MainFormLocation = new Point(30, 40);
            HopeConfig.MainFormSize = new Size(900, 700);
            // Only the web tests reach the web, through the web stand-in.
            HopeConfig.ShowTwitterMessage = false;
            Configurator.Set("CheckForNewVersionOnStartup", false);
            // Settings are written from a timer, so the loop is pumped until the file on disk
            // holds the new height.
            Assert.True(TestHome.PumpUntil(() => File.Exists(settings) && File.ReadAllText(settings).Contains("<MainForm.Size.Height>700")));

            // Trial and welcome are modal; this closes each once it has been seen.
            var seen = new List<string>();
            // Closes the trial, welcome and error windows every 100 ms, recording the type name
            // and all control texts of each first. It selects the first row of a list if there is
            // one, and it takes a ToList snapshot because closing a form changes
            // Application.OpenForms.
            var closer = new Timer { Interval = 100 };
            closer.Tick += (sender, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f is TrialForm || f is WelcomeForm || f is ExceptionForm).ToList())
                {
                    var list = All(dialog).OfType<ListView>().FirstOrDefault();
                    if (list != null && list.Items.Count > 0) list.Items[0].Selected = true;
                    seen.Add(dialog.GetType().Name + ": " + string.Join(" | ", All(dialog).Select(c => c.Text)));
                    dialog.Close();
                }
            };
            closer.Start();

            var form = new MainForm();
            form.Show();
            // Baseline for the error count checked after AddException below.
            int errors = DBService.Instance.GetCount<Error>();
            // Both the licence file and the database file are placed in the application-data
            // folder prepared above.
            Assert.Equal(Path.Combine(appData, "altavex.sdg"), Security.Security.LicenseFileLocation);
            Assert.True(File.Exists(Path.Combine(appData, "altavex.sdf")));
            Assert.Equal(new Point(30, 40), form.Location);
            Assert.Equal(new Size(900, 700), form.Size);
            // Waits for the two modal dialogs at start-up; the trial window comes before the
            // welcome screen.
            TestHome.PumpUntil(() => seen.Count == 2);
            Assert.Equal(2, seen.Count);
            Assert.StartsWith("TrialForm", seen[0]);
            Assert.Contains("30 more days", seen[0]);
            Assert.StartsWith("WelcomeForm", seen[1]);

            // Options › Language › Nederlands: the window is re-labelled at once, missing keys in English.
            var items = Items(form.MainMenuStrip.Items).ToList();
            // Language entries are recognised by the Language object in their Tag, not by their
            // text.
            items.Single(i => i.Tag is Language && ((Language)i.Tag).Name == "Nederlands").PerformClick();
            Assert.Equal("&Bestand", form.MainMenuStrip.Items[0].Text);
            // A key with no Dutch entry keeps the English text, while the top menu is already
            // translated.
            Assert.Equal("Save", ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems[0].Text);
            Assert.Equal("[No.Such.Key]", Translator.Get("No.Such.Key"));
            // The chosen language is stored as the path of its language file.
            Assert.EndsWith("Nederlands.xml", Configurator.GetString("ActiveLanguage", ""));
            items.Single(i => i.Tag is Language && ((Language)i.Tag).Name == "English").PerformClick();
            Assert.Equal("&File", form.MainMenuStrip.Items[0].Text);

            // An unhandled error is stored and shown on the red button, which opens the error list.
            ErrorHelper.AddException(new InvalidOperationException("Disk is full"));
            // AddException stores exactly one Error row in the database.
            Assert.Equal(errors + 1, DBService.Instance.GetCount<Error>());
            var button = All(form).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Text == "Error: 'Disk is full'. Click me");
            Assert.True(button.Available);
            // The toolbar is below the menu within its panel and wide enough for the button.
            Assert.True(button.Owner.Bottom <= button.Owner.Parent.Height && button.Bounds.Right <= button.Owner.Width);
            button.PerformClick();
            // The error list is the third dialog the timer closes.
            Assert.True(TestHome.PumpUntil(() => seen.Count == 3));
            Assert.StartsWith("ExceptionForm", seen[2]);
            Assert.Contains("Disk is full", Clipboard.GetText());
            closer.Stop();

            // Exit is found by its translated menu text, which is English again after the language
            // switch above.
            items.Single(i => i.Text == Translator.Get(MenuText.Exit)).PerformClick();
            Assert.True(TestHome.PumpUntil(() => form.IsDisposed));
        }

        [Fact]
        public void BackupIsMadeOncePerFrequencyNeverAtZeroAndTheOldestGoBeyondTheMaximum()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            DBService.Instance.UpdateDatabase();
            // The directory of a NewFile path is a fresh, empty folder.
            string folder = Path.GetDirectoryName(TestHome.NewFile("backup"));
            HopeConfig.DatabaseBackupLocation = folder;

            Configurator.Set("DatabaseBackupFrequencyInDays", 0);
            DatabaseBackup.Run();
            Assert.Empty(Directory.GetFiles(folder));

            Configurator.Set("DatabaseBackupFrequencyInDays", 1);
            Configurator.Set("MaximumNumberOfBackups", 2);
            File.WriteAllText(Path.Combine(folder, "Altavex_20200101_000000.bak"), "");
            File.WriteAllText(Path.Combine(folder, "Altavex_20200102_000000.bak"), "");
            DatabaseBackup.Run();
            DatabaseBackup.Run();
            var names = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToList();
            Assert.Equal(2, names.Count);
            Assert.Equal("Altavex_20200102_000000.bak", names[0]);
            Assert.StartsWith("Altavex_" + DateTime.Now.ToString("yyyyMMdd"), names[1]);
        }

        [Fact]
        public void ADatabaseFolderThatCannotBeCreatedIsOutOfReach()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            // A folder below a process that does not exist cannot be created.
            HopeConfig.DatabaseLocation = "/proc/no-such-process/Dradavex";
            Assert.False(DBService.IsDatabaseLocationReachable);
        }

        [Fact]
        public void OptionsOfferSaveOnlyForAChangeAndSaveItWithTheCalendarTold()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            Translator.CreateActive(null);
            int fontChanges = 0;
            var form = new OptionsForm();
            form.CalendarFontChanged += () => fontChanges++;
            form.Show();
            var save = All(form).OfType<Button>().Single(b => b.Text == Translator.Get(ButtonText.Save));
            // Save appears only once a value has changed.
            Assert.False(save.Visible);

            // The form has a single integer up-down (the calendar font size); setting it counts as
            // a change.
            All(form).OfType<IntegerUpDownWithLabel>().Single().InnerControl.Value = 12;
            Assert.True(save.Visible);
            save.PerformClick();
            Assert.Equal(12, HopeConfig.CalendarFontSize);
            Assert.Equal(1, fontChanges);
            // After saving, the form counts as unchanged again and Save hides.
            Assert.False(save.Visible);
            form.Close();
        }

        [Fact]
        public void OptionsKeepTheDatabaseLocationWhereTheDatabaseCannotBeCopied()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            Translator.CreateActive(null);
            string folder = Path.GetDirectoryName(TestHome.NewFile("old"));
            // A database file must exist in the old folder for the options form to try copying it.
            File.WriteAllText(DBService.GetDatabaseFilePath(folder), "");
            HopeConfig.DatabaseLocation = folder;
            var form = new OptionsForm();
            form.Show();
            // The folder exists, but no file can be written in it.
            All(form).OfType<DirectorySelectorWithLabel>().Single(c => c.Name == "ucDatabaseLocation").InnerControl.SelectedPath = "/proc";
            var save = All(form).OfType<Button>().Single(b => b.Text == Translator.Get(ButtonText.Save));
            // Saving shows one message box and leaves the stored location unchanged, and Save
            // stays visible because the change is still pending.
            Assert.Equal(1, ClosingMessageBoxes(() => save.PerformClick()));
            Assert.Equal(folder, HopeConfig.DatabaseLocation);
            Assert.True(save.Visible);
            form.Dispose();
        }

        [Fact]
        public void AnErrorThatCannotBeSavedIsKeptWithOneFailureToSaveIt()
        {
            FieldInfo instance = typeof(DBService).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            object reachable = instance.GetValue(null);
            // Swaps in a DBService whose connection points at a path that cannot exist, so every
            // save fails.
            instance.SetValue(null, new DBService(new SqlCeConnection("Data Source=/proc/no-such-process/altavex.sdf")));
            try
            {
                int before = ErrorHelper.UnsavedErrors.Count;
                for (int i = 1; i <= 3; i++)
                {
                    ErrorHelper.AddException(new InvalidOperationException("Disk is full"));
                    // Each error adds two unsaved entries, the error itself and the failure to
                    // save it, so after i errors the list has grown by 2i.
                    Assert.Equal(before + 2 * i, ErrorHelper.UnsavedErrors.Count);
                }
            }
            finally
            {
                // Restoring the original instance and emptying the unsaved list keeps later tests
                // working against the real database.
                instance.SetValue(null, reachable);
                ErrorHelper.UnsavedErrors.Clear();
            }
        }

        [Fact]
        public void AHelpPageMissingInTheActiveLanguageComesInEnglish()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            Translator.CreateActive(Languages.Instance.Find(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LanguageFiles", "Nederlands.xml")));
            string page = FileHelper.GetMoreInformationLocation("room.list.htm");
            // The default translator is restored before the assertions, so a failing assertion
            // cannot leave Dutch active for later tests.
            Translator.CreateActive(null);
            Assert.Contains("English", page);
            // The English page is found and readable; its content holds markup.
            Assert.Contains("<", FileHelper.GetContentFile(page));
        }

        [Fact]
        public void EverySaveDeleteAndRestoreWritesATrailRow()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            DBService.Instance.UpdateDatabase();
            int trails = DBService.Instance.GetCount<Trail>();
            // A GUID name keeps the room distinct from any other test's rooms.
            var room = new Room { Name = Guid.NewGuid().ToString("N") };
            Assert.False(DBService.Instance.Save(room).HasFailed);
            Assert.False(DBService.Instance.Delete(room).HasFailed);
            Assert.False(DBService.Instance.Revert(room).HasFailed);
            // One trail row each for the save, the delete and the revert.
            Assert.Equal(trails + 3, DBService.Instance.GetCount<Trail>());
        }

        [Fact]
        public void AboutRefusesALicenceThatDoesNotVerifyAndSavesNothing()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            Translator.CreateActive(null);
            DBService.Instance.UpdateDatabase();
            // A fresh path where no licence file exists yet.
            Security.Security.LicenseFileLocation = TestHome.NewFile("altavex.sdg");
            var form = new AboutForm();
            form.Show();
            // Every entry is there, so only the signature check refuses it.
            All(form).OfType<TextBox>().Single().Text = "Name:Someone;EmailAddress:someone@example.org;LicenseId:1;Version:99.99.99;MaxRooms:100;Expires:20991231;LicenseKey:"
                                                         + Convert.ToBase64String(new byte[64]) + ";";
            // A refused licence writes no file.
            Assert.False(File.Exists(Security.Security.LicenseFileLocation));
            Assert.Contains(All(form), c => c.Text.Contains(ReflectionHelper.GetVersionAsString()));
            // The form still shows red text mentioning 30, the count of days that the trial window
            // also shows.
            Assert.Contains(All(form), c => c.ForeColor == Color.Red && c.Text.Contains("30"));
            form.Close();
        }
    }
}
