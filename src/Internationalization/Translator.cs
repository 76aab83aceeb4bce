/*
 * Holds one active Translator built from a language's XML file and turns typed identifiers into
 * display text. Each public static Get builds a dotted key such as "Menu.{value}" and passes it to
 * one private Get. That private Get asks the active translator for the text, turns the literal
 * "\n\r" into a newline, capitalizes the first letter and changes underscores to ampersands.
 * CreateActive must run before any lookup; until then, lookups return null. When the chosen
 * language is not the default, the default file is loaded afterwards and fills only the keys the
 * chosen file lacks.
 */
namespace Dradavex.Internationalization
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using System.Reflection;
	using Dradavex.Config;
	using Environment = System.Environment;

	public class Translator
	{
		/// <summary>
		/// Null until CreateActive runs, and every static lookup returns null until then.
		/// </summary>
		private static Translator _activeTranslator;

		private readonly string _languageCode;
		private readonly Language _activeLanguage;

		private readonly Dictionary<string, string> _translations;

		public static Translator Active
		{
			get
			{
				return Translator._activeTranslator;
			}
		}

		/// <summary>
		/// Given a language, it saves that language's filename to the configuration. Given null, it
		/// restores the saved filename and falls back to the default language when no file matches.
		/// </summary>
		public static void CreateActive(Language language)
		{
			if (language != null)
			{
				_activeTranslator = new Translator(language);
				Configurator.Set(Config.ActiveLanguage, language.Filename);
			}
			else
			{
				string filename = Configurator.GetString(Config.ActiveLanguage, null);
				_activeTranslator = new Translator(Languages.Instance.Find(filename) ?? Languages.Instance.DefaultLanguage);
			}
			
			// Languages.DefaultLanguage either returns a value or throws, so the null check always
			// passes. Because existing keys are never overwritten, the default file only fills
			// gaps, and its code is discarded, so LanguageCode stays that of the chosen language.
			if (Languages.Instance.DefaultLanguage != null && _activeTranslator.ActiveLanguage.Name != Languages.Instance.DefaultLanguage.Name)
			{
				_activeTranslator.LoadFile(Languages.Instance.DefaultLanguage.Filename);
			}
		}

		public static string GetSectionText(Type type, string sectionName)
		{
			return Get(string.Format("Property.{0}.Section.{1}", type.Name, sectionName));
		}

		public static string GetDefaultValue(Type type, string key)
		{
			return Get(string.Format("DefaultValue.{0}.{1}", type.Name, key));
		}

		public static string Get(CountType countType, Type type)
		{
			// Passes false, so the type name keeps the casing written in the file.
			return Get(string.Format("Type.{0}.{1}", countType, type.Name), false);
		}

		public static string Get(LabelText labelText, params string[] args)
		{
			return Get(string.Format("Label.{0}", labelText), args);
		}

		public static string Get(PropertyInfo propertyInfo)
		{
			return Get(string.Format("Property.{0}.{1}", propertyInfo.ReflectedType.Name, propertyInfo.Name));
		}

		public static string Get(Type type, string propertyName)
		{
			return Get(string.Format("Property.{0}.{1}", type.Name, propertyName));
		}

		public static string Get(ButtonText buttonText)
		{
			return Get(string.Format("Button.{0}", buttonText));
		}

		public static string Get(MenuText menuText)
		{
			return Get(string.Format("Menu.{0}", menuText));
		}

		public static string Get(ToolbarText toolbarText)
		{
			return Get(string.Format("ToolBar.{0}", toolbarText));
		}

		public static string Get(MessageBoxText messageboxText, params string[] args)
		{
			return Get(string.Format("MessageBox.{0}", messageboxText), args);
		}

		public static string Get(GenericFormText formText, Type type, CountType countType)
		{
			// The type text is looked up first and becomes the {0} argument of the form text.
			return Get(string.Format("Form.{0}", formText), Get(countType, type));
		}

		public static string Get(CustomFormText formText, string key, params string[] parameters)
		{
			return Get(string.Format("Form.{0}.{1}", formText, key), parameters);
		}

		public static string Get(ControlText controlText, string key, params string[] parameters)
		{
			return Get(string.Format("Control.{0}.{1}", controlText, key), parameters);
		}

		public static string Get(EnumType enumType, string key, params string[] parameters)
		{
			return Get(string.Format("Enum.{0}.{1}", enumType, key), parameters);
		}

		/// <summary>
		/// Only enum values are accepted; the key is "Enum.&lt;enum type name&gt;.&lt;member
		/// name&gt;", and any other value throws.
		/// </summary>
		public static string Get(object value)
		{
			if (value.GetType().IsEnum)
			{
				return Get(string.Format("Enum.{0}.{1}", value.GetType().Name, value.ToString()));
			}

			throw new ApplicationException("Unknown Type");
		}

		public static string Get(ValidationText validationText, params string[] parameters)
		{
			return Get(string.Format("Validation.{0}", validationText), parameters);
		}

		/// <summary>
		/// Public lookups by raw key always capitalize the first letter.
		/// </summary>
		public static string Get(string key, params string[] parameters)
		{
			return Get(key, true, parameters);
		}

		private static string Get(string key, bool uppercaseFirstLetter, params string[] parameters)
		{
			if (_activeTranslator == null)
			{
				return null;
			}

			// Missing keys come back as "[key]" rather than null, so the Replace calls here and
			// below always have a string to work on.
			string text = _activeTranslator.GetTextInternal(key, parameters).Replace("\\n\\r", Environment.NewLine);
			if (uppercaseFirstLetter)
			{
				text = UppercaseFirstLetter(text);
			}

			// Every underscore becomes an ampersand, which WinForms shows as a mnemonic, e.g.
			// "save _as" becomes "Save _as" and then "Save &as".
			return ReplaceUnderscoreWithAmpersand(text);
		}

		private static string ReplaceUnderscoreWithAmpersand(string text)
		{
			return text.Replace('_', '&');
		}

		private static string UppercaseFirstLetter(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}


			// Inserts the uppercased first character and then removes the original now at index 1,
			// e.g. "open" becomes "Oopen" and then "Open".
			text = text.Insert(0, text[0].ToString().ToUpperInvariant());
			text = text.Remove(1, 1);
			return text;
		}

		public string LanguageCode
		{
			get
			{
				return this._languageCode;
			}
		}

		public Language ActiveLanguage
		{
			get
			{
				return this._activeLanguage;
			}
		}

		/// <summary>
		/// A fixed name, separate from Languages.Instance.DefaultLanguage, which CreateActive uses
		/// and which reads the app setting.
		/// </summary>
		public static string DefaultLanguage
		{
			get
			{
				return "English";
			}
		}

		private Translator(Language language)
		{
			this._activeLanguage = language;
			this._translations = new Dictionary<string, string>();

		    // The language code comes from the optional code attribute on the root element and may
		    // be null.
		    this._languageCode = LoadFile(language.Filename);
		}

	    private string LoadFile(string filename)
	    {
	        XmlDocument doc = new XmlDocument();
	        // With no resolver, Load does not fetch external resources such as DTDs referenced by
	        // the file.
	        doc.XmlResolver = null;
	        doc.Load(filename);

	        // The root element must be named Items; otherwise SelectSingleNode returns null and
	        // the next line throws.
	        XmlNode xmlNode = doc.SelectSingleNode("Items");
	        string languageCode = null;
	        if (xmlNode.Attributes["code"] != null)
	        {
	            languageCode = xmlNode.Attributes["code"].Value;
	        }
	        LoadTranslations(xmlNode, "");
	        return languageCode;
	    }

	    /// <summary>
	    /// Walks the tree and keys each Translation by the element names between Items and it,
	    /// joined with dots, plus its id. For example, &lt;Items&gt;&lt;Menu&gt;&lt;Translation
	    /// id="File" text="file"/&gt;&lt;/Menu&gt;&lt;/Items&gt; gives Menu with prefix "Menu." and
	    /// then the key "Menu.File". Text and comment nodes have no children and add nothing.
	    /// </summary>
	    private void LoadTranslations(XmlNode xmlNode, string parentText)
		{
			if (xmlNode.Name == "Translation")
			{
                string key = string.Format("{0}{1}", parentText, xmlNode.Attributes["id"].Value);
			    // The first entry for a key wins, both for duplicates within one file and against
			    // the default file loaded later.
			    if (!_translations.ContainsKey(key))
			        _translations.Add(key, xmlNode.Attributes["text"].Value);
			}
			else
			{
				foreach (XmlNode childNode in xmlNode.ChildNodes)
				{
					if (xmlNode.Name != "Items")
					{
						LoadTranslations(childNode, parentText + xmlNode.Name + ".");
					}
					else
					{
						LoadTranslations(childNode, "");
					}
				}
			}
		}

		private string GetTextInternal(string key, params string[] parameters)
		{
			if (_translations.ContainsKey(key))
			{
				string text;

				// Formatting happens only when arguments are given, so a text with braces is
				// returned untouched when there are none.
				if (parameters != null && parameters.Length > 0)
				{
					text = string.Format(_translations[key], parameters);
				}
				else
				{
					text = _translations[key];
				}

				return text;
			}

			// Marks a missing key visibly in the UI, e.g. "[Menu.File]".
			return string.Format("[{0}]", key);
		}
	}
}
