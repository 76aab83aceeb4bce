/*
 * Raises Search from a text box, either at once on Enter or, with SearchOnTimer set, after a pause
 * in typing that one timer measures. Each text change restarts the timer. The tick stops the timer
 * before raising Search, so each pause searches once. Enter stops it as well, so a pending timed
 * search does not repeat the one just run. Down raises FocusNextControl, and focus given to the
 * control is passed on to the text box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model;
using Dradavex.View.Icons;

namespace Dradavex.View.Controls.Custom
{
    /// <summary>
    /// A search box. Search is raised on Enter, or, with SearchOnTimer, once typing has paused for
    /// WaitIntervalOnType milliseconds. Down moves on to the next control (the list).
    /// </summary>
    public class SearchControl : UserControl
    {
        private readonly TextBox txtSearch;
        private readonly PictureBox picSearch;
        private readonly Timer _timer = new Timer();

        public event EventHandler Search;
        public event EmptyEventHandler FocusNextControl;

        public SearchControl()
        {
            txtSearch = new TextBox { Dock = DockStyle.Fill };
            picSearch = new PictureBox { Image = PngVault.Search_16x16, Size = new Size(20, 20), SizeMode = PictureBoxSizeMode.CenterImage, Dock = DockStyle.Left };
            Controls.Add(txtSearch);
            Controls.Add(picSearch);
            Height = txtSearch.Height;
            WaitIntervalOnType = 250;

            _timer.Tick += (sender, e) =>
            {
                _timer.Stop();
                OnSearch();
            };
            txtSearch.TextChanged += (sender, e) =>
            {
                if (!SearchOnTimer)
                    return;
                // Each key press restarts the wait, so the search runs once typing pauses.
                _timer.Stop();
                // The interval is read again at each restart, so a new WaitIntervalOnType applies
                // from the next key press. Zero or a negative value becomes 1 millisecond, because
                // a Forms timer interval must be positive.
                _timer.Interval = Math.Max(1, WaitIntervalOnType);
                _timer.Start();
            };
            txtSearch.KeyDown += (sender, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        _timer.Stop();
                        OnSearch();
                        // SuppressKeyPress keeps the Enter key press from reaching the text box
                        // itself.
                        e.Handled = e.SuppressKeyPress = true;
                        break;
                    case Keys.Down:
                        OnFocusNextControl();
                        e.Handled = true;
                        break;
                }
            };
        }

        public bool SearchOnTimer { get; set; }

        public int WaitIntervalOnType { get; set; }

        public string SearchText
        {
            get { return txtSearch.Text; }
            set { txtSearch.Text = value ?? string.Empty; }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            txtSearch.Focus();
        }

        protected void OnSearch()
        {
            var handler = Search;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        protected void OnFocusNextControl()
        {
            var handler = FocusNextControl;
            if (handler != null) handler();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is a component owned here rather than a child in Controls, so it is
            // disposed explicitly.
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
