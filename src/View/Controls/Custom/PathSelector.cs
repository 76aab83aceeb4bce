using System.ComponentModel;
using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
    /// <summary>
    /// A text box with a chosen path and a button that opens the subclass's dialog. Text is the
    /// path; TextChanged is raised when it changes.
    /// </summary>
    public abstract class PathSelector : UserControl
    {
        private readonly TextBox txtPath;
        private readonly Button btnBrowse;

        protected PathSelector()
        {
            txtPath = new TextBox { Dock = DockStyle.Fill };
            btnBrowse = new Button { Dock = DockStyle.Right, Width = 26, Text = "...", TabStop = false };
            Controls.Add(txtPath);
            Controls.Add(btnBrowse);
            Height = txtPath.Height;

            txtPath.TextChanged += (sender, e) => OnTextChanged(e);
            btnBrowse.Click += (sender, e) =>
            {
                string chosen = Browse(Text);
                if (chosen != null)
                    Text = chosen;
            };
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return txtPath.Text; }
            set { txtPath.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Lets the user choose a path, starting at current; null when cancelled.
        /// </summary>
        protected abstract string Browse(string current);
    }
}
