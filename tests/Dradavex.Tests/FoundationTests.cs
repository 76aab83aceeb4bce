/*
 * Checks three basics against the test home: the Configurator writes settings that a new active
 * instance reads back, sending a file to the printer releases the file, and the trial starts at 30
 * days and ends when its registry values are altered, after which the test restores them.
 */
using System;
using System.IO;
using Dradavex.Common;
using Dradavex.Config;
using Dradavex.Security;
using Microsoft.Win32;
using Xunit;

namespace Dradavex.Tests
{
    public class FoundationTests
    {
        public FoundationTests()
        {
            Assert.NotNull(TestHome.Folder);
        }

        [Fact]
        public void ConfiguratorWritesValuesThatANewInstanceReadsBack()
        {
            string file = TestHome.NewFile("config.xml");
            Configurator.CreateActive(file);
            Configurator.Set("CalendarFontSize", 11);
            Configurator.Set("PrintCalendarLandscape", true);
            // The file may be written after Set returns, so the test waits for it before
            // reopening.
            Assert.True(TestHome.PumpUntil(() => File.Exists(file)));

            Configurator.CreateActive(file);
            Assert.Equal(11, Configurator.GetInt("CalendarFontSize", 8));
            Assert.True(Configurator.GetBool("PrintCalendarLandscape", false));
            // A key that was never set gives back the default passed in.
            Assert.Equal("none", Configurator.GetString("Missing", "none"));
        }

        [Fact]
        public void SendingAFileToAPrinterLetsGoOfTheFile()
        {
            string file = TestHome.NewFile("page.ps");
            File.WriteAllText(file, "%!PS\nshowpage\n");
            // Here there is no Windows spooler to take it.
            try { PrinterHelper.SendFileToPrinter("PDF", file); } catch (DllNotFoundException) { }
            // Opening with FileShare.None throws IOException if any handle to the file is still
            // open, so getting past this line shows the file was released.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }

        [Fact]
        public void TrialStartsAtThirtyDaysAndATamperedValueEndsIt()
        {
            Assert.Equal(30, Trial.GetNumberOfTrialDaysRemaining());

            var original = new System.Collections.Generic.Dictionary<string, object>();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Drivers", true))
            {
                foreach (string name in key.GetValueNames())
                    if (name.StartsWith("soundFX")) { original[name] = key.GetValue(name); key.SetValue(name, "300"); }
            }
            Assert.Null(Trial.GetNumberOfTrialDaysRemaining());
            Assert.False(Security.Security.IsAllowedToSave());

            // The other tests save, which needs the trial running.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Drivers", true))
                foreach (var value in original) key.SetValue(value.Key, value.Value);
            Assert.True(Security.Security.IsAllowedToSave());
        }
    }
}
