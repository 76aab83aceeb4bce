/*
 * Toolbar text keys, numbered 0 to 12; the calendar lock has a caption key plus separate on and
 * off state keys.
 */
namespace Dradavex.Internationalization
{
    public enum ToolbarText
    {
        ReservationList,
        GuestList,
        GuestAdd,
        RoomList,
        RoomAdd,
        NewVersion,
        SaveCalendar,
        PrintCalendar,
        Reports,
        ReservationAdd,
        CalendarLocked,
        CalendarLockedStateOn,
        CalendarLockedStateOff,
    }
}
