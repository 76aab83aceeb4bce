/*
 * Fills the room list's action panel with two report entries, room occupancy and room status
 * changes. Each entry has a header click that opens the report, plus PDF and print icons for the
 * same report. All six delegates fetch the start and end dates through OnGetValue and the owner
 * form through FindForm when clicked, not when the entries are built.
 */
using Dradavex.Internationalization;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.Custom.Objects;
using Dradavex.View.Icons;

namespace Dradavex.Hope.Controls.ActionLists
{
    /// <summary>
    /// The room list's panel: the reports about rooms. The room list gives no period, so the date
    /// prompt of each report starts at the current month.
    /// </summary>
    public class RoomOverviewActionListControl : ActionListControl
    {
        protected override void LoadActions()
        {
            // Each entry pairs a translated header and info text from the ActionControl section
            // with its report call; the info key is the header key plus "Info".
            var action =
                new ActionData
                    {
                        HeaderText = Translator.Get(ControlText.ActionControl, "RoomOccupancy"),
                        InfoText = Translator.Get(ControlText.ActionControl, "RoomOccupancyInfo"),
                        ClickAction = delegate { Actions.CreateRoomOccupancyReport(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }
                    };
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateRoomOccupancyReportPdf(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Pdf_16x16, ToolTipText = Translator.Get(ControlText.ActionControl, "Pdf") });
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateRoomOccupancyReportPrint(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Print_16x16, ToolTipText = Translator.Get(ControlText.ActionControl, "Print") });
            AddAction(action);

            // The variable is reused for the second entry. The first entry was already passed to
            // AddAction, and its delegates never refer to the variable, so reassigning it leaves
            // them calling the occupancy report.
            action =
                new ActionData
                    {
                        HeaderText = Translator.Get(ControlText.ActionControl, "RoomStatusChange"),
                        InfoText = Translator.Get(ControlText.ActionControl, "RoomStatusChangeInfo"),
                        ClickAction = delegate { Actions.CreateRoomStatusChangeReport(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }
                    };
            // The tool tips reuse the shared Pdf and Print keys, so both entries show the same
            // icon texts.
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateRoomStatusChangeReportPdf(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Pdf_16x16, ToolTipText = Translator.Get(ControlText.ActionControl, "Pdf") });
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateRoomStatusChangeReportPrint(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Print_16x16, ToolTipText = Translator.Get(ControlText.ActionControl, "Print") });
            AddAction(action);
        }
    }
}
