using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
    /// <summary>
    /// A text box with the chosen file and a button that opens the file dialog. Text and
    /// SelectedFile are the same.
    /// </summary>
    public class FileSelector : PathSelector
    {
        public string SelectedFile
        {
            get { return Text; }
            set { Text = value; }
        }

        protected override string Browse(string current)
        {
            using (var dialog = new OpenFileDialog { FileName = current, CheckFileExists = false })
            {
                return dialog.ShowDialog(FindForm()) == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}
