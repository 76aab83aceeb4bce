/*
 * Filter panel for reservation lists, with From and Until date pickers, a room drop-down and a
 * guest selector. GetResults passes their current values to DBService.GetReservations. The three
 * Initialize overrides first run their base versions, then set the default dates, connect the
 * selector callbacks and load the labels. ItemAdd, ItemEdit and ItemDelete each open a reservation
 * form or delete through DBService, then call RefreshView so the results are queried again.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic.Base;

#endregion

namespace Dradavex.Hope.Controls.Filters
{
    public class ReservationFilterDetailControl : DetailFilterControlBase
    {


        #region Control declarations

        private IContainer components;
        private View.Controls.WithLabel.DropDownSelectObjectWithLabel ucRoom;
        private View.Controls.WithLabel.TextBoxSelectObjectControlWithLabel ucGuest;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// pnlFromMain and pnlUntilMain each hold a date picker and a 19-pixel panel docked right,
        /// which keeps the picker short of the cell's right edge.
        /// </summary>
        private Panel pnlUntilMain;
        private Panel pnlUntilRight;
        private View.Controls.WithLabel.DateTimePickerWithLabel dtUntilDate;
        private Panel pnlFromMain;
        private View.Controls.WithLabel.DateTimePickerWithLabel dtFromDate;
        private Panel pnlFromRight;

        #endregion

        public override Type BaseObjectType
        {
            get { return typeof(Reservation); }
        }


        public ReservationFilterDetailControl()
        {
            InitializeComponent();
        }

        protected override void InitializeControl()
        {
            base.InitializeControl();

            this.dtFromDate.InnerControl.ShowDeleteIcon = true;
            this.dtUntilDate.InnerControl.ShowDeleteIcon = true;

            // Defaults to the whole current month: From is day 1 and Until is the day DaysInMonth
            // returns, so a 30-day month gives day 1 to day 30 and a leap-year February gives day
            // 1 to day 29, both at midnight.
            this.dtFromDate.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            this.dtUntilDate.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));

            this.dtFromDate.Focus();
        }

        protected override void InitializeEvents()
        {
            base.InitializeEvents();

            // The callback receives the owning form and passes it, with the current guest cast
            // from Value, to FormLoader; whatever that returns goes back to the selector.
            this.ucGuest.InnerControl.SelectItem += delegate(Form f)
                                                                 {
                                                                     return
                                                                         FormLoader.ShowSelectionGuest(f, (Guest)ucGuest.Value);
                                                                 };

            // The room list is filled on demand with every Rooms record, and its SelectItem
            // callback works like the guest one, using the current room.
            this.ucRoom.InnerControl.GetItems += delegate { return DBService.Instance.GetAll<Rooms>(); };

            this.ucRoom.InnerControl.SelectItem += delegate(Form f)
                                                                {
                                                                    return
                                                                        FormLoader.ShowSelectionRoom(f, (Room)ucRoom.Value);
                                                                };
        }

        protected override void InitializeTexts()
        {
            base.InitializeTexts();

            this._controlText = ControlText.ReservationFilter;

            this.dtFromDate.Text = GetText("From");
            this.dtUntilDate.Text = GetText("Until");
            this.ucRoom.Text = GetText("Room");
            this.ucGuest.Text = GetText("Guest");
        }

        /// <summary>
        /// Matches the key exactly and case-sensitively; any other key, including null, gives null,
        /// and room and guest are not exposed here.
        /// </summary>
        public override object GetValue(string key)
        {
            switch (key)
            {
                case "startdate":
                    return this.dtFromDate.Value;

                case "enddate":
                    return this.dtUntilDate.Value;
            }

            return null;
        }

        #region Overrides of GenericViewControlBase

        public override void ItemAdd()
        {
            // FindForm supplies the containing form as owner; the refresh runs whether or not
            // anything was created.
            FormLoader.ShowCreateReservation(FindForm());
            RefreshView();
        }

        public override void ItemEdit(BaseObject item)
        {
            FormLoader.ShowEditReservation(FindForm(), (Reservation)item);
            RefreshView();
        }

        public override void ItemDelete(BaseObject item)
        {
            // Deletes immediately, with no prompt in this method, then reloads the list.
            DBService.Instance.Delete((Reservation)item);
            RefreshView();
        }

        #endregion

        protected override BaseObjectCollection GetResults()
        {
            // Both date bounds are always passed; room and guest are the selectors' current values
            // cast to Room and Guest.
            return DBService.Instance.GetReservations(dtFromDate.Value, dtUntilDate.Value, (Room) ucRoom.Value, (Guest) ucGuest.Value);
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucRoom = new View.Controls.WithLabel.DropDownSelectObjectWithLabel();
            this.ucGuest = new View.Controls.WithLabel.TextBoxSelectObjectControlWithLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlUntilMain = new System.Windows.Forms.Panel();
            this.dtUntilDate = new Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel();
            this.pnlUntilRight = new System.Windows.Forms.Panel();
            this.pnlFromMain = new System.Windows.Forms.Panel();
            this.dtFromDate = new Dradavex.View.Controls.WithLabel.DateTimePickerWithLabel();
            this.pnlFromRight = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlUntilMain.SuspendLayout();
            this.pnlFromMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucRoom
            // 
            this.ucRoom.BackColor = System.Drawing.Color.Transparent;
            this.ucRoom.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucRoom.IsRequired = false;
            this.ucRoom.LabelWidth = 100;
            this.ucRoom.Location = new System.Drawing.Point(0, 29);
            this.ucRoom.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ucRoom.Name = "ucRoom";
            this.ucRoom.OnChangeSetForeColorRed = false;
            this.ucRoom.Size = new System.Drawing.Size(318, 20);
            this.ucRoom.TabIndex = 2;
            this.ucRoom.TabStop = false;
            // 
            // ucGuest
            // 
            this.ucGuest.BackColor = System.Drawing.Color.Transparent;
            this.ucGuest.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucGuest.IsRequired = false;
            this.ucGuest.LabelWidth = 100;
            this.ucGuest.Location = new System.Drawing.Point(323, 29);
            this.ucGuest.Margin = new System.Windows.Forms.Padding(5, 3, 0, 0);
            this.ucGuest.Name = "ucGuest";
            this.ucGuest.OnChangeSetForeColorRed = false;
            this.ucGuest.Size = new System.Drawing.Size(314, 20);
            this.ucGuest.TabIndex = 0;
            this.ucGuest.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.ucGuest, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.ucRoom, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnlUntilMain, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlFromMain, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(637, 49);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pnlUntilMain
            // 
            this.pnlUntilMain.Controls.Add(this.dtUntilDate);
            this.pnlUntilMain.Controls.Add(this.pnlUntilRight);
            this.pnlUntilMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlUntilMain.Location = new System.Drawing.Point(323, 3);
            this.pnlUntilMain.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.pnlUntilMain.Name = "pnlUntilMain";
            this.pnlUntilMain.Size = new System.Drawing.Size(311, 20);
            this.pnlUntilMain.TabIndex = 4;
            // 
            // dtUntilDate
            // 
            this.dtUntilDate.BackColor = System.Drawing.Color.Transparent;
            this.dtUntilDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.dtUntilDate.IsRequired = false;
            this.dtUntilDate.LabelWidth = 100;
            this.dtUntilDate.Location = new System.Drawing.Point(0, 0);
            this.dtUntilDate.Margin = new System.Windows.Forms.Padding(5, 3, 0, 0);
            this.dtUntilDate.Name = "dtUntilDate";
            this.dtUntilDate.OnChangeSetForeColorRed = false;
            this.dtUntilDate.Size = new System.Drawing.Size(292, 20);
            this.dtUntilDate.TabIndex = 0;
            this.dtUntilDate.TabStop = false;
            // 
            // pnlUntilRight
            // 
            this.pnlUntilRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlUntilRight.Location = new System.Drawing.Point(292, 0);
            this.pnlUntilRight.Name = "pnlUntilRight";
            this.pnlUntilRight.Size = new System.Drawing.Size(19, 20);
            this.pnlUntilRight.TabIndex = 3;
            // 
            // pnlFromMain
            // 
            this.pnlFromMain.Controls.Add(this.dtFromDate);
            this.pnlFromMain.Controls.Add(this.pnlFromRight);
            this.pnlFromMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFromMain.Location = new System.Drawing.Point(0, 3);
            this.pnlFromMain.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.pnlFromMain.Name = "pnlFromMain";
            this.pnlFromMain.Size = new System.Drawing.Size(315, 20);
            this.pnlFromMain.TabIndex = 5;
            // 
            // dtFromDate
            // 
            this.dtFromDate.BackColor = System.Drawing.Color.Transparent;
            this.dtFromDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.dtFromDate.IsRequired = false;
            this.dtFromDate.LabelWidth = 100;
            this.dtFromDate.Location = new System.Drawing.Point(0, 0);
            this.dtFromDate.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.dtFromDate.Name = "dtFromDate";
            this.dtFromDate.OnChangeSetForeColorRed = false;
            this.dtFromDate.Size = new System.Drawing.Size(296, 20);
            this.dtFromDate.TabIndex = 0;
            this.dtFromDate.TabStop = false;
            // 
            // pnlFromRight
            // 
            this.pnlFromRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlFromRight.Location = new System.Drawing.Point(296, 0);
            this.pnlFromRight.Name = "pnlFromRight";
            this.pnlFromRight.Size = new System.Drawing.Size(19, 20);
            this.pnlFromRight.TabIndex = 4;
            // 
            // ReservationFilterDetailControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ReservationFilterDetailControl";
            this.Size = new System.Drawing.Size(637, 72);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlUntilMain.ResumeLayout(false);
            this.pnlFromMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
