using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
    /// <summary>
    /// A text box with the chosen file and a button that opens the file dialog. Text and
    /// SelectedFile are the same; TextChanged is raised when either changes.
    /// </summary>
    public class FileSelector : UserControl
    {
        private readonly TextBox txtFile;
        private readonly Button btnBrowse;

        public FileSelector()
        {
            txtFile = new TextBox { Dock = DockStyle.Fill };
            btnBrowse = new Button { Dock = DockStyle.Right, Width = 26, Text = "...", TabStop = false };
            Controls.Add(txtFile);
            Controls.Add(btnBrowse);
            Height = txtFile.Height;

            txtFile.TextChanged += (sender, e) => OnTextChanged(e);
            btnBrowse.Click += (sender, e) => Browse();
        }

        public string SelectedFile
        {
            get { return txtFile.Text; }
            set { txtFile.Text = value ?? string.Empty; }
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return SelectedFile; }
            set { SelectedFile = value; }
        }

        private void Browse()
        {
            using (var dialog = new OpenFileDialog { FileName = SelectedFile, CheckFileExists = false })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    SelectedFile = dialog.FileName;
            }
        }
    }
}
