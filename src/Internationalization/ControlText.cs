/*
 * Control text keys, numbered implicitly from SelectObject 0 to ReservationDetail 10, so
 * reordering them changes every later value.
 */
namespace Dradavex.Internationalization
{
    public enum ControlText
    {
        SelectObject,
        DetailFilter,
        ReservationFilter,
        ArrivingLeavingToday,
        LeavingToday,
        ManyToManyCheckBox,
        ManyToManyList,
        Calendar,
        CalendarOptions,
        ActionControl,
        ReservationDetail,
    }
}
