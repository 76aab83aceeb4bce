/*
 * Loads the English language file copied beside the test binaries and checks that no key of six
 * text enums comes back marked as missing, and that one formatted validation text reads exactly as
 * expected.
 */
using System;
using System.IO;
using Dradavex.Config;
using Dradavex.Internationalization;
using Xunit;

namespace Dradavex.Tests
{
    public class LanguageFileTests
    {
        public LanguageFileTests()
        {
            Assert.NotNull(TestHome.Folder);
        }

        /// <summary>
        /// Every menu, button, toolbar, message box, label and validation key has an English text, and the
        /// texts that callers format take two arguments without a FormatException.
        /// </summary>
        [Fact]
        public void EnglishFileHasATextForEveryEnumKey()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            // Found under LanguageFiles next to the test binaries and activated after a
            // configuration.
            Translator.CreateActive(Languages.Instance.Find(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LanguageFiles", "English.xml")));

            // A result containing "[" is taken as a key with no text.
            foreach (MenuText key in Enum.GetValues(typeof(MenuText))) Assert.DoesNotContain("[", Translator.Get(key));
            foreach (ButtonText key in Enum.GetValues(typeof(ButtonText))) Assert.DoesNotContain("[", Translator.Get(key));
            foreach (ToolbarText key in Enum.GetValues(typeof(ToolbarText))) Assert.DoesNotContain("[", Translator.Get(key));
            // Message, label and validation texts are formatted with two dummy arguments, so a
            // placeholder beyond {1} would throw.
            foreach (MessageBoxText key in Enum.GetValues(typeof(MessageBoxText))) Assert.DoesNotContain("[", Translator.Get(key, "x", "y"));
            foreach (LabelText key in Enum.GetValues(typeof(LabelText))) Assert.DoesNotContain("[", Translator.Get(key, "x", "y"));
            foreach (ValidationText key in Enum.GetValues(typeof(ValidationText))) Assert.DoesNotContain("[", Translator.Get(key, "x", "y"));
            // One text is checked word for word, with A and B landing in the order given.
            Assert.Equal("The rate period A overlaps with the rate period B.", Translator.Get(ValidationText.OverlappingRoomRate, "A", "B"));
        }
    }
}
