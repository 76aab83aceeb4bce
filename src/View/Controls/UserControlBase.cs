/*
 * Base user control that runs three overridable setup hooks once it is created and looks up
 * translated text by key through Translator using _controlText.
 */
using System.Windows.Forms;
using Dradavex.Internationalization;

namespace Dradavex.View.Controls
{
    public class UserControlBase : UserControl
    {
        protected ControlText _controlText;

        protected string GetText(string key)
        {
            return Translator.Get(_controlText, key);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Order matters: controls exist before events are hooked, and texts are applied last.
            InitializeControl();
            InitializeEvents();
            InitializeTexts();   
        }

        protected virtual void InitializeControl()
        {
        }

        protected virtual void InitializeEvents()
        {
        }

        protected virtual void InitializeTexts()
        {
        }
    }
}
