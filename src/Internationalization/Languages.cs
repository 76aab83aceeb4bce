/*
 * Loads each *.xml file in the LanguageFiles folder next to the executable into a single shared
 * list of Language objects. It builds a menu and a combo box from that list, and both raise
 * LanguageChanged when the user picks an entry. The constructor subscribes Translator.CreateActive
 * to that event, so every pick rebuilds the active translator. Find and DefaultLanguage look
 * languages up by filename or by the DefaultLanguage app setting.
 */
namespace Dradavex.Internationalization
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using System.Collections.Generic;

	public class Languages
	{
		/// <summary>
		/// Built the first time the class is used, and the constructor reads the disk, so Instance
		/// throws if the LanguageFiles folder does not exist.
		/// </summary>
		private static readonly Languages _instance = new Languages();
		private readonly List<Language> _languages;

		/// <summary>
		/// Backing delegate for LanguageChanged, which lets the constructor subscribe to it
		/// directly.
		/// </summary>
		private Action<Language> languageChanged;

		public event Action<Language> LanguageChanged
		{
			add { languageChanged += value; }
			remove { languageChanged -= value; }
		}

		protected void OnLanguageChanged(Language language)
		{
			// The delegate is copied to a local first, so a handler removed between the null check
			// and the call cannot cause a null invocation.
			Action<Language> handler = languageChanged;
			if (handler != null)
			{
				handler(language);
			}
		}

		private Languages()
		{
			// Directory.GetFiles does not promise any order, and the first entry is the fallback
			// used by DefaultLanguage.
			string[] files = Directory.GetFiles(Path.Combine(Application.StartupPath, @"LanguageFiles"), "*.xml");

			_languages = new List<Language>(files.Length);

			foreach (string foundFile in files)
			{
				_languages.Add(new Language(foundFile));
			}

			// Every language change from the menu or the combo box ends in
			// Translator.CreateActive, which builds the new translator and saves the choice.
			languageChanged += Translator.CreateActive;
		}

		public static Languages Instance
		{
			get
			{
				return Languages._instance;
			}
		}

		/// <summary>
		/// Builds one item per language in list order, and the Checked mark comes from each
		/// language's IsActive.
		/// </summary>
		public ToolStripItem[] CreateMenu()
		{
			ToolStripItem[] items = new ToolStripItem[_languages.Count];

			for (int i = 0; i < _languages.Count; i++)
			{
				Language language = _languages[i];
				ToolStripMenuItem item = new ToolStripMenuItem(language.ToString());
				// The click handler reads the language from the sender's Tag rather than capturing
				// the loop variable.
				item.Click += (sender, e) => OnLanguageChanged((Language)((ToolStripMenuItem)sender).Tag);
				item.Tag = language;

				if (language.IsActive)
				{
					item.Checked = true;
				}

				items[i] = item;
			}

			return items;
		}

		public void CreateDropDownLanguages(ComboBox dd)
		{
			// Sorting orders the combo box by each language's ToString, while the menu keeps file
			// order.
			dd.Sorted = true;

			dd.Items.AddRange(this._languages.ToArray());
			// The initial selection is set before the handler is attached, so it does not raise
			// LanguageChanged, but Translator.Active must already exist or this line throws.
			dd.SelectedItem = Translator.Active.ActiveLanguage;
			dd.SelectedIndexChanged += (sender, e) => OnLanguageChanged((Language)((ComboBox)sender).SelectedItem);
		}

		/// <summary>
		/// Matches the stored filename case-insensitively and returns null for a null, empty or
		/// unknown location.
		/// </summary>
		public Language Find(string languageLocation)
		{
			if (string.IsNullOrEmpty(languageLocation))
			{
				return null;
			}

			foreach (Language language in _languages)
			{
				if (language.Filename.Equals(languageLocation, StringComparison.InvariantCultureIgnoreCase))
				{
					return language;
				}
			}

			return null;
		}

		public Language DefaultLanguage
		{
			get
			{
				foreach (Language language in _languages)
				{
					// A missing DefaultLanguage setting gives null, Equals(null) is false, and the
					// code falls through to the first file.
					if (language.Name.Equals(System.Configuration.ConfigurationManager.AppSettings["DefaultLanguage"], StringComparison.InvariantCultureIgnoreCase))
					{
						return language;
					}
				}

				if (_languages.Count > 0)
				{
					return _languages[0];
				}

				// Reached only when the folder held no XML files.
				throw new InvalidDataException("No language files found !");
			}
		}
	}
}
