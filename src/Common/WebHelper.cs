/*
 * Performs simple HTTP work: reading a URL into a string, posting form fields, comparing a version
 * file against the running assembly, and handing links or mailto addresses to the desktop.
 * GetContent underlies the version check. LaunchBrowser and the mail helper both pass through
 * Open, which chooses how to launch by platform.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;

namespace Dradavex.Common
{
    public static class WebHelper
    {
        /// <summary>
        /// Get content from specified url.
        /// </summary>
        /// <param name="url">string</param>
        /// <param name="cookies"></param>
        /// <param name="retryOnTimeOut">Recursion on time-out</param>
        /// <returns>string</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception isn't needed.")]
        public static string GetContent(string url, Dictionary<string, string> cookies, bool retryOnTimeOut)
        {
            // Only timeouts are caught; every other exception, including WebExceptions with other
            // statuses, reaches the caller.
            try
            {
                var request = new WebClient();
                // Cookies go out as one raw Cookie header built by CreateCookieString.
                if (cookies != null && cookies.Count > 0)
                {
                    request.Headers.Add("Cookie", CreateCookieString(cookies));
                }

                using (var sr = new StreamReader(request.OpenRead(url)))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (WebException ex) when (ex.Status == WebExceptionStatus.Timeout)
            {
                // With retry on, a timeout calls again with the same arguments and no limit on
                // attempts; with it off, null is returned.
                if (retryOnTimeOut)
                {
                    return GetContent(url, cookies, retryOnTimeOut);
                }
                return null;
            }
        }

        /// <summary>
        /// Write content to specified url.
        /// </summary>
        /// <param name="url">string</param>
        /// <param name="postData">List&lt;KeyValuePair&lt;string, string&gt;&gt;</param>
        public static void PostToUrl(string url, List<KeyValuePair<string, string>> postData)
        {
            // Example: the pairs (a, "x y") and (b, "1&2") give the body a=x+y&b=1%262.
            var builder = new StringBuilder();
            foreach (var package in postData)
            {
                if (builder.Length > 0)
                {
                    builder.Append("&");
                }
                // WebUtility encodes as HttpUtility does; Mono's HttpUtility swaps the process's
                // configuration for a web one, after which the program's appSettings read empty.
                builder.AppendFormat("{0}={1}", WebUtility.UrlEncode(package.Key), WebUtility.UrlEncode(package.Value));
            }

            var httpRequest = WebRequest.Create(url);
            httpRequest.ContentType = "application/x-www-form-urlencoded";
            httpRequest.Method = "POST";

            // After URL encoding the body holds only ASCII characters, so ASCII encoding loses
            // nothing.
            var data = Encoding.ASCII.GetBytes(builder.ToString());
            httpRequest.ContentLength = data.LongLength;
            using (var requestStream = httpRequest.GetRequestStream())
            {
                requestStream.Write(data, 0, data.Length);
                // The response is fetched only to complete the request and is closed at once; an
                // error status throws WebException.
                httpRequest.GetResponse().Close();
            }
        }

        private static string CreateCookieString(Dictionary<string, string> cookies)
        {
            var builder = new StringBuilder();
            // Pairs are joined as k1=v1;k2=v2 in dictionary order, with no escaping of names or
            // values.
            foreach (var key in cookies)
            {
                if (builder.Length > 0)
                {
                    builder.Append(';');
                }
                builder.Append(key.Key + "=" + key.Value);
            }
            return builder.ToString();
        }

        public static void LaunchBrowser(string url)
        {
            Open(url);
        }

        public static bool IsNewVersionAvailable(string versionUrl)
        {
            string latestVersion = null;
            try
            {
                // A failure while fetching, or an empty result, means no update is reported.
                latestVersion = WebHelper.GetContent(versionUrl, null, false);
            }
            catch
            {
                return false;
            }
            if (string.IsNullOrEmpty(latestVersion))
            {
                return false;
            }
            Version newVersion = new Version(latestVersion);
            Version oldVersion = Assembly.GetEntryAssembly().GetName().Version;

            return newVersion.CompareTo(oldVersion) == 1;
        }

        public static void OpenDefaultEmailEditor(string emailAddress)
        {
            // Subject and body are empty, so the link becomes mailto:address?subject=&body=, and
            // the address itself is not encoded.
            string subject = string.Empty;
            string body = string.Empty;
            subject = WebUtility.UrlEncode(subject);
            body = WebUtility.UrlEncode(body);
            Open(string.Format("mailto:{0}?subject={1}&body={2}", emailAddress, subject, body));
        }

        /// <summary>
        /// Hands a link to the program the desktop opens it with. Mono's shell execute on Linux
        /// finds xdg-open but never starts it, so there xdg-open is started by name.
        /// </summary>
        private static void Open(string url)
        {
            // Wrapping the URL in double quotes makes xdg-open receive it as one argument.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", "\"" + url + "\"");
            else
                System.Diagnostics.Process.Start(url);
        }
    }
}
