using System;
using System.Windows.Forms;

namespace Dradavex.View.WinForms
{
    /// <summary>
    /// Base of small fixed dialogs: on load the events are wired, then the texts are set.
    /// </summary>
    public class DialogFormBase : Form
    {
        public DialogFormBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                InitializeEvents();
                InitializeText();
            }
            base.OnLoad(e);
        }

        protected virtual void InitializeEvents()
        {
        }

        protected virtual void InitializeText()
        {
        }
    }
}
