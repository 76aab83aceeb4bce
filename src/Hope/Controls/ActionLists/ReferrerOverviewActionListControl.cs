/*
 * Builds the referrer list's single action entry: a header that opens the group-by-referrer
 * report, plus PDF and print icons for the same report. Each click reads the start and end dates
 * through OnGetValue and the owning form through FindForm at that moment.
 */
using Dradavex.Internationalization;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.Custom.Objects;
using Dradavex.View.Icons;

namespace Dradavex.Hope.Controls.ActionLists
{
    /// <summary>
    /// The referrer list's panel: the reservations of a period grouped by referrer. The list gives
    /// no period, so the date prompt starts at the current month.
    /// </summary>
    public class ReferrerOverviewActionListControl : ActionListControl
    {
        protected override void LoadActions()
        {
            // The three delegates run only when clicked, so each click passes the dates as they
            // are then, not as they were when the panel was loaded.
            var action =
                new ActionData
                    {
                        HeaderText = Translator.Get(ControlText.ActionControl, "CreateGroupByReferrer"),
                        InfoText = Translator.Get(ControlText.ActionControl, "CreateGroupByReferrerInfo"),
                        ClickAction = delegate { Actions.CreateGroupByReferrerReport(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }
                    };
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateGroupByReferrerReportPdf(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Pdf_16x16, ToolTipText = Translator.Get(ControlText.ActionControl, "Pdf") });
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateGroupByReferrerReportPrint(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Print_16x16, ToolTipText = Translator.Get(ControlText.ActionControl, "Print") });
            // The icons are added to the entry before it is handed to AddAction, so the entry
            // carries all three click targets.
            AddAction(action);
        }
    }
}
