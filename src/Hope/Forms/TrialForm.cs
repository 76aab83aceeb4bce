/*
 * Shows a trial notice with the days left, or a trial-over text when none remain. Clicking the buy
 * link or the text opens the purchase page in a browser. The license-key link opens the about form
 * through FormLoader and then closes this form. Continue just closes it.
 */
using System.Windows.Forms;

using Dradavex.Common;
using Dradavex.Security;
using Dradavex.Internationalization;
using Dradavex.View.WinForms;

namespace Dradavex.Hope.Forms
{
	public partial class TrialForm : FormBase
	{
		public TrialForm()
		{
			InitializeComponent();
		}

		protected override void InitializeForm()
		{
			
		}

		protected override void InitializeEvents()
		{
			btnContinue.Click += (s,e) => this.Close();
            llblBuyProgram.Click += (sender, e) => LaunchBrowserOnBuyNow();
            lblText.Click += (sender, e) => LaunchBrowserOnBuyNow();
            // The about form is shown before this form closes, with this form passed as its owner.
            llblEnterLicenseKey.Click += (sender, e) =>
                {
                    FormLoader.ShowAbout(this);
                    Close();
                };
		}

		protected override void InitializeTexts()
		{
            btnContinue.Text = Translator.Get(ButtonText.Continue);
			
			this.Text = Translator.Get(CustomFormText.TrialForm, "Title");
            llblBuyProgram.Text = Translator.Get(CustomFormText.TrialForm, "BuyNow");
            llblEnterLicenseKey.Text = Translator.Get(CustomFormText.TrialForm, "EnterLicenseKey");
            
            var daysLeft = Dradavex.Security.Trial.GetNumberOfTrialDaysRemaining();
            
            // The day count is nullable. Null, zero or a negative count all show the trial-over
            // text. A count of 5 is formatted into the running-in-trial text.
            if (daysLeft != null && daysLeft > 0)
			    lblText.Text = string.Format(Translator.Get(CustomFormText.TrialForm, "RunningInTrialMode"), daysLeft.Value);
            else
                lblText.Text = Translator.Get(CustomFormText.TrialForm, "RunningInTrialOverMode");
		}
        
		protected override void InitializeColors()
		{
			// Sets the inherited background gradient, running from LightSteelBlue to White.
			_backGradient = new Dradavex.View.WinForms.Objects.Gradient(
				System.Drawing.Color.LightSteelBlue,
				System.Drawing.Color.White,
				45f
			);
		}
		
		protected override bool RefreshView()
		{
			return true;
		}
		
		protected override bool CloseView()
		{
			return true;
		}

        private void LaunchBrowserOnBuyNow()
        {
            WebHelper.LaunchBrowser("http://www.vendor.example/buynow.aspx");
        }
	}
}
