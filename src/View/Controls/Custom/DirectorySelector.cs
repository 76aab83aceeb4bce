using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
    /// <summary>
    /// A text box with the chosen folder and a button that opens the folder browser. Text and
    /// SelectedPath are the same; TextChanged is raised when either changes.
    /// </summary>
    public class DirectorySelector : UserControl
    {
        private readonly TextBox txtPath;
        private readonly Button btnBrowse;

        public DirectorySelector()
        {
            txtPath = new TextBox { Dock = DockStyle.Fill };
            btnBrowse = new Button { Dock = DockStyle.Right, Width = 26, Text = "...", TabStop = false };
            Controls.Add(txtPath);
            Controls.Add(btnBrowse);
            Height = txtPath.Height;

            txtPath.TextChanged += (sender, e) => OnTextChanged(e);
            btnBrowse.Click += (sender, e) => Browse();
        }

        public string SelectedPath
        {
            get { return txtPath.Text; }
            set { txtPath.Text = value ?? string.Empty; }
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return SelectedPath; }
            set { SelectedPath = value; }
        }

        private void Browse()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = SelectedPath, ShowNewFolderButton = true })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    SelectedPath = dialog.SelectedPath;
            }
        }
    }
}
