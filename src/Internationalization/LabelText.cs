/*
 * Label and message text keys, numbered implicitly from GeneratedBy 0 to MoreInformationClickHere
 * 12; some come in text and caption pairs, such as PrintingFailed and PrintingFailedCaption.
 */
namespace Dradavex.Internationalization
{
    public enum LabelText
    {
        GeneratedBy,
        In,
        Out,
        NoRateFoundForDay,
        RemoveCustomRate,
        NoPdfViewer,
        NoPdfViewerCaption,
        PrintingFailed,
        PrintingFailedCaption,
        PressControlEnterForNewLine,
        EditRoomAddRates,
        MoreInformation,
        MoreInformationClickHere,
    }
}
