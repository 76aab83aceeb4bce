/*
 * Wraps one language file. Its Name is the file name without folder or extension, so a file such
 * as languages/nl.lang gives nl. It is the default language when that name matches
 * Translator.DefaultLanguage, ignoring case.
 */
using System;
using System.IO;

namespace Dradavex.Internationalization
{
    /// <summary>
    /// Een taalobject
    /// </summary>
    public class Language
    {
        private readonly string _filename;

        public bool IsDefaultLanguage
        {
            get { return Name.Equals(Translator.DefaultLanguage, StringComparison.OrdinalIgnoreCase); }
        }

        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(_filename); }
        }

        public string Filename
        {
            get
            {
                return _filename;
            }
        }

        public bool IsActive
        {
            // A reference comparison: another Language object for the same file does not count as
            // active.
            get { return Translator.Active.ActiveLanguage == this; }
        }

        public Language(string filename)
        {
            _filename = filename;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
