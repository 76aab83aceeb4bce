/*
 * Builds hidden picture boxes that show an image centered and are anchored to all four sides of
 * their parent. A box can also run an action on left clicks. The shorter overload sizes the box to
 * the image's own width and height.
 */
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model;
using Control = System.Windows.Forms.Control;

namespace Dradavex.View.Icons
{
    public static class ImageHelper
    {
        public static PictureBox CreatePictureBox(Image image, Point location, EmptyEventHandler leftClickAction)
        {
            return CreatePictureBox(image, location, new Size(image.Width, image.Height), leftClickAction);
        }

        public static PictureBox CreatePictureBox(Image image, Point location, Size size, EmptyEventHandler leftClickAction)
        {
            var pb = new PictureBox
            {
                Image = image,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Size = size,
                Location = location,
                SizeMode = PictureBoxSizeMode.CenterImage
            };
            // With no action the box keeps the default cursor and ignores clicks. Otherwise the
            // hand cursor is shown and only left clicks run the action.
            if (leftClickAction != null)
            {
                pb.Cursor = Cursors.Hand;
                pb.MouseClick += (sender, e) =>
                {
                    if (e.Button == MouseButtons.Left)
                        leftClickAction();
                };
            }
            // Returned hidden, so the caller must call Show before the box appears.
            pb.Hide();
            return pb;
        }
    }
}
