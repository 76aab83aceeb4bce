/*
 * A NumericUpDown that can overlay one clickable image with a tooltip near its right edge. Showing
 * the same image and tooltip again does nothing, while a different image or tooltip replaces the
 * old button.
 */
using System.Windows.Forms;
using System.Drawing;
using Dradavex.View.Icons;
using Dradavex.Model;

namespace Dradavex.View.Controls.Custom
{
    public class NumericUpDownEx : NumericUpDown
    {
        private readonly ToolTip _toolTip;
        private PictureBox _extraButton;

        public NumericUpDownEx()
        {
            _toolTip = new ToolTip();
        }

        public void ShowExtraButton(Image image, EmptyEventHandler d, string toolTipMessage)
        {
            if (_extraButton != null)
            {
                // Images are compared by reference, so an equal-looking but separately loaded
                // image still rebuilds the button.
                if (_extraButton.Image == image && _toolTip.GetToolTip(_extraButton) == toolTipMessage)
                {
                    return;
                }
                HideExtraButton();
            }

            // The button sits 34 pixels in from the right edge and is centred vertically; for
            // example, a control 20 high with a 16-high image puts it at y = 2.
            _extraButton = ImageHelper.CreatePictureBox(image,
                                                        new Point(Width - 34,
                                                                  (Height - image.Size.Height) / 2),
                                                        image.Size,
                                                        d);
            // Anchoring to the right keeps the button at the same offset from the right edge when
            // the control is resized.
            _extraButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            Controls.Add(_extraButton);
            _extraButton.BringToFront();
            _toolTip.SetToolTip(_extraButton, toolTipMessage);
            _extraButton.Show();
        }

        public void HideExtraButton()
        {
            if (_extraButton != null)
            {
                // Clearing the reference lets the next ShowExtraButton build a fresh button
                // instead of comparing against one that has been removed.
                Controls.Remove(_extraButton);
                _extraButton = null;
            }
        }
    }
}
