/*
 * Fills an action list with five report and invoice entries. Each entry has a main click handler
 * and two icons, one for PDF and one for print, and all three call matching methods on Actions.
 * Each handler fetches its inputs through OnGetValue or OnGetBaseObjects only when it runs, not
 * when the list is built. Four entries work on the "startdate" and "enddate" values. The invoice
 * entry works on the selected objects instead.
 */
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.Custom.Objects;
using Dradavex.View.Icons;

namespace Dradavex.Hope.Controls.ActionLists
{
    public class ReservationOverviewActionListControl : ActionListControl
    {
        /// <summary>
        /// Each entry is built in full, with its header, info text, main handler and icons, before
        /// it is passed to AddAction. Entries are added in the order written here.
        /// </summary>
        protected override void LoadActions()
        {
            // The form and both dates are requested inside the delegate, so every click uses the
            // dates in effect at that moment rather than values captured when the list was loaded.
            var action =
                new ActionData
                    {
                        HeaderText = Translator.Get(ControlText.ActionControl, "ReservationOverview"),
                        InfoText = Translator.Get(ControlText.ActionControl, "ReservationOverviewInfo"),
                        ClickAction = delegate { Actions.CreateReservationOverviewReport(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }
                    };
            // The PDF and print icons repeat the main handler's arguments. Renaming the
            // "startdate" or "enddate" key means changing it in all three delegates of each
            // date-based entry.
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateReservationOverviewReportPdf(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Pdf_16x16 });
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateReservationOverviewReportPrint(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Print_16x16 });
            AddAction(action);

            // The local variable now points to a new ActionData. The earlier instance has already
            // been handed to AddAction, and no delegate refers to the local, so reassigning it
            // leaves earlier entries unchanged.
            action =
                new ActionData
                    {
                        HeaderText = Translator.Get(ControlText.ActionControl, "RoomStatusChange"),
                        InfoText = Translator.Get(ControlText.ActionControl, "RoomStatusChangeInfo"),
                        ClickAction = delegate { Actions.CreateRoomStatusChangeReport(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }
                    };
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateRoomStatusChangeReportPdf(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Pdf_16x16 });
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateRoomStatusChangeReportPrint(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Print_16x16 });
            AddAction(action);

            action =
                new ActionData
                    {
                        HeaderText = Translator.Get(ControlText.ActionControl, "RoomOccupancy"),
                        InfoText = Translator.Get(ControlText.ActionControl, "RoomOccupancyInfo"),
                        ClickAction = delegate { Actions.CreateRoomOccupancyReport(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }
                    };
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateRoomOccupancyReportPdf(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Pdf_16x16 });
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateRoomOccupancyReportPrint(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Print_16x16 });
            AddAction(action);            
            
            // This is the only entry that uses OnGetBaseObjects instead of a date range, and the
            // only one that sets SelectedItemNeeded.
            action =
                new ActionData
                    {
                        HeaderText = Translator.Get(ControlText.ActionControl, "CreateInvoice"),
                        InfoText = Translator.Get(ControlText.ActionControl, "CreateInvoiceInfo"),
                        ClickAction = delegate { Actions.CreateInvoice(FindForm(), OnGetBaseObjects()); },
                        SelectedItemNeeded = true
                    };

            // This entry and the referrer entry give their icons tooltips. The first three entries
            // leave ToolTipText unset.
            action.Icons.Add(new ImageAction
                                 {
                                     ClickAction = delegate { Actions.CreateInvoicePdf(FindForm(), OnGetBaseObjects()); },
                                     Image = PngVault.Pdf_16x16,
                                     ToolTipText = Translator.Get(ControlText.ActionControl, "Pdf")
                                 });
            // Unlike the PDF icon and the main handler, the print call receives only the objects
            // and no form.
            action.Icons.Add(new ImageAction
            {
                ClickAction = delegate { Actions.CreateInvoicePrint(OnGetBaseObjects()); },
                Image = PngVault.Print_16x16,
                ToolTipText = Translator.Get(ControlText.ActionControl, "Print")
            });

            AddAction(action);


            // Returns to the date-range pattern, using the same two value keys as the first three
            // entries.
            action =
                new ActionData
                    {
                        HeaderText = Translator.Get(ControlText.ActionControl, "CreateGroupByReferrer"),
                        InfoText = Translator.Get(ControlText.ActionControl, "CreateGroupByReferrerInfo"),
                        ClickAction = delegate { Actions.CreateGroupByReferrerReport(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }
                    };
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateGroupByReferrerReportPdf(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Pdf_16x16, ToolTipText = Translator.Get(ControlText.ActionControl, "Pdf") });
            action.Icons.Add(new ImageAction { ClickAction = delegate { Actions.CreateGroupByReferrerReportPrint(FindForm(), OnGetValue<System.DateTime>("startdate"), OnGetValue<System.DateTime>("enddate")); }, Image = PngVault.Print_16x16, ToolTipText = Translator.Get(ControlText.ActionControl, "Print") });
            AddAction(action);            
        }
    }
}
