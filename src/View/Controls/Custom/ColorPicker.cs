/*
 * Shows a nullable colour in a bordered swatch and lets the user replace it through the standard
 * colour dialog. Clicking the swatch opens the dialog, and an OK result goes through
 * SelectedColor, which repaints the swatch and raises SelectedColorChanged only when the value
 * really differs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
    /// <summary>
    /// A colour swatch; clicking it opens the colour dialog. Null means no colour chosen and shows
    /// an empty swatch.
    /// </summary>
    public class ColorPicker : UserControl
    {
        private readonly Panel pnlColor;
        private Color? _selectedColor;

        public event EventHandler SelectedColorChanged;

        public ColorPicker()
        {
            pnlColor = new Panel { Dock = DockStyle.Left, Width = 40, BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
            Controls.Add(pnlColor);
            Height = 21;
            pnlColor.Click += (sender, e) => PickColor();
            ShowColor();
        }

        public Color? SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                // Returning early on an equal value means picking the same colour again raises no
                // SelectedColorChanged.
                if (_selectedColor == value)
                    return;
                _selectedColor = value;
                ShowColor();
                var handler = SelectedColorChanged;
                if (handler != null) handler(this, EventArgs.Empty);
            }
        }

        private void ShowColor()
        {
            pnlColor.BackColor = _selectedColor ?? SystemColors.Window;
        }

        private void PickColor()
        {
            // With no colour chosen the dialog starts on white, though the swatch shows the window
            // colour.
            using (var dialog = new ColorDialog { Color = _selectedColor ?? Color.White, FullOpen = true })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    SelectedColor = dialog.Color;
            }
        }
    }
}
