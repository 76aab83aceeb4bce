namespace Dradavex.Hope.Controls.ObjectControls
{
    using System.Drawing;
    using System.Windows.Forms;
    using Dradavex.Hope.Objects;

    /// <summary>
    /// One line of the arrivals and departures panel: the guest and the room of a reservation as
    /// a link that hands the reservation to the given handler.
    /// </summary>
    public class ReservationControl : UserControl
    {
        private readonly LinkLabel lnkReservation;

        public ReservationControl(Reservation reservation, ReservationEventHandler clicked, Font font)
        {
            lnkReservation = new LinkLabel
            {
                Dock = DockStyle.Fill,
                AutoSize = false,
                AutoEllipsis = true,
                Font = font,
                LinkBehavior = LinkBehavior.HoverUnderline,
                TextAlign = ContentAlignment.MiddleLeft,
                Text = string.Format("{0} ({1})", reservation.Guest != null ? reservation.Guest.ToShortString() : string.Empty,
                                     reservation.Room != null ? reservation.Room.ToShortString() : string.Empty)
            };
            lnkReservation.LinkClicked += delegate { clicked(reservation); };

            Controls.Add(lnkReservation);
            Margin = new Padding(0, 1, 0, 1);
            Size = new Size(450, font.Height + 4);
        }
    }
}
