/*
 * Keeps application settings as string key/value pairs in memory and stores them in an XML file
 * whose root element is Config, with one child element per key. Typed static Set/Get overloads
 * convert ints, bools, colors, int arrays, points and sizes to and from strings. All of them go
 * through the one instance made by CreateActive, so CreateActive must be called first. Each change
 * restarts a one-second timer, so a burst of changes is written to disk once, after the last one.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace Dradavex.Config
{
    public class Configurator
    {
        /// <summary>
        /// Shared by all static accessors and null until CreateActive runs, so any static Set or
        /// Get before that throws a NullReferenceException.
        /// </summary>
        private static Configurator _activeConfigurator;
        private readonly string _activeFilename;
        private readonly Dictionary<string, string> _items;
        /// <summary>
        /// Windows Forms timer that delays saving; its Tick is raised through the message loop, so
        /// writes happen only while one is running.
        /// </summary>
        private readonly Timer _saveWait;

        public static Configurator Active
        {
            get { return _activeConfigurator; }
        }

        public static void CreateActive(string filename)
        {
            _activeConfigurator = new Configurator(filename);
        }

        public static void Set(string key, string item)
        {
            _activeConfigurator.SetItem(key, item);
        }

        public static void Remove(string key)
        {
            _activeConfigurator.RemoveItem(key);
        }

        /// <summary>
        /// A stored empty string is returned as it is; only a missing key yields defaultValue.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            return _activeConfigurator.GetItem(key) ?? defaultValue;
        }

        public static void Set(string key, int item)
        {
            _activeConfigurator.SetItem(key, item.ToString());
        }

        /// <summary>
        /// A missing key gives null, which TryParse rejects, so both missing and non-numeric values
        /// fall back to defaultValue.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            var value = _activeConfigurator.GetItem(key);
            int tmp;
            if (Int32.TryParse(value, out tmp))
            {
                return tmp;
            }

            return defaultValue;
        }
        
        public static void Set(string key, bool item)
        {
            _activeConfigurator.SetItem(key, item.ToString());
        }

        public static int[] GetIntArray(string key, int[] defaultValue)
        {
            string value = _activeConfigurator.GetItem(key);

            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            // Example: "4,8,15" gives {4, 8, 15}, while "4,,15" returns defaultValue because the
            // empty piece fails to parse, so a partly valid list is never returned.
            string[] values = value.Split(',');
            if (values == null || values.Length == 0)
            {
                return defaultValue;
            }
            int[] result = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                int tmp;
                if (int.TryParse(values[i], out tmp))
                {
                    result[i] = tmp;
                }
                else
                {
                    return defaultValue;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the comma format that GetIntArray reads; an empty array stores an empty string,
        /// which reads back as defaultValue.
        /// </summary>
        public static void Set(string key, int[] items)
        {
            var strvalue = new System.Text.StringBuilder();
            foreach (int item in items)
            {
                if (strvalue.Length > 0)
                {
                    strvalue.Append(','); 
                }
                strvalue.Append(item); 
            }
            _activeConfigurator.SetItem(key, strvalue.ToString());
        }

        public static Color GetColor(string key, Color defaultValue)
        {
            string value = _activeConfigurator.GetItem(key);
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            int tmp;
            if (int.TryParse(value, out tmp))
            {
                // The color is stored as its 32-bit ARGB value, e.g. opaque red (A=255, R=255,
                // G=0, B=0) is -65536, and FromArgb rebuilds it from that value.
                return Color.FromArgb(tmp);
            }

            return defaultValue;
        }

        public static void Set(string key, Color item)
        {
            _activeConfigurator.SetItem(key, item.ToArgb().ToString());
        }

        /// <summary>
        /// Set(bool) stores "True" or "False", which bool.TryParse accepts without regard to case.
        /// </summary>
        public static bool GetBool(string key, bool defaultValue)
        {
            var value = _activeConfigurator.GetItem(key);
            bool tmp;
            if (bool.TryParse(value, out tmp))
            {
                return tmp;
            }

            return defaultValue;
        }

        /// <summary>
        /// Uses two keys: Set("Main", new Point(10, 20)) writes Main.X=10 and Main.Y=20, and
        /// GetPoint falls back to the default for each coordinate separately.
        /// </summary>
        public static void Set(string key, Point item)
        {
            _activeConfigurator.SetItem(string.Format("{0}.X", key), item.X.ToString());
            _activeConfigurator.SetItem(string.Format("{0}.Y", key), item.Y.ToString());
        }

        public static Point GetPoint(string key, Point defaultLocation)
        {
            var x = Configurator.GetInt(string.Format("{0}.X", key), defaultLocation.X);
            var y = Configurator.GetInt(string.Format("{0}.Y", key), defaultLocation.Y);

            return new Point(x, y);
        }
        public static void Set(string key, Size item)
        {
            _activeConfigurator.SetItem(string.Format("{0}.Width", key), item.Width.ToString());
            _activeConfigurator.SetItem(string.Format("{0}.Height", key), item.Height.ToString());
        }

        public static Size GetSize(string key, Size defaultSize)
        {
            var width = Configurator.GetInt(string.Format("{0}.Width", key), defaultSize.Width);
            var height = Configurator.GetInt(string.Format("{0}.Height", key), defaultSize.Height);

            return new Size(width, height);
        }

        public string ActiveFilename
        {
            get { return _activeFilename; }
        }

        private Configurator(string filename)
        {
            _activeFilename = filename;
            _items = new Dictionary<string, string>();
            // Load fills _items directly and never calls Save, so it can run before the timer
            // exists.
            Load();
            _saveWait = new Timer
            {
                Interval = 1000
            };
            _saveWait.Tick += (sender, e) => SaveTimed();
        }


        private void Load()
        {
            _items.Clear();
            // With no file the settings stay empty and every getter returns its default.
            if (!File.Exists(_activeFilename))
            {
                return;
            }
            var xmldoc = new XmlDocument();
            // With no resolver the parser does not fetch external DTDs or entities.
            xmldoc.XmlResolver = null;
            xmldoc.Load(_activeFilename);
            //reading the right nodes
            if (xmldoc.FirstChild.Name == "Config")
            {
                // Only the very first node is checked for Config, which matches SaveTimed because
                // it writes no XML declaration; a repeated element name makes Dictionary.Add
                // throw.
                foreach (XmlNode xmlnode in xmldoc.FirstChild.ChildNodes)
                {
                    _items.Add(xmlnode.Name, xmlnode.InnerText);
                }
            }
        }

        private void Save()
        {
            // Stop then Start restarts the full interval, e.g. three Set calls 300 ms apart
            // produce a single write one second after the last.
            _saveWait.Stop();
            _saveWait.Start();
        }

        private void SaveTimed()
        {
            // Stopped first so the file is not rewritten every second.
            _saveWait.Stop();

            var xmlDocument = new XmlDocument();
            var xmlRootNode = CreateElement(xmlDocument, "Config", null);
            xmlDocument.AppendChild(xmlRootNode);
            foreach (var keyValuePair in _items)
            {
                // Keys become element names, so a key that is not a valid XML name (e.g. one
                // starting with a digit) makes CreateElement throw; the exception is wrapped with
                // the key and value.
                try
                {
                    xmlRootNode.AppendChild(CreateElement(xmlDocument, keyValuePair.Key, keyValuePair.Value));
                }
                catch (Exception exception)
                {
                    throw new InvalidDataException(
                        string.Format("Invalid key/value - key:{0}, value:{1}", keyValuePair.Key, keyValuePair.Value),
                        exception);
                }
            }
            xmlDocument.Save(_activeFilename);
        }

        public void SetItem(string key, string value)
        {
            if (_items.ContainsKey(key))
            {
                _items[key] = value;
            }
            else
            {
                _items.Add(key, value);
            }
            Save();
        }

        public string GetItem(string key)
        {
            return _items.ContainsKey(key) ? _items[key] : null;
        }

        /// <summary>
        /// Schedules a save even when the key was absent.
        /// </summary>
        public void RemoveItem(string key)
        {
            if (_items.ContainsKey(key))
            {
                _items.Remove(key);
            }
            Save();
        }

        public static XmlElement CreateElement(XmlDocument xmlDocument, string name, string value)
        {
            XmlElement element = xmlDocument.CreateElement(name);
            // An empty value makes an empty element, which Load reads back as an empty string
            // rather than as a missing key.
            if (!string.IsNullOrEmpty(value))
            {
                element.InnerText = value;
            }
            return element;
        }

    }
}
