using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dradavex.Tests
{
    /// <summary>
    /// Points HOME (and so Mono's ApplicationData and registry) at a fresh temporary folder, once per
    /// test run, before anything reads it.
    /// </summary>
    public static class TestHome
    {
        public static readonly string Folder = CreateFolder();

        private static string CreateFolder()
        {
            string folder = Environment.GetEnvironmentVariable("HOME");
            Assert.EndsWith("dradavex-tests-home", folder);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            // The program finds its data files beside the exe; the test host's exe is elsewhere.
            string output = Path.GetDirectoryName(typeof(TestHome).Assembly.Location);
            UseConfigurationFile(typeof(TestHome).Assembly.Location + ".config");
            foreach (string name in new[] { "LanguageFiles", "Reports", "MoreInformation" })
            {
                string data = Path.Combine(output, name), target = Path.Combine(Application.StartupPath, name);
                if (target == data || !Directory.Exists(data)) continue;
                foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
                {
                    string copy = target + file.Substring(data.Length);
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(file, copy, true);
                }
            }
            return folder;
        }

        /// <summary>
        /// The test host's own .config is the process's; Mono reads the program's App.config (copied
        /// beside the test assembly) once the domain names it and the cached configuration is dropped.
        /// </summary>
        private static void UseConfigurationFile(string file)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", flags).GetValue(AppDomain.CurrentDomain);
            setup.ConfigurationFile = file;
            object configSystem = typeof(ConfigurationManager).GetField("configSystem", flags).GetValue(null);
            configSystem.GetType().GetField("cfg", flags).SetValue(configSystem, null);
        }

        public static string NewFile(string name)
        {
            string folder = Path.Combine(Folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// Runs the message loop until the condition holds (timers of settings and forms tick there).
        /// </summary>
        public static bool PumpUntil(Func<bool> condition, int milliseconds = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }
    }
}
