/*
 * Combines a font-name dropdown and an integer size spinner into one control whose properties pass
 * reads and writes straight through to those two inner controls. The constructor builds them
 * before anything else because every property uses them.
 */
using System;
using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
    public partial class FontSelectorControl : UserControl
    {
        #region Properties

        // Some properties to abstract access to the inner usercontrols
        public string SelectedFontName
        {
            get
            {
                // Because of the "as" cast, a non-string dropdown value comes back as null instead
                // of throwing.
                return (ucFontName.Value as String);
            }
            set
            {
                ucFontName.Value = value;
            }
        }

        /// <summary>
        /// The designer sets the spinner's range to 0 through 100.
        /// </summary>
        public int SelectedFontSize
        {
            get
            {
                return ucFontSize.Value;
            }
            set
            {
                ucFontSize.Value = value;
            }
        }

        /// <summary>
        /// Only the name control's label width changes; the size control keeps its designer label
        /// width of 50.
        /// </summary>
        public int LabelWidth
        {
            get
            {
                return (ucFontName.LabelWidth);
            }
            set
            {
                ucFontName.LabelWidth = value;
            }
        }

        public string TextSize
        {
            get
            {
                return (ucFontSize.Text);
            }
            set
            {
                ucFontSize.Text = value;
            }
        }

        public string TextFontName
        {
            get
            {
                return (ucFontName.Text);
            }
            set
            {
                ucFontName.Text = value;
            }
        }

        #endregion

        #region Constructor
        public FontSelectorControl()
        {
            InitializeComponent();
            LoadFonts();
        }

        private void LoadFonts()
        {
        }
        #endregion
    }
}
