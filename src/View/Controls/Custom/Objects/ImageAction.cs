using System.Drawing;

namespace Dradavex.View.Controls.Custom.Objects
{
    /// <summary>
    /// A small clickable image next to an action, e.g. "as PDF" or "print".
    /// </summary>
    public class ImageAction
    {
        public System.Action ClickAction { get; set; }
        public Image Image { get; set; }
        public string ToolTipText { get; set; }
    }
}
