/*
 * Shows an arriving panel on the left and a leaving panel on the right, as two halves of a one-row
 * table. Clicks on a reservation in either panel are passed on through this control's own
 * ReservationClicked event. The control hides itself when both panels are empty, and otherwise
 * grows to the taller panel's height. InitializeText, InitializeEvents and RefreshView each call
 * the arriving panel first, then the leaving one.
 */
using System;
using System.Windows.Forms;
using Dradavex.Hope.Objects;
using Dradavex.Hope.Controls.ObjectControls;
using Dradavex.Model;

namespace Dradavex.Hope.Controls
{
	public class ArrivingAndLeavingTodayControl : UserControl
	{
		#region IComponent
		private System.ComponentModel.IContainer components;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region UI
		private System.Windows.Forms.TableLayoutPanel pnlTable;
		private GroupReservationByStatusControl ucLeaving;
		private GroupReservationByStatusControl ucArriving;
		private void InitializeComponent()
		{
			pnlTable = new System.Windows.Forms.TableLayoutPanel();
			ucLeaving = new GroupReservationByStatusControl();
			ucArriving = new GroupReservationByStatusControl();
			pnlTable.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTable
			// 
			pnlTable.ColumnCount = 2;
			pnlTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			pnlTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			pnlTable.Controls.Add(ucLeaving, 1, 0);
			pnlTable.Controls.Add(ucArriving, 0, 0);
			pnlTable.Dock = System.Windows.Forms.DockStyle.Fill;
			pnlTable.Location = new System.Drawing.Point(0, 0);
			pnlTable.Name = "pnlTable";
			pnlTable.Padding = new System.Windows.Forms.Padding(7, 3, 7, 5);
			pnlTable.RowCount = 1;
			pnlTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			pnlTable.Size = new System.Drawing.Size(673, 51);
			pnlTable.TabIndex = 0;
			// 
			// ucLeaving
			// 
			ucLeaving.Dock = System.Windows.Forms.DockStyle.Fill;
			ucLeaving.Location = new System.Drawing.Point(339, 6);
			ucLeaving.Name = "ucLeaving";
			ucLeaving.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			ucLeaving.Size = new System.Drawing.Size(324, 37);
			ucLeaving.TabIndex = 1;
			ucLeaving.Type = GroupReservationByStatusControl.ControlType.Leaving;
			// 
			// ucArriving
			// 
			ucArriving.Dock = System.Windows.Forms.DockStyle.Fill;
			ucArriving.Location = new System.Drawing.Point(10, 6);
			ucArriving.Name = "ucArriving";
			ucArriving.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
			ucArriving.Size = new System.Drawing.Size(323, 37);
			ucArriving.TabIndex = 0;
			ucArriving.Type = GroupReservationByStatusControl.ControlType.Arriving;
			// 
			// ArrivingAndLeavingTodayControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(pnlTable);
			this.Name = "ArrivingAndLeavingTodayControl";
			this.Size = new System.Drawing.Size(673, 51);
			pnlTable.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Events
        public event ReservationEventHandler ReservationClicked;
        /// <summary>
        /// Both child panels use this as their click handler, so a click in either one reaches
        /// outside listeners. If no one has subscribed, it does nothing.
        /// </summary>
        protected void OnReservationClicked(Reservation item)
		{
			if (ReservationClicked != null)
                ReservationClicked(item);
		}
		#endregion
		
		#region Constructors
		public ArrivingAndLeavingTodayControl()
		{
			InitializeComponent();
			ucLeaving.ReservationClicked += new ReservationEventHandler(OnReservationClicked);
			ucArriving.ReservationClicked += new ReservationEventHandler(OnReservationClicked);
			ucArriving.HasItemsChanged += new EmptyEventHandler(HasItemsChanged);
			ucLeaving.HasItemsChanged += new EmptyEventHandler(HasItemsChanged);
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Both panels call this when their item state changes, so it re-checks both of them each
		/// time.
		/// </summary>
		private void HasItemsChanged()
		{
			this.Visible = ucLeaving.HasItems || ucArriving.HasItems;
			if (this.Visible)
			{
                // Uses the larger of the two needed heights. For example, if arriving needs 40 and
                // leaving needs 60, Height becomes Padding.Vertical + 60. The height is left
                // unchanged while the control is hidden.
                int localHeight = ucArriving.HeightNeeded > ucLeaving.HeightNeeded ? ucArriving.HeightNeeded : ucLeaving.HeightNeeded;
				Height = Padding.Vertical + localHeight;
			}
		}
		#endregion

		#region InitializeText
		public void InitializeText()
		{
			ucArriving.InitializeText();
			ucLeaving.InitializeText();
		}
		#endregion
 
		#region InitializeEvents
		public void InitializeEvents()
		{
			ucArriving.InitializeEvents();
			ucLeaving.InitializeEvents();
		}
		#endregion

		#region RefreshView
		public void RefreshView()
		{
			ucArriving.RefreshView();
			ucLeaving.RefreshView();
		}
		#endregion
	}
}
