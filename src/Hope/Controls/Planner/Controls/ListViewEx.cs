using System.Drawing;
using System.Windows.Forms;

namespace Dradavex.Hope.Controls.Planner.Controls
{
    //Overide the DrawItem method for nicer definition of items in listview.
    public class ListViewEx : ListView
    {
        /// <summary>
        /// OwnerDraw must be set, or DrawItem is never raised.
        /// </summary>
        public ListViewEx()
        {
            // Set OwnerDraw to true!
            OwnerDraw = true;
            DrawItem += lv_DrawItem;
        }

        // Handle the DrawItem event!!
        private void lv_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Only the item text is drawn; sub-items and images are not painted.
            Rectangle r = e.Bounds;
            // Draw the background and text for a selected item.
            if (e.Item.Selected)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, r);
                e.Graphics.DrawString(e.Item.Text, Font, SystemBrushes.HighlightText, r);
            }
            else // Draw the background for an unselected item.
            {
                // The brushes made here are not disposed.
                e.Graphics.FillRectangle(new SolidBrush(BackColor), r);
                e.Graphics.DrawString(e.Item.Text, Font, new SolidBrush(ForeColor), r);
            }

            // Draw the focus rectangle for the focused item.
            if (e.Item.Focused && Focused)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, r);
            }
        }
    }
}
