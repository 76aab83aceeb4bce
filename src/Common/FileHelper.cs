using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Dradavex.Internationalization;

namespace Dradavex.Common
{
    /// <summary>
    /// Static helpers for the per-user application data folder and the localized help pages that
    /// ship beside the executable.
    /// </summary>
    public static class FileHelper
    {
        public static string CreateApplicationDataLocation()
        {
            return CreateApplicationDataLocation(null);
        }

        /// <summary>
        /// Creates the "Dradavex" folder under the roaming application data folder on first use, so
        /// callers can write straight to the returned path. A null or empty filename returns the
        /// folder itself.
        /// </summary>
        public static string CreateApplicationDataLocation(string filename)
        {
            var applicationDataLocation = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Dradavex");
            if (!Directory.Exists(applicationDataLocation))
            {
                Directory.CreateDirectory(applicationDataLocation);
            }
            return string.IsNullOrEmpty(filename) ? applicationDataLocation : Path.Combine(applicationDataLocation, filename);
        }

        /// <summary>
        /// Construct absolute file path location for HTML file.
        /// </summary>
        /// <param name="language">Internationalization language.</param>
        /// <param name="filename">Html filename.</param>
        /// <returns>String</returns>
        private static string GetMoreInformationLocation(string language, string filename)
        {
            // The language name becomes a folder name, so language "de" and "help.html" give
            // StartupPath\MoreInformation\de\help.html.
            return Path.Combine(Path.Combine(Application.StartupPath, string.Format(CultureInfo.InvariantCulture, "MoreInformation\\{0}", language)), filename);
        }

        /// <summary>
        /// Construct absolute file path location for HTML file.
        /// If the file doesn't exist then use the
        /// default language directory.
        /// </summary>
        /// <param name="htmlLocation">String</param>
        /// <returns>String</returns>
        public static string GetMoreInformationLocation(string htmlLocation)
        {
            var fileLocation = GetMoreInformationLocation(Translator.Active.ActiveLanguage.Name, htmlLocation);
            // Falls back to the default language folder only when the active language's file is
            // missing. If neither file exists, the active-language path is still returned, so
            // callers must not assume the file is there.
            if (!File.Exists(fileLocation) && !Translator.Active.ActiveLanguage.IsDefaultLanguage)
            {
                var alternativeFileLocation
                    = GetMoreInformationLocation(Translator.DefaultLanguage, htmlLocation);
                if (File.Exists(alternativeFileLocation))
                {
                    fileLocation = alternativeFileLocation;
                }
            }
            return fileLocation;
        }

        /// <summary>
        /// Read content from file.
        /// </summary>
        /// <param name="fileLocation">string</param>
        /// <returns>string</returns>
        public static string GetContentFile(string fileLocation)
        {
            // A missing file yields a readable message instead of an exception, so the result can
            // be shown directly in a help view.
            if (!File.Exists(fileLocation))
            {
                return "File Not Found: " + fileLocation;
            }
            using (var sr = new StreamReader(fileLocation))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
