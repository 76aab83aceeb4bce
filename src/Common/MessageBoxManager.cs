using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dradavex.Common
{
    /// <summary>
    /// Puts the translated captions on the buttons of MessageBox.Show. Windows offers a window hook
    /// for that; Mono draws its message box as a managed form with plain Button children and no hook,
    /// so while registered the open message boxes are relabelled whenever the message loop goes idle
    /// (a modal message box runs its own loop, so this happens while it shows).
    /// </summary>
    public static class MessageBoxManager
    {
        public static string OK = "OK";
        public static string Cancel = "Cancel";
        public static string Abort = "Abort";
        public static string Retry = "Retry";
        public static string Ignore = "Ignore";
        public static string Yes = "Yes";
        public static string No = "No";

        public static bool IsRegistered { get; private set; }

        public static void Register()
        {
            if (IsRegistered) throw new NotSupportedException("MessageBoxManager is already registered");
            Application.Idle += RelabelMessageBoxButtons;
            IsRegistered = true;
        }

        public static void Unregister()
        {
            if (!IsRegistered) throw new NotSupportedException("MessageBoxManager is not registered");
            Application.Idle -= RelabelMessageBoxButtons;
            IsRegistered = false;
        }

        private static void RelabelMessageBoxButtons(object sender, EventArgs e)
        {
            // Keyed on the untranslated texts the platform puts on the buttons.
            var captions = new Dictionary<string, string> { { "OK", OK }, { "Cancel", Cancel }, { "Abort", Abort }, { "Retry", Retry }, { "Ignore", Ignore }, { "Yes", Yes }, { "No", No } };
            foreach (Form form in Application.OpenForms)
            {
                if (form.GetType().Name != "MessageBoxForm") continue;
                foreach (Control control in form.Controls)
                {
                    string caption;
                    if (control is Button && captions.TryGetValue(control.Text, out caption)) control.Text = caption;
                }
            }
        }
    }
}
