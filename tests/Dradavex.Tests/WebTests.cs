using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using Dradavex.Common;
using Xunit;

namespace Dradavex.Tests
{
    /// <summary>
    /// The program's web calls against the web stand-in (stubs/web/server.py) on a free loopback port.
    /// Mono reads http_proxy once, when the default proxy is first made, so the tests set
    /// WebRequest.DefaultWebProxy to the stand-in instead (and put the previous one back).
    /// </summary>
    public class WebTests
    {
        private sealed class StandIn : IDisposable
        {
            private readonly Process _process;
            private readonly IWebProxy _previousProxy = WebRequest.DefaultWebProxy;
            public readonly string Errors = TestHome.NewFile("errors");
            public readonly string Tweets = TestHome.NewFile("tweets.txt");

            public StandIn(string version)
            {
                string server = Path.Combine(FindCheckout(), "stubs", "web", "server.py");
                _process = Process.Start(new ProcessStartInfo("python3",
                    string.Format("\"{0}\" --port 0 --version {1} --errors \"{2}\" --tweets \"{3}\"", server, version, Errors, Tweets))
                    { UseShellExecute = false, RedirectStandardOutput = true });
                int port = int.Parse(_process.StandardOutput.ReadLine());
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
            }

            /// <summary>The checkout's folder, from where this file was compiled.</summary>
            private static string FindCheckout([CallerFilePath] string file = null)
            {
                return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
            }

            public void Dispose()
            {
                WebRequest.DefaultWebProxy = _previousProxy;
                _process.Kill();
                _process.WaitForExit();
            }
        }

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
        public void PostedErrorReachesTheSite()
        {
            using (var site = new StandIn("1.0"))
            {
                WebHelper.PostToUrl("http://www.errorreports.example/errorreport.aspx",
                    new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("error", "Boom & bust\nat line 2") });
                Assert.Contains("Boom & bust\nat line 2", File.ReadAllText(Path.Combine(site.Errors, "errors.txt")));
            }
        }

        [Fact]
        public void LatestTweetIsTheNewestOfTheTimeline()
        {
            using (var site = new StandIn("1.0"))
            {
                File.WriteAllLines(site.Tweets, new[] { "Version 2 is out", "Spring <offer> & more" });
                TwitterHelper._latestRefresh = DateTime.MinValue;
                Assert.Equal("Spring <offer> & more", TwitterHelper.GetLatestTweet());
            }
        }
    }
}
