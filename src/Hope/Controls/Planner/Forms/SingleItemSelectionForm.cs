/*
 * Modal pick list for one item of type T: the constructor lays out a top label, the item list and
 * a bottom row of buttons, and Initialize then fills the list before the form is shown. Each list
 * entry carries its item in Tag, so Choose reads the selection back as T and sets DialogResult to
 * OK, which closes a modal form; Cancel closes it with SelectedItem left at its default.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Controls;
using Dradavex.Internationalization;

namespace Dradavex.Hope.Controls.Planner.Forms
{
    /// <summary>
    /// Lets the user pick one of several items, e.g. the rooms free for a selected period. OK, a
    /// double-click or Enter on an item closes it with that item as SelectedItem.
    /// </summary>
    public class SingleItemSelectionForm<T> : Form
    {
        private readonly Label _lblText = new Label();
        private readonly ListViewEx _lvItems = new ListViewEx();
        private readonly Button _btnOk = new Button();
        private readonly Button _btnCancel = new Button();

        public SingleItemSelectionForm(string text)
        {
            Text = text;
            _lblText.Text = text;
            _lblText.Dock = DockStyle.Top;
            _lblText.Height = 30;
            _lblText.TextAlign = ContentAlignment.MiddleLeft;

            _lvItems.Dock = DockStyle.Fill;
            _lvItems.View = System.Windows.Forms.View.List;
            _lvItems.MultiSelect = false;
            _lvItems.HideSelection = false;
            _lvItems.ItemActivate += delegate { Choose(); };

            _btnOk.Text = Translator.Get(ButtonText.Select);
            _btnOk.Click += delegate { Choose(); };
            _btnCancel.Text = Translator.Get(ButtonText.Cancel);
            // The Cancel button closes the dialog through its DialogResult alone, without going
            // through Choose.
            _btnCancel.DialogResult = DialogResult.Cancel;

            var buttons = new FlowLayoutPanel {Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft};
            buttons.Controls.Add(_btnCancel);
            buttons.Controls.Add(_btnOk);

            // The fill list is added first so it docks last and takes only the space the buttons
            // and the label leave.
            Controls.Add(_lvItems);
            Controls.Add(buttons);
            Controls.Add(_lblText);
            AcceptButton = _btnOk;
            CancelButton = _btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 260);
        }

        public T SelectedItem { get; private set; }

        /// <summary>
        /// Lists the items by their text, in the calendar's font, with the first one selected.
        /// </summary>
        public void Initialize(CalendarControl planner, List<T> items)
        {
            Font = planner.Font;
            _lvItems.Items.Clear();
            foreach (T item in items)
            {
                // Tag holds the item itself, so Choose gets back the object and not just its text.
                _lvItems.Items.Add(new ListViewItem(item.ToString()) {Tag = item});
            }
            // With no items nothing is selected, so OK, Enter and double-click do nothing.
            if (_lvItems.Items.Count > 0)
                _lvItems.Items[0].Selected = true;
        }

        private void Choose()
        {
            // With nothing selected the form stays open.
            if (_lvItems.SelectedItems.Count == 0) return;
            SelectedItem = (T)_lvItems.SelectedItems[0].Tag;
            DialogResult = DialogResult.OK;
        }
    }
}
