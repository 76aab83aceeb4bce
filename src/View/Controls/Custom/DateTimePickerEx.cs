/*
 * Extends the WinForms date picker so it can hold no date. An empty value is stored as MinDate in
 * the base control and shown through a blank custom format. _hideValue records whether the picker
 * is empty. SetFormat switches between the blank format and the date format, and the ValueChanged
 * handler works out emptiness again from the base value. An optional eraser icon clears the date.
 * On Windows 2000 and XP only, a calendar icon opens a month-calendar popup, and its selection is
 * written back through Value when the popup hides.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Model;
using Dradavex.View.Controls.Popup;
using Dradavex.View.Controls.Popup.Controls;
using Dradavex.View.Icons;

namespace Dradavex.View.Controls.Custom
{
    public class DateTimePickerEx : DateTimePicker
    {
        /// <summary>
        /// True while the picker is empty, in which case base.Value holds MinDate.
        /// </summary>
        private bool _hideValue = true;
        private bool _allowNull;
        private PopupForm<MonthCalendarPopupControl> _popup;
        private PictureBox _deleteValueImage;
        private bool _showDeleteIcon;

        public bool AllowNull
        {
            get { return _allowNull; }
            set { _allowNull = value; SetFormat(); }
        }

        public bool ShowDeleteIcon
        {
            get
            {
                return _showDeleteIcon;
            }
            set
            {
                _showDeleteIcon = value;

                if (_showDeleteIcon)
                {
                    InitializeDeleteValueImage();
                }

                HideShowDeleteIcon();
            }
        }
        
        public new DateTime? Value
        {
            get
            {
                // Null is returned only when the picker is empty and AllowNull is set; with
                // AllowNull off, an empty picker reports MinDate.
                return _hideValue && AllowNull ? null : (DateTime?) base.Value;
            }
            set
            {
                var baseValue = base.Value;

                // Setting the date it already shows does nothing, so the format is not reset.
                if (value != null && baseValue == value)
                    return;

                // Clearing a picker that is already empty does nothing.
                if (_hideValue && value == null)
                    return;

                if (AllowNull)
                {
                    // A date before MinDate counts as empty instead of reaching base.Value, which
                    // rejects dates below MinDate.
                    if (value == null || value < MinDate)
                    {
                        _hideValue = true;
                        value = null;
                    }
                    else
                    {
                        _hideValue = false;
                    }
                }
                else
                {
                    _hideValue = false;
                }

                SetFormat();
                // Null is stored as MinDate, the marker for an empty picker.
                base.Value = value ?? MinDate;
            }
        }

        public DateTimePickerEx()
        {
            Format = DateTimePickerFormat.Custom;
            // A new picker is empty, held as MinDate like any cleared one, so a date picked in the
            // drop-down, today's too, is a change.
            base.Value = MinDate;
            AllowNull = true;
            _hideValue = true;

            SetFormat();

            InitializePopupIcon();
        }
        
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Subscribed here so dates picked in the native drop-down also update emptiness; any
            // value other than MinDate shows the date and may reveal the eraser.
            ValueChanged += delegate
            {
                _hideValue = base.Value == MinDate;
                SetFormat();

                if (_deleteValueImage != null)
                {
                    HideShowDeleteIcon();
                }
            };
        }

        private void HideShowDeleteIcon()
        {
            if (_deleteValueImage == null)
                return;

            // The eraser is visible only while a date is shown and the icon is enabled;
            // BringToFront keeps it above the other child controls.
            if (!_hideValue && _showDeleteIcon)
            {
                _deleteValueImage.BringToFront();
                _deleteValueImage.Show();
            }
            else
            {
                _deleteValueImage.Hide();
            }
        }

        private void InitializeDeleteValueImage()
        {
            // Placed 47 px from the right edge and anchored right and top, so it keeps that offset
            // when the picker is resized; a click clears the date through Value.
            _deleteValueImage = ImageHelper.CreatePictureBox(PngVault.Eraser_Small, new Point(Width - 47, 3), delegate
            {
                Value = null;
            });

            _deleteValueImage.Anchor = AnchorStyles.Right | AnchorStyles.Top;

            Controls.Add(_deleteValueImage);
        }

        private void InitializePopupIcon()
        {
            // The calendar icon is added only on Windows 2000 and XP.
            if (OSInfo.OsType != OSType.Windows2000 && OSInfo.OsType != OSType.WindowsXp)
                return;

            var iconPicBox = new PictureBox
            {
                Cursor = Cursors.Hand,
                Image = PngVault.Calendar,
                Size = new Size(17, 16),
                Dock = DockStyle.Right,
                SizeMode = PictureBoxSizeMode.CenterImage,
                TabIndex = 1,
                TabStop = false
            };

            Controls.Add(iconPicBox);

            iconPicBox.Click += (sender, e) => ShowPopup();   
        }

        private void SetFormat()
        {
            // The date format is used whenever a date is shown or nulls are not allowed; for
            // example, the long pattern "dddd d MMMM yyyy" becomes "d MMMM yyyy".
            if (!_hideValue || !AllowNull)
            {
                string format = DateTimeFormatInfo.CurrentInfo.LongDatePattern;

                format = format.Replace(" dddd", "");
                format = format.Replace("dddd ", "");

                CustomFormat = format.Trim();
            }
            else
            {
                // A single space renders an empty field.
                CustomFormat = " ";
            }
        }


        private void ShowPopup()
        {
            // The popup is built once, on first use; when it hides, its selection start becomes
            // the new Value.
            if (_popup == null)
            {
                _popup = new PopupForm<MonthCalendarPopupControl>(this);
                _popup.InnerControl.MaxSelectionCount = 1;
                _popup.PopupHidden += () => Value = _popup.InnerControl.SelectionStart;
            }

            // Selection starts at the current date, or at today when the picker is empty.
            _popup.InnerControl.SelectionRange = new SelectionRange(Value ?? DateTime.Now, Value ?? DateTime.Now);
            _popup.ShowPopup();   
        }
    }
}
