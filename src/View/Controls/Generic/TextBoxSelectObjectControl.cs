/*
 * A SelectObjectControl whose child is a read-only text box. The base builds _control through
 * CreateChildControl, then calls the refresh and clear hooks, which show the selected object's
 * short string and keep the object itself in Tag.
 */
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic.Base;
using Dradavex.View.Icons;

namespace Dradavex.View.Controls.Generic
{
    public class TextBoxSelectObjectControl : SelectObjectControl
    {
        public TextBox Control
        {
            // Valid only after CreateChildControl has supplied the TextBox.
            get { return (TextBox) _control; }
        }

        protected override System.Windows.Forms.Control CreateChildControl()
        {
            return new TextBox
                        {
                            ReadOnly = true,
                            TabIndex = 0
                        };
        }

        protected override void RefreshChildControl(BaseObject item)
        {
            Control.Text = item.ToShortString();
            // Tag holds the object so it can be read back from the control.
            Control.Tag = item;

        }

        protected override void ClearChildControl()
        {
            Control.Clear();
            Control.Tag = null;
        }

        protected override Size GetMainActionPictureSize()
        {
            // Slightly smaller than the text box; for example, a 100x20 box gives 98x16.
            return new Size(_control.Width - 2, _control.Height - 4);
        }
    }
}
