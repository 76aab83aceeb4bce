/*
 * Tests the program's web calls against a local Python HTTP server started per test, reached by
 * setting WebRequest.DefaultWebProxy to it, so the site addresses the program uses are answered
 * locally. StandIn starts the server on a free port, reads the port from its first output line,
 * and hands it files where posted errors are written and tweets are read. Disposing puts the
 * previous proxy back and then stops the server. Tests that touch settings or the database call
 * UseFreshSettingsAndDatabase first, and TwitterHelper._latestRefresh is set to MinValue whenever
 * a fresh fetch is needed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Config;
using Dradavex.Hope.Controls;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Xunit;
using static Dradavex.Tests.TestHelpers;
using HopeConfig = Dradavex.Hope.Config;

namespace Dradavex.Tests
{
    /// <summary>
    /// The program's web calls against the web stand-in (stubs/web/server.py) on a free loopback port.
    /// Mono reads http_proxy once, when the default proxy is first made, so the tests set
    /// WebRequest.DefaultWebProxy to the stand-in instead (and put the previous one back).
    /// </summary>
    public class WebTests
    {
        /// <summary>
        /// Owns one server process and the proxy change; each one must be disposed to put the proxy
        /// back and stop the process.
        /// </summary>
        private sealed class StandIn : IDisposable
        {
            private readonly Process _process;
            /// <summary>
            /// Captured when the object is made, before the constructor replaces it.
            /// </summary>
            private readonly IWebProxy _previousProxy = WebRequest.DefaultWebProxy;
            /// <summary>
            /// Passed to the server as the place under which it writes errors.txt, which the error
            /// test reads.
            /// </summary>
            public readonly string Errors = TestHome.NewFile("errors");
            public readonly string Tweets = TestHome.NewFile("tweets.txt");

            public StandIn(string version)
            {
                string server = Path.Combine(FindCheckout(), "stubs", "web", "server.py");
                // Port 0 lets the server pick a free port; standard output is redirected so that
                // port can be read.
                _process = Process.Start(new ProcessStartInfo("python3",
                    string.Format("\"{0}\" --port 0 --version {1} --errors \"{2}\" --tweets \"{3}\"", server, version, Errors, Tweets))
                    { UseShellExecute = false, RedirectStandardOutput = true });
                // Blocks until the server prints its first line; anything but a number there makes
                // int.Parse throw.
                int port = int.Parse(_process.StandardOutput.ReadLine());
                // Every request that goes through the default proxy now reaches the server,
                // whatever host its URL names.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
            }

            /// <summary>The checkout's folder, from where this file was compiled.</summary>
            private static string FindCheckout([CallerFilePath] string file = null)
            {
                // Two levels up from this file's folder, from tests/Dradavex.Tests to the checkout
                // root.
                return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
            }

            public void Dispose()
            {
                // The proxy is restored first, so later requests stop going to a port that is
                // about to close.
                WebRequest.DefaultWebProxy = _previousProxy;
                _process.Kill();
                _process.WaitForExit();
            }
        }

        /// <summary>
        /// The running version, used to build a newer and an equal version for the server to
        /// report.
        /// </summary>
        private static readonly Version Running = Assembly.GetEntryAssembly().GetName().Version;
        private const string VersionUrl = "http://www.altavex.example/version.aspx";

        [Fact]
        public void NewVersionIsAnnouncedOnlyWhenTheSiteHasANewerOne()
        {
            using (new StandIn(new Version(Running.Major + 1, 0, 0, 0).ToString()))
                Assert.True(WebHelper.IsNewVersionAvailable(VersionUrl));
            using (new StandIn(Running.ToString()))
                Assert.False(WebHelper.IsNewVersionAvailable(VersionUrl));
        }

        [Fact]
        public void LatestTweetIsTheNewestOfTheTimeline()
        {
            using (var site = new StandIn("1.0"))
            {
                // The newest tweet is the last line written.
                File.WriteAllLines(site.Tweets, new[] { "Version 2 is out", "Spring <offer> & more" });
                // Forces a fetch instead of a cached tweet.
                TwitterHelper._latestRefresh = DateTime.MinValue;
                // The characters that are special in markup come back as written.
                Assert.Equal("Spring <offer> & more", TwitterHelper.GetLatestTweet());
            }
        }

        private static void UseFreshSettingsAndDatabase()
        {
            Assert.NotNull(TestHome.Folder);
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            Translator.CreateActive(null);
            // Brings the database up to date before records are saved.
            DBService.Instance.UpdateDatabase();
        }

        [Fact]
        public void SendingFromTheErrorListPostsEachErrorWithTheAddressAndDeletesIt()
        {
            UseFreshSettingsAndDatabase();
            // A Guid makes the message unique, so leftovers from other runs cannot satisfy the
            // checks.
            var error = new Error { DateTime = DateTime.Now, Message = "Disk full " + Guid.NewGuid().ToString("N"), Source = "Test" };
            Assert.False(DBService.Instance.Save(error).HasFailed);
            HopeConfig.UserEmailAddress = "desk@hotel.example";
            using (var site = new StandIn("1.0"))
            using (var form = new ExceptionForm())
            {
                form.Show();
                var list = All(form).OfType<ListView>().Single();
                Assert.Contains(list.Items.Cast<ListViewItem>(), item => item.Tag is Error e && e.Message == error.Message);

                // The link is found by its translated text.
                var send = All(form).OfType<LinkLabel>().Single(l => l.Text == Translator.Get(ControlText.ActionControl, "SendErrorsToDradavex"));
                // OnLinkClicked is protected, so reflection raises the click on the link's first
                // link.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(send, new object[] { new LinkLabelLinkClickedEventArgs(send.Links[0]) });

                // Sending runs in the background; the list is empty once the errors are posted,
                // waited for with a limit of 15000.
                Assert.True(TestHome.PumpUntil(() => list.Items.Count == 0, 15000));
                string posted = File.ReadAllText(Path.Combine(site.Errors, "errors.txt"));
                // The posted text has the email line followed directly by a Name line.
                Assert.Contains("Email: desk@hotel.example\nName: ", posted);
                Assert.Contains(error.Message, posted);
                // The sent error is deleted from the database too.
                Assert.DoesNotContain(DBService.Instance.GetAll<Errors>().Cast<Error>(), e => e.Message == error.Message);
            }
        }

        [Fact]
        public void ClosedTweetStaysHiddenUntilANewerOneComes()
        {
            UseFreshSettingsAndDatabase();
            using (var site = new StandIn("1.0"))
            {
                File.WriteAllLines(site.Tweets, new[] { "Spring offer" });
                TwitterHelper._latestRefresh = DateTime.MinValue;
                // Gives the renderer room to lay out the tweet area and its close box.
                var planner = new VisualCalendarRenderer { Size = new Size(1000, 400) };
                planner.InitializeLanguage();
                planner.Initialize();
                // Each draw runs the renderer's layout and its handling of the mouse state on a
                // throwaway bitmap.
                Action paint = () => { using (var bitmap = new Bitmap(planner.Width, planner.Height)) using (var g = Graphics.FromImage(bitmap)) planner.Draw(g); };
                paint();
                Rectangle close = planner.CalculationData.TwitterCloseRectangle;
                Assert.False(close.IsEmpty);

                // A click on the close box takes two draws: one with the left button down, then
                // one with it released.
                planner.CalculationData.Mouse.Location = Middle(close);
                planner.CalculationData.Mouse.Buttons = MouseButtons.Left;
                paint();
                planner.CalculationData.Mouse.Buttons = MouseButtons.None;
                paint();
                // The closed tweet's text is stored as hidden and the tweet area is empty.
                Assert.Equal("Spring offer", HopeConfig.HideTwitterMessage);
                Assert.True(planner.CalculationData.TwitterRectangle.IsEmpty);

                // A newer line makes the latest tweet differ from the hidden one, so after a fresh
                // fetch the area shows again.
                File.AppendAllText(site.Tweets, "Summer rooms\n");
                TwitterHelper._latestRefresh = DateTime.MinValue;
                paint();
                Assert.False(planner.CalculationData.TwitterRectangle.IsEmpty);
            }
        }
    }
}
