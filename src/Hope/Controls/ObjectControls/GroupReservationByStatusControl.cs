/*
 * Shows the reservations checking in (Arriving, the default Type) or checking out (Leaving) today
 * as a vertical stack of reservation controls inside a clickable group box, keeping only the
 * statuses listed in a stored group-by-status record. After Type is set, InitializeText sets the
 * caption and InitializeEvents hooks database collection changes to RefreshView, which fetches,
 * filters, sorts and rebuilds the list. Clicking the caption opens the status filter editor and
 * refreshes on OK. Reservation clicks are forwarded through ReservationClicked, and
 * HasItemsChanged fires after every rebuild so a container can resize using HeightNeeded.
 */
namespace Dradavex.Hope.Controls.ObjectControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Dradavex.Hope.Database;
    using Dradavex.Hope.Forms;
    using Dradavex.Hope.Objects;
    using Dradavex.Model;
    using Dradavex.View.Controls.Custom;

    public class GroupReservationByStatusControl : UserControl
    {
        private IContainer components = null;
        private GroupBoxClickable grp;
        private FlowLayoutPanel flowPanel;
        private ControlType _type;

        public event EmptyEventHandler HasItemsChanged;
        /// <summary>
        /// Raised at the end of every RefreshView, whether or not the item count actually changed.
        /// </summary>
        protected void OnHasItemsChanged()
        {
            if (HasItemsChanged != null)
                HasItemsChanged();
        }

        public event ReservationEventHandler ReservationClicked;
        protected void OnReservationClicked(Reservation item)
        {
            if (ReservationClicked != null)
                ReservationClicked(item);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grp = new Dradavex.View.Controls.Custom.GroupBoxClickable();
            this.flowPanel = new FlowLayoutPanel();
            this.grp.SuspendLayout();
            this.SuspendLayout();
            // 
            // grp
            // 
            this.grp.Controls.Add(this.flowPanel);
            this.grp.Dock = DockStyle.Fill;
            this.grp.Font = new System.Drawing.Font("Georgia", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grp.Location = new System.Drawing.Point(0, 0);
            this.grp.Name = "grp";
            this.grp.Padding = new System.Windows.Forms.Padding(6,3,3,3);
            this.grp.Size = new System.Drawing.Size(486, 47);
            this.grp.TabIndex = 0;
            this.grp.TabStop = false;
            this.grp.Text = "groupBox1";
            // 
            // flowPanel
            // 
            this.flowPanel.Dock = DockStyle.Top;
            this.flowPanel.FlowDirection = FlowDirection.TopDown;
            this.flowPanel.Location = new System.Drawing.Point(6, 18);
            this.flowPanel.Margin = new Padding(0);
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.Padding = new Padding(5, 3, 0, 3);
            this.flowPanel.Size = new System.Drawing.Size(477, 5);
		    this.flowPanel.TabIndex = 1;
            // 
            // GroupReservationByStatusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grp);
            this.Name = "GroupReservationByStatusControl";
            this.Size = new System.Drawing.Size(486, 47);
            this.grp.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #region  Properties
        /// <summary>
        /// RefreshView sets the panel height by hand, so this reflects the last rebuild; an empty
        /// panel is 6 (its vertical padding) plus the fixed 36, giving 42.
        /// </summary>
        public int HeightNeeded
        {
            get
            {
                return this.flowPanel.Height + 36;
            }
        }

        public bool HasItems
        {
            get
            {
                return (flowPanel.Controls.Count > 0);
            }
        }

        public ControlType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
        #endregion

        #region Constructor
        public GroupReservationByStatusControl()
        {
            InitializeComponent();
            // Reopens the filter for the current Type each click; only an OK result triggers a
            // rebuild.
            this.grp.TextClicked += delegate
            {
                if (FormLoader.ShowEditReservationStatusFilter(this.FindForm(), GetItem()) == DialogResult.OK)
                {
                    this.RefreshView();
                }
            };
        }
        #endregion

        #region General
        /// <summary>
        /// If the stored record is missing, the caption keeps its designer text.
        /// </summary>
        public void InitializeText()
        {
            GroupReservationByStatus item;
            switch (_type)
            {
                case ControlType.Arriving:
                    item = DBService.Instance.Get<GroupReservationByStatus>(GroupReservationByStatus.ArrivingObjectId);
                    break;
                case ControlType.Leaving:
                    item = DBService.Instance.Get<GroupReservationByStatus>(GroupReservationByStatus.LeavingObjectId);
                    break;
                default:
                    throw new NotImplementedException();
            }
            if (item != null)
                grp.Text = item.Name;
        }

        /// <summary>
        /// Each call adds another subscription, so calling it twice makes every collection change
        /// rebuild the list twice.
        /// </summary>
        public void InitializeEvents()
        {
            DBService.Instance.ReservationCollectionChanged += RefreshView;
            DBService.Instance.GuestCollectionChanged += RefreshView;
            DBService.Instance.RoomCollectionChanged += RefreshView;
        }

        public enum ControlType { Arriving, Leaving }

        private GroupReservationByStatus GetItem()
        {
            switch (_type)
            {
                case ControlType.Arriving:
                    return DBService.Instance.Get<GroupReservationByStatus>(GroupReservationByStatus.ArrivingObjectId);
                case ControlType.Leaving:
                    return DBService.Instance.Get<GroupReservationByStatus>(GroupReservationByStatus.LeavingObjectId);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Height is summed rather than measured: it starts at the padding (3 + 3 = 6), adds each
        /// control's height and vertical margin, then 2. Two controls of height 20 with margins of
        /// 3 on top and bottom give 6 + 26 + 26 + 2 = 60.
        /// </summary>
        public void RefreshView()
        {
            Reservations reservations = GetReservations();
            flowPanel.SuspendLayout();
            // The previous reservation controls are disposed; clearing alone keeps their handles.
            for (int i = flowPanel.Controls.Count - 1; i >= 0; i--)
                flowPanel.Controls[i].Dispose();
            flowPanel.Controls.Clear();
            flowPanel.Height = flowPanel.Padding.Vertical;
            // A null result means the filter record was missing; the control then shows nothing.
            if (reservations != null && reservations.Count > 0)
            {
                reservations.SortOnGuest();
                // One font instance is created per rebuild and shared by all reservation controls
                // in it.
                System.Drawing.Font font = new System.Drawing.Font(Config.CalendarFontName, Config.CalendarFontSize);
                for (int i = 0; i < reservations.Count; i++)
                {
                    ReservationControl reservationControl = new ReservationControl(reservations[i], this.OnReservationClicked, font);
                    flowPanel.Height = flowPanel.Height + reservationControl.Height + reservationControl.Margin.Vertical;
                    flowPanel.Controls.Add(reservationControl);
                }
                flowPanel.Height = flowPanel.Height + 2;
            }
            // Layout is suspended during the additions and performed once here, so the panel is
            // not re-laid out per control.
            flowPanel.ResumeLayout(false);
            flowPanel.PerformLayout();
            OnHasItemsChanged();
        }

        /// <summary>
        /// DateTime.Now means today is the local machine's day; the fetched collection is filtered
        /// in place and returned.
        /// </summary>
        private Reservations GetReservations()
        {
            GroupReservationByStatus filter;
            Reservations reservations;
            switch (_type)
            {
                case ControlType.Arriving:
                    filter = DBService.Instance.Get<GroupReservationByStatus>(GroupReservationByStatus.ArrivingObjectId);
                    reservations = DBService.Instance.GetReservationsCheckingInOn(DateTime.Now);
                    break;
                case ControlType.Leaving:
                    filter = DBService.Instance.Get<GroupReservationByStatus>(GroupReservationByStatus.LeavingObjectId);
                    reservations = DBService.Instance.GetReservationsCheckingOutOn(DateTime.Now);
                    break;
                default:
                    throw new NotImplementedException();
            }
            // A missing filter hides everything rather than showing the unfiltered list.
            if (filter == null)
                return null;
            Dictionary<string, ReservationStatus> isShownStatusHash = CreateIsShownStatusHash(filter);
            FilterReservations(reservations, isShownStatusHash);
            
            return reservations;
        }
        /// <summary>
        /// Walks backwards so RemoveAt does not shift unvisited items. A reservation with no status
        /// is always kept.
        /// </summary>
        private void FilterReservations(Reservations reservations, IDictionary<string, ReservationStatus> isShownStatusHash)
        {
            for (int i = reservations.Count - 1; i >= 0; i--)
            {
                if (reservations[i].Status != null && !isShownStatusHash.ContainsKey(reservations[i].Status.Id))
                    reservations.RemoveAt(i);
            }
        }
        /// <summary>
        /// Keyed by status id for constant-time lookup; two statuses with the same id would make
        /// Add throw.
        /// </summary>
        private Dictionary<string, ReservationStatus> CreateIsShownStatusHash(GroupReservationByStatus filter)
        {
            var isShownStatusHash = new Dictionary<string, ReservationStatus>(filter.statuses.Count);
            foreach (ReservationStatus item in filter.statuses)
                isShownStatusHash.Add(item.Id, item);

            return isShownStatusHash;
        }
        #endregion
    }
}
