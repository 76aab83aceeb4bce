#region Using
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.View.WinForms;
#endregion

namespace Dradavex.Hope.Forms {
  /// <summary>
  /// Welcome form
  /// </summary>
  public partial class WelcomeForm : FormBase {
    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    public WelcomeForm() {
      InitializeComponent();
    }
    #endregion

    #region Form Methodes
    /// <summary>
    /// Initialize the colors for the controls on the form.
    /// </summary>
    protected override void InitializeColors() {}
    /// <summary>
    /// Initialize all the events handlers from the controls.
    /// </summary>
    protected override void InitializeEvents() {
      // btnClose is also the form's CancelButton, so Escape closes the form the same way.
      btnClose.Click += delegate(object sender, EventArgs e) {
        Close();
      };
      llblCreateRoom.Click += delegate(object sender, EventArgs e) {
        FormLoader.ShowCreateRoom(this);
        // Refresh afterwards so the room count and its red warning reflect any room created in the
        // dialog.
        RefreshView();
      };
      chkShowWelcomeNextTime.CheckedChanged += delegate(object sender, EventArgs e) {
        Config.WelcomeFormShowOnNextStart = chkShowWelcomeNextTime.Checked;
      };
      llblUrlContactUs.Click += delegate(object sender, EventArgs e) {
        WebHelper.LaunchBrowser("http://www.planner.example/aboutus.aspx");
      };
      chkShowWelcomeNextTime.CheckedChanged += delegate(object sender, EventArgs e) { Config.WelcomeFormShowOnNextStart = chkShowWelcomeNextTime.Checked; };
      // Re-applies all texts so the form follows a language switch without being reopened, until
      // the form is disposed.
      Action<Language> languageChanged = delegate(Language language) {
        InitializeTexts();
      };
      Languages.Instance.LanguageChanged += languageChanged;
      Disposed += delegate { Languages.Instance.LanguageChanged -= languageChanged; };
   }
    /// <summary>
    /// Do everything at the form initialize
    /// </summary>
    protected override void InitializeForm() {
      Languages.Instance.CreateDropDownLanguages(ddLanguages);
    }
    /// <summary>
    /// Set all controls their texts
    /// </summary>
    protected override void InitializeTexts() {
      btnClose.Text = Translator.Get(ButtonText.Close);
      Text = Translator.Get(CustomFormText.WelcomeForm, "Title");
      chkShowWelcomeNextTime.Text = Translator.Get(CustomFormText.WelcomeForm, "ShowOnNextStart");
      lblWelcomeToAltavex.Text = Translator.Get(CustomFormText.WelcomeForm, "WelcomeToAltavex");
      lblArrivingTodayLabel.Text = Translator.Get(CustomFormText.WelcomeForm, "ArrivingToday");
      lblCheckingOutTodayLabel.Text = Translator.Get(CustomFormText.WelcomeForm, "CheckingOutToday");
      lblNumberOfRoomsLabel.Text = Translator.Get(CustomFormText.WelcomeForm, "NumberOfRooms");
      lblLanguage.Text = Translator.Get(CustomFormText.WelcomeForm, "Language");
      lblDropUsAnEmail.Text = Translator.Get(CustomFormText.WelcomeForm, "DropUsAnEmail");
      llblCreateRoom.Text = Translator.Get(CustomFormText.WelcomeForm, "CreateRoom");
      grpInformation.Text = Translator.Get(CustomFormText.WelcomeForm, "Information");
    }
    #endregion

    #region View Methods
    /// <summary>
    /// Refresh the view data and the view on the form.
    /// </summary>
    /// <returns>Result of the refresh.</returns>
    protected override bool RefreshView() {
      int numberOfRooms = DBService.Instance.GetRoomCount();
      lblNumberOfRooms.Text = numberOfRooms.ToString();
      // With no rooms, the count and the create link turn red; the else branch turns both back to
      // black once a room exists.
      if (numberOfRooms == 0) {
        lblNumberOfRooms.ForeColor = Color.Red;
        llblCreateRoom.ForeColor = Color.Red;
      } else {
        lblNumberOfRooms.ForeColor = Color.Black;
        llblCreateRoom.ForeColor = Color.Black;
      }

      // Assigning Checked raises CheckedChanged, whose handlers write this same value back to
      // Config.
      chkShowWelcomeNextTime.Checked = Config.WelcomeFormShowOnNextStart;
      // The items come from CreateDropDownLanguages in InitializeForm.
      ddLanguages.SelectedItem = Translator.Active.ActiveLanguage;
      Guests guestsArrivingToday = DBService.Instance.GetGuestsCheckingInOn(DateTime.Now);
      Guests guestsCheckingOutToday = DBService.Instance.GetGuestsCheckingOutOn(DateTime.Now);
      lblArrivingToday.Text = guestsArrivingToday.ToString(',');
      lblCheckingOutToday.Text = guestsCheckingOutToday.ToString(',');
      return true;
    }
    /// <summary>
    /// Prepare all resources for close.
    /// </summary>
    /// <returns>Is closing succeeded or not.</returns>
    protected override bool CloseView() {
      // Nothing to release; returning true lets the close go ahead.
      return true;
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Clean all resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      // components stays null when the designer created no container-held components.
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
  }
}
