/*
 * Text keys for individual forms, numbered implicitly from AboutForm 0 to MassCreateRoomForm 12;
 * adding new members at the end keeps the existing values stable.
 */
namespace Dradavex.Internationalization
{
    public enum CustomFormText
    {
        AboutForm,
        TrialForm,
        WelcomeForm,
        MainForm,
        OptionForm,
        SaveCalendarOptionForm,
        PrintCalendarOptionForm,
        SelectReportTypeOptionForm,
        ReservationDetailForm,
        PeriodSelectionForm,
        ErrorForm,
        ExportCalendarOptionForm,
        MassCreateRoomForm,
    }
}
