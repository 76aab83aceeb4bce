/*
 * Edits one Reservation in a Windows Forms panel. RefreshView copies a reservation into labelled
 * fields, SaveView writes the fields back, and ClearView empties them. Date, room and
 * number-of-days handlers keep the end date after the start date and recalculate the rate from the
 * room's rates through Reservation.CalculateRate. The _isCustomRate flag, shared by the rate
 * methods, chooses bold or italic text and the button beside the rate box, and decides whether a
 * recalculation may overwrite the box. Code that writes the rate box turns its change event off
 * first, because any change it reports marks the rate custom, and the last calculation error is
 * kept in the rate box's Tag.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.View;
using Dradavex.View.Icons;

namespace Dradavex.Hope.Controls
{
    /// <summary>
    /// Holds no reservation itself: RefreshView and SaveView each receive the Reservation to read
    /// from or write into, and only the two rate flags and the rate box's Tag persist between
    /// calls.
    /// </summary>
    public class ReservationDetailControl : UserControl
    {
        private IContainer components;
        private Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel ucStartdate;
        private Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel ucEnddate;
        private Dradavex.View.Controls.WithLabel.DropDownSelectObjectWithLabel ucRoom;
        private Dradavex.View.Controls.WithLabel.TextBoxSelectObjectControlWithLabel ucGuest;
        private Dradavex.View.Controls.WithLabel.DropDownSelectObjectWithLabel ucStatus;
        private Dradavex.View.Controls.Custom.SectionHeaderControl ucPaymentHeader;
        private Dradavex.View.Controls.WithLabel.CurrencyUpDownWithLabel ucRate;
        private Dradavex.View.Controls.WithLabel.DropDownSelectObjectWithLabel ucPaymentMethod;
        private Dradavex.View.Controls.WithLabel.TextBoxWithLabel ucCardNumber;
        private Dradavex.View.Controls.WithLabel.TextBoxWithLabel ucCardExpiration;
        private Dradavex.View.Controls.Custom.SectionHeaderControl ucExtraInformationHeader;
        private Dradavex.View.Controls.Custom.MemoTextBox ucExtraInformation;
        private Dradavex.View.Controls.WithLabel.IntegerUpDownWithLabel ucNumberOfDays;
        private Dradavex.View.Controls.WithLabel.DropDownSelectObjectWithLabel ucReferrer;
        private Dradavex.View.Controls.WithLabel.TextBoxWithLabel ucReservationNumber;
        /// <summary>
        /// Set to true by RefreshView when a non-custom reservation's stored rate differs from a
        /// fresh calculation; SaveView reads it to decide whether to write item.IsCustomRate.
        /// </summary>
        private bool _isCalculatedRateDiffers;
        /// <summary>
        /// Whether the rate box holds a user-set rate. It is set only through UpdateCustomRateFlag,
        /// which also restyles the box and its button, and CalculateAndSetRate does not overwrite
        /// the box while it is true.
        /// </summary>
        private bool _isCustomRate;
        
        public ReservationDetailControl()
        {
            InitializeComponent();

            // In the designer only the layout from InitializeComponent is built; the texts,
            // inner-control setup and handlers that reach DBService and FormLoader are skipped.
            if (DesignMode)
            {
                return;
            }

            InitializeControl();
            InitializeTexts();
            InitializeEvents();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: two columns at x 0 and 298, a payment section from y 112 and an
        /// extra-information section from y 210. The bracketed header texts and the label width of
        /// 100 are overwritten later by InitializeTexts and InitializeControl.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Controls are initialized with 'new' they are later disposed by framework")]
        [SuppressMessage("Microsoft.MaintainabilityRules", "SA1514:ElementDocumentationHeaderMustBePrecededByBlankLine", Justification = "Reviewed. Suppression is OK here.")]
        private void InitializeComponent()
        {
            this.ucNumberOfDays = new Dradavex.View.Controls.WithLabel.IntegerUpDownWithLabel();
            this.ucExtraInformation = new Dradavex.View.Controls.Custom.MemoTextBox();
            this.ucExtraInformationHeader = new Dradavex.View.Controls.Custom.SectionHeaderControl();
            this.ucCardExpiration = new Dradavex.View.Controls.WithLabel.TextBoxWithLabel();
            this.ucCardNumber = new Dradavex.View.Controls.WithLabel.TextBoxWithLabel();
            this.ucPaymentMethod = new Dradavex.View.Controls.WithLabel.DropDownSelectObjectWithLabel();
            this.ucRate = new Dradavex.View.Controls.WithLabel.CurrencyUpDownWithLabel();
            this.ucPaymentHeader = new Dradavex.View.Controls.Custom.SectionHeaderControl();
            this.ucGuest = new Dradavex.View.Controls.WithLabel.TextBoxSelectObjectControlWithLabel();
            this.ucRoom = new Dradavex.View.Controls.WithLabel.DropDownSelectObjectWithLabel();
            this.ucEnddate = new Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel();
            this.ucStartdate = new Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel();
            this.ucStatus = new Dradavex.View.Controls.WithLabel.DropDownSelectObjectWithLabel();
            this.ucReferrer = new Dradavex.View.Controls.WithLabel.DropDownSelectObjectWithLabel();
            this.ucReservationNumber = new Dradavex.View.Controls.WithLabel.TextBoxWithLabel();
            this.SuspendLayout();
            // 
            // ucNumberOfDays
            // 
            this.ucNumberOfDays.BackColor = System.Drawing.Color.Transparent;
            this.ucNumberOfDays.IsRequired = false;
            this.ucNumberOfDays.LabelWidth = 100;
            this.ucNumberOfDays.Location = new System.Drawing.Point(298, 28);
            this.ucNumberOfDays.MaximumValue = 9999;
            this.ucNumberOfDays.MinimumValue = 0;
            this.ucNumberOfDays.Name = "ucNumberOfDays";
            this.ucNumberOfDays.OnChangeSetForeColorRed = false;
            this.ucNumberOfDays.PopupText = null;
            this.ucNumberOfDays.Size = new System.Drawing.Size(270, 23);
            this.ucNumberOfDays.TabIndex = 3;
            this.ucNumberOfDays.TabStop = false;
            this.ucNumberOfDays.Value = 0;
            // 
            // ucExtraInformation
            // 
            this.ucExtraInformation.Location = new System.Drawing.Point(0, 252);
            this.ucExtraInformation.MaxLength = 8000;
            this.ucExtraInformation.Multiline = true;
            this.ucExtraInformation.Name = "ucExtraInformation";
            this.ucExtraInformation.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ucExtraInformation.Size = new System.Drawing.Size(590, 80);
            this.ucExtraInformation.TabIndex = 14;
            this.ucExtraInformation.Value = null;
            // 
            // ucExtraInformationHeader
            // 
            this.ucExtraInformationHeader.BackColor = System.Drawing.Color.White;
            this.ucExtraInformationHeader.Color = System.Drawing.SystemColors.ActiveCaption;
            this.ucExtraInformationHeader.Font = new System.Drawing.Font("Georgia", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucExtraInformationHeader.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.ucExtraInformationHeader.IsClickable = false;
            this.ucExtraInformationHeader.Location = new System.Drawing.Point(-1, 210);
            this.ucExtraInformationHeader.MoreInfoText = null;
            this.ucExtraInformationHeader.Name = "ucExtraInformationHeader";
            this.ucExtraInformationHeader.PaddingBottom = 10;
            this.ucExtraInformationHeader.PaddingTop = 5;
            this.ucExtraInformationHeader.Size = new System.Drawing.Size(591, 36);
            this.ucExtraInformationHeader.TabIndex = 13;
            this.ucExtraInformationHeader.TabStop = false;
            this.ucExtraInformationHeader.Text = "[Extra information]";
            // 
            // ucCardExpiration
            // 
            this.ucCardExpiration.BackColor = System.Drawing.Color.Transparent;
            this.ucCardExpiration.IsRequired = false;
            this.ucCardExpiration.LabelWidth = 100;
            this.ucCardExpiration.Location = new System.Drawing.Point(298, 182);
            this.ucCardExpiration.Name = "ucCardExpiration";
            this.ucCardExpiration.OnChangeSetForeColorRed = false;
            this.ucCardExpiration.PopupText = null;
            this.ucCardExpiration.Size = new System.Drawing.Size(270, 25);
            this.ucCardExpiration.TabIndex = 12;
            this.ucCardExpiration.TabStop = false;
            // 
            // ucCardNumber
            // 
            this.ucCardNumber.BackColor = System.Drawing.Color.Transparent;
            this.ucCardNumber.IsRequired = false;
            this.ucCardNumber.LabelWidth = 100;
            this.ucCardNumber.Location = new System.Drawing.Point(0, 182);
            this.ucCardNumber.Name = "ucCardNumber";
            this.ucCardNumber.OnChangeSetForeColorRed = false;
            this.ucCardNumber.PopupText = null;
            this.ucCardNumber.Size = new System.Drawing.Size(270, 25);
            this.ucCardNumber.TabIndex = 11;
            this.ucCardNumber.TabStop = false;
            // 
            // ucPaymentMethod
            // 
            this.ucPaymentMethod.BackColor = System.Drawing.Color.Transparent;
            this.ucPaymentMethod.IsRequired = false;
            this.ucPaymentMethod.LabelWidth = 100;
            this.ucPaymentMethod.Location = new System.Drawing.Point(298, 154);
            this.ucPaymentMethod.Name = "ucPaymentMethod";
            this.ucPaymentMethod.OnChangeSetForeColorRed = false;
            this.ucPaymentMethod.PopupText = null;
            this.ucPaymentMethod.Size = new System.Drawing.Size(292, 25);
            this.ucPaymentMethod.TabIndex = 10;
            this.ucPaymentMethod.TabStop = false;
            // 
            // ucRate
            // 
            this.ucRate.BackColor = System.Drawing.Color.Transparent;
            this.ucRate.IsRequired = false;
            this.ucRate.LabelWidth = 100;
            this.ucRate.Location = new System.Drawing.Point(0, 154);
            this.ucRate.MaximumValue = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.ucRate.MinimumValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ucRate.Name = "ucRate";
            this.ucRate.OnChangeSetForeColorRed = false;
            this.ucRate.PopupText = null;
            this.ucRate.Size = new System.Drawing.Size(270, 25);
            this.ucRate.TabIndex = 9;
            this.ucRate.TabStop = false;
            this.ucRate.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // ucPaymentHeader
            // 
            this.ucPaymentHeader.BackColor = System.Drawing.Color.White;
            this.ucPaymentHeader.Color = System.Drawing.SystemColors.ActiveCaption;
            this.ucPaymentHeader.Font = new System.Drawing.Font("Georgia", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucPaymentHeader.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.ucPaymentHeader.IsClickable = false;
            this.ucPaymentHeader.Location = new System.Drawing.Point(-1, 112);
            this.ucPaymentHeader.MoreInfoText = null;
            this.ucPaymentHeader.Name = "ucPaymentHeader";
            this.ucPaymentHeader.PaddingBottom = 10;
            this.ucPaymentHeader.PaddingTop = 5;
            this.ucPaymentHeader.Size = new System.Drawing.Size(591, 36);
            this.ucPaymentHeader.TabIndex = 8;
            this.ucPaymentHeader.TabStop = false;
            this.ucPaymentHeader.Text = "[Payment]";
            // 
            // ucGuest
            // 
            this.ucGuest.BackColor = System.Drawing.Color.Transparent;
            this.ucGuest.IsRequired = true;
            this.ucGuest.LabelWidth = 100;
            this.ucGuest.Location = new System.Drawing.Point(298, 56);
            this.ucGuest.Name = "ucGuest";
            this.ucGuest.OnChangeSetForeColorRed = false;
            this.ucGuest.PopupText = null;
            this.ucGuest.Size = new System.Drawing.Size(292, 25);
            this.ucGuest.TabIndex = 5;
            this.ucGuest.TabStop = false;
            // 
            // ucRoom
            // 
            this.ucRoom.BackColor = System.Drawing.Color.Transparent;
            this.ucRoom.IsRequired = true;
            this.ucRoom.LabelWidth = 100;
            this.ucRoom.Location = new System.Drawing.Point(0, 56);
            this.ucRoom.Name = "ucRoom";
            this.ucRoom.OnChangeSetForeColorRed = false;
            this.ucRoom.PopupText = null;
            this.ucRoom.Size = new System.Drawing.Size(292, 25);
            this.ucRoom.TabIndex = 4;
            this.ucRoom.TabStop = false;
            // 
            // ucEnddate
            // 
            this.ucEnddate.BackColor = System.Drawing.Color.Transparent;
            this.ucEnddate.IsRequired = true;
            this.ucEnddate.LabelWidth = 100;
            this.ucEnddate.Location = new System.Drawing.Point(298, 0);
            this.ucEnddate.Name = "ucEnddate";
            this.ucEnddate.OnChangeSetForeColorRed = false;
            this.ucEnddate.PopupText = null;
            this.ucEnddate.Size = new System.Drawing.Size(270, 25);
            this.ucEnddate.TabIndex = 1;
            this.ucEnddate.TabStop = false;
            // 
            // ucStartdate
            // 
            this.ucStartdate.BackColor = System.Drawing.Color.Transparent;
            this.ucStartdate.IsRequired = true;
            this.ucStartdate.LabelWidth = 100;
            this.ucStartdate.Location = new System.Drawing.Point(0, 0);
            this.ucStartdate.Name = "ucStartdate";
            this.ucStartdate.OnChangeSetForeColorRed = false;
            this.ucStartdate.PopupText = null;
            this.ucStartdate.Size = new System.Drawing.Size(270, 22);
            this.ucStartdate.TabIndex = 0;
            this.ucStartdate.TabStop = false;
            // 
            // ucStatus
            // 
            this.ucStatus.BackColor = System.Drawing.Color.Transparent;
            this.ucStatus.IsRequired = false;
            this.ucStatus.LabelWidth = 100;
            this.ucStatus.Location = new System.Drawing.Point(0, 84);
            this.ucStatus.Name = "ucStatus";
            this.ucStatus.OnChangeSetForeColorRed = false;
            this.ucStatus.PopupText = null;
            this.ucStatus.Size = new System.Drawing.Size(292, 25);
            this.ucStatus.TabIndex = 6;
            this.ucStatus.TabStop = false;
            // 
            // ucReferrer
            // 
            this.ucReferrer.BackColor = System.Drawing.Color.Transparent;
            this.ucReferrer.IsRequired = false;
            this.ucReferrer.LabelWidth = 100;
            this.ucReferrer.Location = new System.Drawing.Point(298, 84);
            this.ucReferrer.Name = "ucReferrer";
            this.ucReferrer.OnChangeSetForeColorRed = false;
            this.ucReferrer.PopupText = null;
            this.ucReferrer.Size = new System.Drawing.Size(292, 25);
            this.ucReferrer.TabIndex = 7;
            this.ucReferrer.TabStop = false;
            // 
            // ucReservationNumber
            // 
            this.ucReservationNumber.BackColor = System.Drawing.Color.Transparent;
            this.ucReservationNumber.IsRequired = false;
            this.ucReservationNumber.LabelWidth = 100;
            this.ucReservationNumber.Location = new System.Drawing.Point(0, 28);
            this.ucReservationNumber.Name = "ucReservationNumber";
            this.ucReservationNumber.OnChangeSetForeColorRed = true;
            this.ucReservationNumber.PopupText = null;
            this.ucReservationNumber.Size = new System.Drawing.Size(270, 23);
            this.ucReservationNumber.TabIndex = 2;
            this.ucReservationNumber.TabStop = false;
            // 
            // ReservationDetailControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ucReservationNumber);
            this.Controls.Add(this.ucReferrer);
            this.Controls.Add(this.ucNumberOfDays);
            this.Controls.Add(this.ucExtraInformation);
            this.Controls.Add(this.ucExtraInformationHeader);
            this.Controls.Add(this.ucCardExpiration);
            this.Controls.Add(this.ucCardNumber);
            this.Controls.Add(this.ucPaymentMethod);
            this.Controls.Add(this.ucRate);
            this.Controls.Add(this.ucPaymentHeader);
            this.Controls.Add(this.ucGuest);
            this.Controls.Add(this.ucRoom);
            this.Controls.Add(this.ucEnddate);
            this.Controls.Add(this.ucStartdate);
            this.Controls.Add(this.ucStatus);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ReservationDetailControl";
            this.Size = new System.Drawing.Size(591, 358);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void InitializeControl()
        {
            // Room and guest, both marked required in the layout, get no eraser button.
            this.ucRoom.InnerControl.HideEraser = true;
            this.ucGuest.InnerControl.HideEraser = true;
            this.ucRoom.InnerControl.MainAction = Model.Attributes.Type.MainAction.DropDown;
            // The guest box opens a create form as its main action rather than a drop-down; it
            // also gets no GetItems source in InitializeEvents.
            this.ucGuest.InnerControl.MainAction = Model.Attributes.Type.MainAction.Create;
            this.ucPaymentMethod.InnerControl.MainAction = Model.Attributes.Type.MainAction.DropDown;
            this.ucReferrer.InnerControl.MainAction = Model.Attributes.Type.MainAction.DropDown;
            this.ucStatus.InnerControl.MainAction = Model.Attributes.Type.MainAction.DropDown;
            
            // Overrides the designer's label width of 100 for every labelled field.
            this.ucCardExpiration.LabelWidth = 120; 
            this.ucCardNumber.LabelWidth = 120;
            this.ucEnddate.LabelWidth = 120;
            this.ucGuest.LabelWidth = 120;
            this.ucNumberOfDays.LabelWidth = 120;
            this.ucPaymentMethod.LabelWidth = 120;
            this.ucRate.LabelWidth = 120;
            this.ucReferrer.LabelWidth = 120;
            this.ucRoom.LabelWidth = 120;
            this.ucStartdate.LabelWidth = 120;
            this.ucStatus.LabelWidth = 120;
            this.ucReservationNumber.LabelWidth = 120;

            // Help page names handed to the labels' MoreInfoText.
            this.ucReferrer.Label.MoreInfoText = "reservation.referrer.htm";
            this.ucRate.Label.MoreInfoText = "reservation.rate.htm";
            this.ucStatus.Label.MoreInfoText = "reservation.status.htm";
        }

        private void InitializeEvents()
        {
            // Each lookup control gets four callbacks: GetItems loads its list from DBService,
            // SelectItem opens a selection form preset with the current value, CreateItem opens a
            // create form, and ShowItem opens the edit form for an item. The casts expect each
            // control to hold only its own type.
            this.ucStatus.InnerControl.GetItems += () => DBService.Instance.GetAll<ReservationStatuses>();
            this.ucStatus.InnerControl.SelectItem += (f) => FormLoader.ShowSelectionReservationStatus(f, (ReservationStatus)ucStatus.Value);
            this.ucStatus.InnerControl.CreateItem += FormLoader.ShowCreateReservationStatus;
            this.ucStatus.InnerControl.ShowItem += (f, item) => FormLoader.ShowEditReservationStatus(f, (ReservationStatus)item);

            this.ucReferrer.InnerControl.GetItems += () => DBService.Instance.GetAll<Referrers>();
            this.ucReferrer.InnerControl.SelectItem += (f) => FormLoader.ShowSelectionReferrer(f, (Referrer)ucReferrer.Value);
            this.ucReferrer.InnerControl.CreateItem += FormLoader.ShowCreateReferrer;
            this.ucReferrer.InnerControl.ShowItem += (f, item) => FormLoader.ShowEditReferrer(f, (Referrer)item);
            
            this.ucRoom.InnerControl.GetItems += () => DBService.Instance.GetAll<Rooms>();
            this.ucRoom.InnerControl.SelectItem += (f) => FormLoader.ShowSelectionRoom(f, (Room)ucRoom.Value);
            this.ucRoom.InnerControl.CreateItem += FormLoader.ShowCreateRoom;
            this.ucRoom.InnerControl.ShowItem += (f, item) => FormLoader.ShowEditRoom(f, (Room)item);

            // Guest has no GetItems handler, so it is picked through the selection form or created
            // rather than listed.
            this.ucGuest.InnerControl.SelectItem += (f) => FormLoader.ShowSelectionGuest(f, (Guest)ucGuest.Value);
            this.ucGuest.InnerControl.CreateItem += FormLoader.ShowCreateGuest;
            this.ucGuest.InnerControl.ShowItem += (f, item) => FormLoader.ShowEditGuest(f, (Guest)item);

            this.ucPaymentMethod.InnerControl.GetItems += () => DBService.Instance.GetAll<PaymentMethods>();
            this.ucPaymentMethod.InnerControl.SelectItem += (f) => FormLoader.ShowSelectionPaymentMethod(f, (PaymentMethod)ucPaymentMethod.Value);
            this.ucPaymentMethod.InnerControl.CreateItem += FormLoader.ShowCreatePaymentMethod;
            this.ucPaymentMethod.InnerControl.ShowItem += (f, item) => FormLoader.ShowEditPaymentMethod(f, (PaymentMethod)item);
            
            // With no end date, or an end at or before the new start, the end is pushed to the
            // start plus one day and the rate is recalculated at once. For example, a start moved
            // past the end gives a one-night stay. The night count is refreshed in every case.
            this.ucStartdate.ValueChanged += () =>
            {
                if (this.ucStartdate.Value != null && (this.ucEnddate.Value == null || this.ucEnddate.Value <= this.ucStartdate.Value.Value))
                {
                    this.ucEnddate.Value = this.ucStartdate.Value.Value.AddDays(1);
                    CalculateAndSetRate();
                }
                UpdateNumberOfDays();
            };
            this.ucEnddate.ValueChanged += () =>
            {
                // The end date is checked only when both dates are set; an end at or before the
                // start is moved to the start plus one day, so a stay keeps at least one night.
                if (this.ucEnddate.Value != null && this.ucStartdate.Value != null)
                {
                    if (this.ucEnddate.Value <= this.ucStartdate.Value.Value)
                    {
                        this.ucEnddate.Value = this.ucStartdate.Value.Value.AddDays(1);
                        CalculateAndSetRate();
                    }
                }

                UpdateNumberOfDays();
            };
            // Changing the room or returning from the room's edit form recalculates the rate.
            this.ucRoom.ValueChanged += CalculateAndSetRate;
            this.ucRoom.InnerControl.AfterShowItem += CalculateAndSetRate;
            // A typed night count moves the end date when a start exists, so 3 nights gives the
            // start plus 3. With no start but an end, the start is derived backwards instead. With
            // neither date nothing moves, and the rate step stops early.
            this.ucNumberOfDays.ValueChanged += () =>
            {
                if (this.ucStartdate.Value == null)
                {
                    if (this.ucEnddate.Value != null)
                    {
                        this.ucStartdate.Value = this.ucEnddate.Value.Value.AddDays(-ucNumberOfDays.Value);
                    }
                }
                else
                {
                    this.ucEnddate.Value = this.ucStartdate.Value.Value.AddDays(ucNumberOfDays.Value);
                }

                CalculateAndSetRate();
            };

            // Any change the rate box reports counts as a user edit and marks the rate custom. For
            // this reason every programmatic write to the box turns this event off first.
            this.ucRate.ValueChanged += () => UpdateCustomRateFlag(true);

            // Hooks ViewHelper's select/deselect-on-enter behaviour to the editable inner
            // controls; the date pickers and the rate box are not included.
            ViewHelper.HookEventToSelectDeselectOnEnter(ucNumberOfDays.InnerControl);
            ViewHelper.HookEventToSelectDeselectOnEnter(ucCardNumber.InnerControl);
            ViewHelper.HookEventToSelectDeselectOnEnter(ucCardExpiration.InnerControl);
            ViewHelper.HookEventToSelectDeselectOnEnter(ucExtraInformation);
            ViewHelper.HookEventToSelectDeselectOnEnter(ucGuest.InnerControl);
            ViewHelper.HookEventToSelectDeselectOnEnter(ucRoom.InnerControl);
            ViewHelper.HookEventToSelectDeselectOnEnter(ucStatus.InnerControl);
            ViewHelper.HookEventToSelectDeselectOnEnter(ucPaymentMethod.InnerControl);
            ViewHelper.HookEventToSelectDeselectOnEnter(ucReferrer.InnerControl);
        }

        private void InitializeTexts()
        {
            // Labels are looked up under the Reservation type with the keys below.
            Func<string, string> translate = (s) => Translator.Get(typeof(Reservation), s);
            this.ucStartdate.Text = translate("StartDate");
            this.ucEnddate.Text = translate("EndDate");
            this.ucRoom.Text = translate("Room");
            this.ucGuest.Text = translate("Guest");
            this.ucStatus.Text = translate("Status");
            this.ucReferrer.Text = translate("Referrer");
            this.ucNumberOfDays.Text = translate("NumberOfDays");
            this.ucPaymentHeader.Text = translate("Section.Payment");
            this.ucRate.Text = translate("Rate");
            this.ucPaymentMethod.Text = translate("PaymentMethod");
            this.ucCardNumber.Text = translate("CardNumber");
            this.ucCardExpiration.Text = translate("CardExpirationDate");
            this.ucReservationNumber.Text = translate("ReservationNumber");
            this.ucExtraInformationHeader.Text = translate("ExtraInformation");
        }

        /// <summary>
        /// Fills every field from item. The rate box's change event stays off from the first line
        /// to the last, so neither the date and room writes nor the rate write mark the rate
        /// custom. The flag comes only from item.IsCustomRate and the comparison below.
        /// </summary>
        public void RefreshView(Reservation item)
        {
            this.ucRate.DisableValueChangedEvent();

            // DateTime.MinValue stands for "no date". It defaults to today and tomorrow, which
            // counts as exactly 1 night.
            this.ucStartdate.Value = item.StartDate != DateTime.MinValue ? item.StartDate : DateTime.Today;
            this.ucEnddate.Value = item.EndDate != DateTime.MinValue ? item.EndDate : DateTime.Today.AddDays(1);
            this.ucRoom.Value = item.Room;
            this.ucGuest.Value = item.Guest;
            this.ucStatus.Value = item.Status;
            this.ucReferrer.Value = item.Referrer;
            // Recomputed from the dates shown, so a reservation with neither date shows 1 night.
            UpdateNumberOfDays();
            // Applied before the comparison so the rate box's style starts from the stored flag.
            UpdateCustomRateFlag(item.IsCustomRate);

            this.ucRate.DisableValueChangedEvent();
            // A non-custom rate that no longer matches the room's rates is shown as custom, with
            // bold text and the reset button, and is remembered in _isCalculatedRateDiffers. For
            // example, a stored 200 against a calculated 180 keeps 200 in the box.
            if (!item.IsCustomRate && item.Room != null)
            {
                string errorMessage;
                // Uses the item's own dates, not the today/tomorrow defaults shown in the pickers.
                // If the calculation reports an error, the stored rate is shown as it is.
                decimal calculatedRate = Reservation.CalculateRate(item.Room.RoomRates, item.StartDate, item.EndDate, out errorMessage);
                if (string.IsNullOrEmpty(errorMessage))
                {
                    if (calculatedRate != item.Rate)
                    {
                        _isCalculatedRateDiffers = true;
                        UpdateCustomRateFlag(true);
                    }
                }
            }
            // The stored rate is shown in every case (custom, without a room, or not calculable),
            // never the box's old value.
            this.ucRate.Value = item.Rate;
            this.ucRate.EnableValueChangedEvent();

            this.ucPaymentMethod.Value = item.PaymentMethod;
            this.ucCardNumber.Value = item.CardNumber;
            this.ucCardExpiration.Value = item.CardExpirationDate;
            this.ucExtraInformation.Value = item.ExtraInformation;

            // Only a new reservation without a number gets one generated, from the arrival shown
            // (today for a reservation that has no dates yet).
            if (item.IsNew && string.IsNullOrEmpty(item.ReservationNumber))
            {
                this.ucReservationNumber.Value = Reservation.GenerateReservationNumber(this.ucStartdate.Value.Value);
            }
            else
            {
                this.ucReservationNumber.Value = item.ReservationNumber;
            }
            
            this.ucRate.EnableValueChangedEvent();
        }

        /// <summary>
        /// Copies every field back into item and turns empty dates into DateTime.MinValue, the
        /// value RefreshView reads as no date; returns true in every case.
        /// </summary>
        public bool SaveView(Reservation item)
        {
            item.StartDate = this.ucStartdate.Value.HasValue ? this.ucStartdate.Value.Value : DateTime.MinValue;
            item.EndDate = this.ucEnddate.Value.HasValue ? this.ucEnddate.Value.Value : DateTime.MinValue;
            item.Room = (Room)this.ucRoom.Value;
            item.Guest = (Guest)this.ucGuest.Value;
            item.Status = (ReservationStatus)this.ucStatus.Value;
            item.Referrer = (Referrer)this.ucReferrer.Value;
            item.Rate = this.ucRate.Value;
            item.PaymentMethod = (PaymentMethod)this.ucPaymentMethod.Value;
            item.CardNumber = this.ucCardNumber.Value;
            item.CardExpirationDate = this.ucCardExpiration.Value;
            item.ExtraInformation = this.ucExtraInformation.Value;
            item.ReservationNumber = this.ucReservationNumber.Value;
            // When RefreshView marked the rate custom only because of a mismatch, and item is
            // neither dirty nor already custom, the stored IsCustomRate is left as it was instead
            // of being written as true.
            if (item.IsDirty || item.IsCustomRate || !_isCalculatedRateDiffers)
            {
                item.IsCustomRate = _isCustomRate;
            }

            return true;
        }

        /// <summary>
        /// Empties every field and resets the rate to a calculated 0; returns true in every case.
        /// </summary>
        public bool ClearView()
        {
            this.ucStartdate.Value = null;
            this.ucEnddate.Value = null;
            this.ucRoom.Value = null;
            this.ucGuest.Value = null;
            this.ucStatus.Value = null;
            this.ucReferrer.Value = null;
            this.ucNumberOfDays.Value = 0;
            UpdateCustomRateFlag(false);
            // Events are off so the cleared rate is not marked custom again.
            this.ucRate.DisableValueChangedEvent();
            this.ucRate.Value = 0;
            this.ucRate.EnableValueChangedEvent();
            this.ucPaymentMethod.Value = null;
            this.ucCardNumber.Value = string.Empty;
            this.ucCardExpiration.Value = string.Empty;
            this.ucExtraInformation.Value = string.Empty;
            this.ucReservationNumber.Value = string.Empty;
            return true;
        }

        /// <summary>
        /// Action of the button beside a custom rate: clears the custom flag and recalculates, so
        /// the box takes the room's rate. If an error is then left in the Tag, the previous flag is
        /// restored and the warning is shown, so the user's rate stays.
        /// </summary>
        private void ResetUserRate()
        {
            bool oldIsCustomRate = _isCustomRate;
            UpdateCustomRateFlag(false);
            CalculateAndSetRate();
            if (!string.IsNullOrEmpty(this.ucRate.Tag as string))
            {
                UpdateCustomRateFlag(oldIsCustomRate);
                ShowCalculatedRateErrorMessage();
            }
        }

        /// <summary>
        /// Shows the last calculation error, kept in the rate box's Tag, as a warning.
        /// </summary>
        private void ShowCalculatedRateErrorMessage()
        {
            MessageBox.Show(this, this.ucRate.Tag as string, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// The night count is enabled when at least one date is set. With both dates set, the
        /// minimum is 1 and the value is the whole days between them, truncated, so a gap of 2.5
        /// days gives 2; otherwise both are 0.
        /// </summary>
        private void UpdateNumberOfDays()
        {
            this.ucNumberOfDays.Enabled = this.ucEnddate.Value.HasValue || this.ucStartdate.Value.HasValue;

            if (this.ucEnddate.Value == null || this.ucStartdate.Value == null)
            {
                this.ucNumberOfDays.MinimumValue = 0;
                this.ucNumberOfDays.Value = 0;
            }
            else
            {
                this.ucNumberOfDays.MinimumValue = 1;
                this.ucNumberOfDays.Value = (int)(this.ucEnddate.Value.Value - this.ucStartdate.Value.Value).TotalDays;
            }
        }

        /// <summary>
        /// Only place that sets _isCustomRate: bold text marks a custom rate and italic a
        /// calculated one, and then the extra button is refreshed.
        /// </summary>
        private void UpdateCustomRateFlag(bool isCustomRate)
        {
            _isCustomRate = isCustomRate;

            if (_isCustomRate)
            {
                this.ucRate.Font = new Font(this.ucRate.Font, FontStyle.Bold);
            }
            else
            {
                this.ucRate.Font = new Font(this.ucRate.Font, FontStyle.Italic);
            }

            UpdateRateIcon();
        }

        /// <summary>
        /// Picks the button beside the rate. A custom rate gets a calculator that runs
        /// ResetUserRate. Otherwise a non-automatic calculator shows the error held in the Tag.
        /// With no error, no button is shown. A custom rate never shows the error icon.
        /// </summary>
        private void UpdateRateIcon()
        {
            if (_isCustomRate)
            {
                this.ucRate.InnerControl.ShowExtraButton(PngVault.Calculator_16x16, ResetUserRate, Translator.Get(LabelText.RemoveCustomRate));
            }
            else if (!string.IsNullOrEmpty(this.ucRate.Tag as string))
            {
                this.ucRate.InnerControl.ShowExtraButton(PngVault.Calculator_NotAutomatic_16x16, ShowCalculatedRateErrorMessage, (string)this.ucRate.Tag);
            }
            else
            {
                this.ucRate.InnerControl.HideExtraButton();
            }
        }

        /// <summary>
        /// Recalculates only when start, end and room are all set; otherwise nothing changes, the
        /// Tag included.
        /// </summary>
        private void CalculateAndSetRate()
        {
            if (this.ucStartdate.Value == null)
            {
                return;
            }

            if (this.ucEnddate.Value == null)
            {
                return;
            }

            if (this.ucRoom.Value == null)
            {
                return;
            }

            string errorMessage;
            var rate = Reservation.CalculateRate(((Room)this.ucRoom.Value).RoomRates, this.ucStartdate.Value.Value, this.ucEnddate.Value.Value, out errorMessage);
            // The error text, empty on success, is kept for UpdateRateIcon, ResetUserRate and the
            // warning box.
            this.ucRate.Tag = errorMessage;
            // A custom rate or a failed calculation leaves the box's value untouched; only the
            // icon is updated.
            if (!_isCustomRate && string.IsNullOrEmpty(errorMessage))
            {
                this.ucRate.DisableValueChangedEvent();
                this.ucRate.Value = rate;
                this.ucRate.EnableValueChangedEvent();
            }

            UpdateRateIcon();
        }
    }
}
