using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
    /// <summary>
    /// A text box with the chosen folder and a button that opens the folder browser. Text and
    /// SelectedPath are the same.
    /// </summary>
    public class DirectorySelector : PathSelector
    {
        public string SelectedPath
        {
            get { return Text; }
            set { Text = value; }
        }

        protected override string Browse(string current)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = current, ShowNewFolderButton = true })
            {
                return dialog.ShowDialog(FindForm()) == DialogResult.OK ? dialog.SelectedPath : null;
            }
        }
    }
}
