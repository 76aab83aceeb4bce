/*
 * Shows a question-mark picture docked left and a link filling the rest, and clicking either opens
 * the named help page in an HtmlForm owned by the containing form. Visibility is worked out once
 * at construction and again each time the page name is set. The link text is filled in only when
 * the control is created outside the designer.
 */
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Internationalization;
using Dradavex.View.Icons;
using Dradavex.View.WinForms;

namespace Dradavex.View.Controls.Custom
{
    /// <summary>
    /// A question mark and a "more information" link that open the help page named by
    /// MoreInformationText. Hidden while no page is named or the help marks are turned off.
    /// </summary>
    public class MoreInfoControl : UserControl
    {
        private readonly PictureBox picQuestion;
        private readonly LinkLabel llblMoreInfo;
        private string _moreInformationText;

        public MoreInfoControl()
        {
            picQuestion = new PictureBox { Image = PngVault.Question_16x16, Size = new Size(18, 18), SizeMode = PictureBoxSizeMode.CenterImage, Dock = DockStyle.Left, Cursor = Cursors.Hand };
            llblMoreInfo = new LinkLabel { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            // Because the picture is added after the link, it takes its left strip first and the
            // link fills whatever width is left.
            Controls.Add(llblMoreInfo);
            Controls.Add(picQuestion);
            BackColor = Color.Transparent;

            picQuestion.Click += (sender, e) => ShowMoreInformation();
            llblMoreInfo.LinkClicked += (sender, e) => ShowMoreInformation();
            UpdateVisibility();
        }

        /// <summary>
        /// The help page's file name, e.g. "guest.list.htm".
        /// </summary>
        public string MoreInformationText
        {
            get { return _moreInformationText; }
            set
            {
                _moreInformationText = value;
                UpdateVisibility();
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // In the designer the translator is not called, so the link keeps its empty text
            // there.
            if (!DesignMode)
                llblMoreInfo.Text = Translator.Get(LabelText.MoreInformation);
        }

        private void UpdateVisibility()
        {
            // In the designer a named page is enough to show the control, whatever the setting
            // says, so it can be laid out.
            Visible = !string.IsNullOrEmpty(_moreInformationText) && (DesignMode || Config.ShowMoreInformationQuestionMarks);
        }

        private void ShowMoreInformation()
        {
            if (string.IsNullOrEmpty(_moreInformationText))
                return;
            new HtmlForm(_moreInformationText).Show(FindForm());
        }
    }
}
