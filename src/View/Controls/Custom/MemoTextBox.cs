/*
 * A multi-line text box with a vertical scroll bar and an 8000-character limit, 80 pixels high by
 * default. Once its handle is created it overlays a dim, translated hint label in its lower-right
 * corner, which is shown only while the box is enabled. Value reports empty text as null.
 */
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Internationalization;

namespace Dradavex.View.Controls.Custom
{
    public class MemoTextBox : TextBox
    {
        public MemoTextBox()
            : base()
        {
            ScrollBars = ScrollBars.Vertical;
            Multiline = true;
            MaxLength = 8000;
            Height = 80;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            var labelText = new Label();
            labelText.Text = Translator.Get(LabelText.PressControlEnterForNewLine);
            labelText.ForeColor = Color.DimGray;
            labelText.BackColor = Color.Transparent;
            labelText.AutoSize = true;
            labelText.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            var size = TextRenderer.MeasureText(labelText.Text, labelText.Font);
            // Example: with a width of 300, a height of 80 and a hint measuring 150 by 13, the
            // label sits at (120, 61). The bottom-right anchor then keeps it in that corner when
            // the box resizes.
            labelText.Location = new System.Drawing.Point(Width - size.Width - 30, Height - size.Height - 6);
            labelText.Visible = Enabled;
            Controls.Add(labelText);
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The hint is the first child added in OnCreateControl. Before the control is created
            // there is no child, so nothing is toggled.
            if (Controls.Count > 0)
                Controls[0].Visible = Enabled;
        }

        public string Value
        {
            get { return Text == string.Empty ? null : Text; }
            set { Text = value; }
        }
    }
}
