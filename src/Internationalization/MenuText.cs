/*
 * Menu item text keys, numbered implicitly from New 0 to MassCreateRooms 38, covering file,
 * management, tools, report and help entries.
 */
namespace Dradavex.Internationalization
{
    public enum MenuText
    {
        New,
        Edit,
        Delete,
        File,
        Exit,
        Help,
        About,
        Options,
        Language,
        BackupDatabase,
        Management,
        Guests,
        Rooms,
        Reservations,
        View,
        Revert,
        RecycleBin,
        Tools,
        WelcomeScreen,
        Reports,
        Save,
        Export,
        Print,
        Errors,
        Holidays,
        PaymentMethods,
        RatePeriods,
        Referrers,
        Reservationstatuses,
        RoomAttributes,
        RoomTypes,
        /// <summary>
        /// The Reports-prefixed members name individual report entries and are separate from the
        /// plain Reports menu key above.
        /// </summary>
        ReportsCreateInvoice,
        ReportsCreateGroupByReferrer,
        ReportsReservationOverview,
        ReportsRoomOccupancy,
        ReportsRoomStatusChange,
        RequestFeature,
        FollowOnTwitter,
        MassCreateRooms,
    }
}
