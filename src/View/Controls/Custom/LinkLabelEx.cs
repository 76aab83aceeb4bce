/*
 * Makes the link label act on the keyboard: Enter or Space raises both Click and MouseClick, so
 * handlers of either event fire.
 */
using System;
using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
    public class LinkLabelEx : LinkLabel
    {
        #region Overrides

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            switch (e.KeyCode)
            {
                case Keys.Enter:
                case Keys.Space:
                    OnClick(EventArgs.Empty);
                    // Synthetic args: no button, zero clicks, at 0,0.
                    OnMouseClick(new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
                    break;
            }
        }

        #endregion
    }
}
