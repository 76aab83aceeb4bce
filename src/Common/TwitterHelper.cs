/*
 * Fetches the text of the first status in an XML timeline feed and caches it in static fields for
 * an hour. Repeat calls within that hour return the cached text without network access.
 */
using System;
using System.Xml;

namespace Dradavex.Common
{
    public class TwitterHelper
    {
        public static string _latestMessage = null;
        public static DateTime _latestRefresh = DateTime.MinValue;
        private const int RefreshMinutes = 60;
        private const string TwitterUrl = @"http://twitter.com/statuses/user_timeline/exampleproduct.xml";

        /// <summary>
        /// Retrieve latest status from twitter.
        /// </summary>
        public static string GetLatestTweet()
        {
            // _latestRefresh starts at DateTime.MinValue, so the first call always fetches. An
            // empty response, or a status without a text child, leaves it unchanged, so the next
            // call fetches again.
            if (_latestRefresh.AddMinutes(RefreshMinutes) < DateTime.Now)
            {
                try
                {
                    var contents = WebHelper.GetContent(TwitterUrl, null, false);
                    if (string.IsNullOrEmpty(contents))
                    {
                        return null;
                    }
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(contents);
                    System.Xml.XmlNodeList nodeList = doc.SelectNodes("/statuses/status");
                    foreach (XmlNode node in nodeList[0].ChildNodes)
                    {
                        if (node.Name == "text")
                        {
                            _latestMessage = node.InnerText;
                            _latestRefresh = DateTime.Now;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure clears the message and backdates the refresh by 15 minutes, so
                    // the next attempt waits 45 minutes: failing at 10:00 stores 9:45, and 9:45
                    // plus 60 minutes is 10:45.
                    _latestMessage = null;
                    _latestRefresh = DateTime.Now.AddMinutes(-15);
                }
            }
            return _latestMessage;
        }
    }
}
