/*
 * A link label that opens Url through the shell when clicked. Setting Text also sets Url if none
 * was given yet.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model.Metadata;
using System.Diagnostics;

namespace Dradavex.View.Controls.Custom
{
    public class UrlControl : LinkLabel
    {
        string _url;
        public string Url { get {return _url; } set { _url = value; } }

        public UrlControl()
        {
            TextAlign = ContentAlignment.MiddleLeft;
            this.Size = new Size(100, 20);
        }

        /// <summary>
        /// The new modifier hides the inherited Text, so this setter runs only through a UrlControl
        /// reference.
        /// </summary>
        public new string Text
        {
            get{ return base.Text; }
            set {
                base.Text = value;
                if(_url == null) _url = value;  
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // A null or unresolvable url throws here, before base.OnClick runs.
            System.Diagnostics.Process.Start(_url);
            base.OnClick(e);
        }
    }
}
