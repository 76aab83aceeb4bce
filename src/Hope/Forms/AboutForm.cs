/*
 * Shows the program version and the license text, and rates that text as valid, invalid or over
 * its room limit. The text box is loaded with the stored license and rechecked on every edit. Each
 * check parses the license, compares its room limit with the number of rooms in the database, and
 * sets the text and colour of the status label. A license is written back to storage only when it
 * is valid and within its room limit.
 */
using System;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.Security;
using Dradavex.View.Controls.Generic;
using Dradavex.View.Icons;
using Dradavex.View.WinForms;
using Dradavex.View.WinForms.Objects;

namespace Dradavex.Hope.Forms
{
    public partial class AboutForm : FormBase
    {
        /// <summary>
        /// Outcome of a license check; each value picks the text and colour of the status label.
        /// </summary>
        private enum LicenseState
        {
            Valid
            , Invalid
            , OverMaxRooms
        }

    #region Initialisation
        public AboutForm()
        {
            this.InitializeComponent();
        }

        #region Overrides

        protected override void InitializeForm()
        {
            this.Icon = IcoVault.Altavex_16x16;
            this.txtLicenseFile.Text = Security.Security.LicenseText;
            this.CheckLicense();
        }

        protected override void InitializeEvents()
        {
            this.btnClose.Click += delegate { this.Close(); };
            // Every change to the text, down to each keystroke, reruns the check, so a pasted
            // license is judged and saved at once.
            this.txtLicenseFile.TextChanged += ( sender , e ) =>
            {
                this.CheckLicense();
            };
            this.picLogo.Click += ( sender, e ) =>
            {
                WebHelper.LaunchBrowser( "http://www.vendor.example/" );
            };
        }

        protected override void InitializeTexts()
        {
            this.btnClose.Text = Translator.Get( ButtonText.Close );
            this.Text = Translator.Get( CustomFormText.AboutForm , "Title" );
        }

        protected override void InitializeColors()
        {
            this._backGradient = Gradient.CreateGradient( Gradient.GradientType.Default );
        }
        #endregion
    #endregion

    #region Form

        protected override bool RefreshView()
        {
            // The translated version text is a format string, filled with the version string from
            // the reflection helper.
            this.lblVersion.Text = string.Format( Translator.Get( CustomFormText.AboutForm , "Version" ) ,  ReflectionHelper.GetVersionAsString() );
            return true;
        }

        protected override bool CloseView()
        {
            return true;
        }

    #endregion

    #region Private Methods

        private void UpdateGuiForLicense( LicenseState licenseState )
        {
            if ( licenseState == LicenseState.Valid )
            {
                this.lblLicense.Text = Translator.Get( CustomFormText.AboutForm , "ValidLicense" );
                this.lblLicense.ForeColor = System.Drawing.Color.Green;
            }
            else if ( licenseState == LicenseState.OverMaxRooms )
            {
                this.lblLicense.Text = string.Format( Translator.Get( CustomFormText.AboutForm , "InvalidLicenseOverMaxRooms" ) );
                this.lblLicense.ForeColor = System.Drawing.Color.Red;
            }
            else if ( licenseState == LicenseState.Invalid )
            {
                // The invalid-license message is formatted with the number of trial days
                // remaining.
                this.lblLicense.Text = string.Format( Translator.Get( CustomFormText.AboutForm , "InvalidLicense" ) , Trial.GetNumberOfTrialDaysRemaining() );
                this.lblLicense.ForeColor = System.Drawing.Color.Red;
            }
        }

        private void CheckLicense()
        {
            if ( Security.Security.IsValidLicense( this.txtLicenseFile.Text ) )
            {
                AltavexLicense license = new Security.AltavexLicense( this.txtLicenseFile.Text );
                int currentRooms = DBService.Instance.GetCount<Room>();

                // Only a room count strictly above the limit fails: with MaxRooms 10, ten rooms
                // give Valid and eleven give OverMaxRooms.
                if ( license.MaxRooms < currentRooms )
                {
                    this.UpdateGuiForLicense( LicenseState.OverMaxRooms );
                }
                else
                {
                    this.UpdateGuiForLicense( LicenseState.Valid );
                    // Only a license within its room limit is saved; invalid or over-limit text
                    // leaves the stored file as it is.
                    Security.Security.SaveLicenseFile( this.txtLicenseFile.Text );
                }
            }
            else
            {
                this.UpdateGuiForLicense( LicenseState.Invalid );
            }
        }



    #endregion
    }
}
