/*
 * Static entry points that menus and controls call to produce invoices and date-range reports, and
 * to open an email to a reservation's guest. Most report types follow one path. The plain method
 * first asks, through SelectBetweenPdfAndPrint, whether to show a PDF or print. The chosen Pdf or
 * Print method then asks for a period with SelectStartAndEnddate, builds the report from DBService
 * reservations and Config.ReportDataLocation, and passes it to ViewHelper. The Rtf variants skip
 * the format choice, and invoices skip the period dialog and work on reservations the caller
 * passes or the user picks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.Reporting.Data.InvoiceReport;
using Dradavex.Reporting.Data.RoomOccupancyReport;
using Dradavex.Reporting.Data.RoomStatusChangeReport;
using Dradavex.Reporting.Data.ReservationOverviewReport;
using Dradavex.Reporting.Data.GroupByReferrerReport;
using Dradavex.View;
using Dradavex.View.Controls;
using Dradavex.View.Controls.Custom.Objects;
using Dradavex.View.WinForms;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.Hope.Database;
using Dradavex.Common;

namespace Dradavex.Hope.Controls.ActionLists
{
    class Actions
    {
        #region Invoices
        /// <summary>
        /// When no items are given, the user picks reservations in a multi-selection form, and if
        /// that returns null or an empty list nothing happens. The two delegates capture items
        /// after this reassignment, so the chosen action receives the picked list.
        /// </summary>
        public static void CreateInvoice(Form parentForm, List<BaseObject> items)
        {
            if (items == null || items.Count == 0)
                items = FormLoader.ShowMultiSelectionReservation(parentForm, null);
            if (items != null && items.Count > 0)
                SelectBetweenPdfAndPrint(parentForm,
                    delegate() { CreateInvoicePdf(parentForm, items); },
                    delegate() { CreateInvoicePrint(items); });
        }
        /// <summary>
        /// The null case casts to List&lt;BaseObject&gt; so the call resolves to the list overload,
        /// which then opens the selection form; a bare null would match both overloads.
        /// </summary>
        public static void CreateInvoice(Form parentForm, BaseObject item)
        {
            if (item == null)
                CreateInvoice(parentForm, (List<BaseObject>)null);
            else
                CreateInvoice(parentForm, new List<BaseObject>{item});
        }
        public static void CreateInvoicePdf(Form parentForm, List<BaseObject> items)
        {
            ShowPdf(CreateInvoiceObject(items));
        }
        public static void CreateInvoicePrint(List<BaseObject> items)
        {
            Print(CreateInvoiceObject(items));
        }
        /// <summary>
        /// Each call builds a new report from the items and the configured report data location, so
        /// the PDF and print paths never share a report object.
        /// </summary>
        private static InvoiceReport CreateInvoiceObject(List<BaseObject> items)
        {
            return new InvoiceReport(items, Config.ReportDataLocation);
        }
        #endregion
        #region RoomStatusChangeReports
        /// <summary>
        /// Only the format choice is shown here; the period dialog opens afterwards inside the
        /// chosen Pdf or Print method, and cancelling it there still ends without a report.
        /// </summary>
        public static void CreateRoomStatusChangeReport(Form parentForm, DateTime startdate, DateTime enddate)
        {
            SelectBetweenPdfAndPrint(parentForm,
                delegate() { CreateRoomStatusChangeReportPdf(parentForm, startdate, enddate); },
                delegate() { CreateRoomStatusChangeReportPrint(parentForm, startdate, enddate); });
        }
        /// <summary>
        /// The Rtf variant opens the period dialog directly, without the format choice, and builds
        /// nothing when the dialog is cancelled.
        /// </summary>
        public static void CreateRoomStatusChangeReportRtf(Form parentForm, DateTime startdate, DateTime enddate)
        {
            // startdate and enddate are passed by ref so the period chosen in the dialog replaces
            // the caller's values before the report is built.
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                ShowRtf(CreateRoomStatusChangeReportObject(startdate, enddate));
        }
        public static void CreateRoomStatusChangeReportPdf(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                ShowPdf(CreateRoomStatusChangeReportObject(startdate, enddate));
        }
        public static void CreateRoomStatusChangeReportPrint(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                Print(CreateRoomStatusChangeReportObject(startdate, enddate));
        }
        private static RoomStatusChangeReport CreateRoomStatusChangeReportObject(DateTime startdate, DateTime enddate)
        {
            // This report gets the reservations DBService returns for the period as they are,
            // without the clipping and prorating that the occupancy report applies.
            Reservations reservations = DBService.Instance.GetReservations(startdate, enddate);
            return new RoomStatusChangeReport(reservations, startdate, enddate, Config.ReportDataLocation);
        }
        #endregion
        #region RoomOccupancyReports
        public static void CreateRoomOccupancyReport(Form parentForm, DateTime startdate, DateTime enddate)
        {
            SelectBetweenPdfAndPrint(parentForm,
                delegate() { CreateRoomOccupancyReportPdf(parentForm, startdate, enddate); },
                delegate() { CreateRoomOccupancyReportPrint(parentForm, startdate, enddate); });
        }
        public static void CreateRoomOccupancyReportRtf(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                ShowRtf(CreateRoomOccupancyReportObject(startdate, enddate));
        }
        public static void CreateRoomOccupancyReportPdf(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                ShowPdf(CreateRoomOccupancyReportObject(startdate, enddate));
        }
        public static void CreateRoomOccupancyReportPrint(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                Print(CreateRoomOccupancyReportObject(startdate, enddate));
        }
        private static RoomOccupancyReport CreateRoomOccupancyReportObject(DateTime startdate, DateTime enddate)
        {
            // The occupancy report receives adjusted reservations rather than the raw database
            // result, so stays that run past either end of the period count only their nights
            // inside it.
            Reservations reservations = GetReservationForRoomOccupancyReport(startdate, enddate);
            return new RoomOccupancyReport(reservations, startdate, enddate, Config.ReportDataLocation);
        }
        /// <summary>
        /// Clips each reservation to the whole-day span from startdate.Date to enddate.Date and
        /// scales its rate to the nights kept; reservations left with no positive span are dropped
        /// from the result.
        /// </summary>
        private static Reservations GetReservationForRoomOccupancyReport(DateTime startdate, DateTime enddate)
        {
            Reservations rs = new Reservations();
            foreach (BaseObject r in DBService.Instance.GetReservations(startdate, enddate))
            {
                // Dates and rate are changed on the object returned by Clone, never on r, so the
                // reservations from DBService keep their stored values.
                Reservation copy = ReflectionHelper.Clone<Reservation>(r);
                // The night count is truncated to whole days; it is the divisor for the prorating
                // below.
                int originalDays = (int)(copy.EndDate - copy.StartDate).TotalDays;
                // Clipped to whole days: the menu's period carries the time of now, and a part
                // night would be counted as a night below but dropped from the prorated rate.
                if (copy.StartDate < startdate.Date)
                    copy.StartDate = startdate.Date;
                if (copy.EndDate > enddate.Date)
                    copy.EndDate = enddate.Date;
                // A reservation that lies wholly outside the day span, or only touches one of its
                // edges, is skipped here.
                if (copy.StartDate < copy.EndDate)
                {
                    // The object is added before its rate is adjusted; since the same object is
                    // changed afterwards, the list holds the prorated rate.
                    rs.Add(copy);

                    int fixedDays = (int)(copy.EndDate - copy.StartDate).TotalDays;
                    // Example: 10 nights at a rate of 1000, clipped to 4 nights inside the period,
                    // gives 1000 / 10 * 4 = 400. Reservations that are not clipped keep their rate
                    // untouched.
                    if (fixedDays != originalDays)
                        copy.Rate = copy.Rate / originalDays * fixedDays;
                }
            }
            return rs;
        }
        #endregion
        #region ReservationOverviewReports
        public static void CreateReservationOverviewReport(Form parentForm, DateTime startdate, DateTime enddate)
        {
            SelectBetweenPdfAndPrint(parentForm,
                delegate() { CreateReservationOverviewReportPdf(parentForm, startdate, enddate); },
                delegate() { CreateReservationOverviewReportPrint(parentForm, startdate, enddate); });
        }
        public static void CreateReservationOverviewReportRtf(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                ShowRtf(CreateReservationOverviewReportObject(startdate, enddate));
        }
        public static void CreateReservationOverviewReportPdf(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                ShowPdf(CreateReservationOverviewReportObject(startdate, enddate));
        }
        public static void CreateReservationOverviewReportPrint(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                Print(CreateReservationOverviewReportObject(startdate, enddate));
        }
        private static ReservationOverviewReport CreateReservationOverviewReportObject(DateTime startdate, DateTime enddate)
        {
            Reservations reservations = DBService.Instance.GetReservations(startdate, enddate);
            return new ReservationOverviewReport(reservations, startdate, enddate, Config.ReportDataLocation);
        }
        #endregion
        #region GroupByReferrerReport
        public static void CreateGroupByReferrerReport(Form parentForm, DateTime startdate, DateTime enddate)
        {
            SelectBetweenPdfAndPrint(parentForm,
                delegate() { CreateGroupByReferrerReportPdf(parentForm, startdate, enddate); },
                delegate() { CreateGroupByReferrerReportPrint(parentForm, startdate, enddate); });
        }
        public static void CreateGroupByReferrerReportRtf(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                ShowRtf(CreateGroupByReferrerReportObject(startdate, enddate));
        }
        public static void CreateGroupByReferrerReportPdf(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                ShowPdf(CreateGroupByReferrerReportObject(startdate, enddate));
        }
        public static void CreateGroupByReferrerReportPrint(Form parentForm, DateTime startdate, DateTime enddate)
        {
            if (SelectStartAndEnddate(parentForm, ref startdate, ref enddate))
                Print(CreateGroupByReferrerReportObject(startdate, enddate));
        }
        private static GroupByReferrerReport CreateGroupByReferrerReportObject(DateTime startdate, DateTime enddate)
        {
            Reservations reservations = DBService.Instance.GetReservations(startdate, enddate);
            return new GroupByReferrerReport(reservations, startdate, enddate, Config.ReportDataLocation);
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Fills a missing start or end, marked by DateTime.MinValue, with the first or last day of
        /// the current month. It shows the period dialog prefilled with these dates and writes the
        /// dialog's dates back only on OK. It returns false on any other dialog result, and every
        /// caller then skips building the report.
        /// </summary>
        private static bool SelectStartAndEnddate(Form parentForm, ref DateTime startdate, ref DateTime enddate)
        {
            if (startdate == DateTime.MinValue)
                startdate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // DaysInMonth gives the last day of the month, e.g. 30 for April, and 28 or 29 for
            // February depending on the year.
            if (enddate == DateTime.MinValue)
                enddate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));
            // The using block disposes the dialog whether or not the period was confirmed.
            using (PeriodSelectionForm periodForm = new PeriodSelectionForm())
            {
                periodForm.Startdate = startdate;
                periodForm.Enddate = enddate;
                if (periodForm.ShowDialog(parentForm) == DialogResult.OK)
                {
                    startdate = periodForm.Startdate;
                    enddate = periodForm.Enddate;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// These three wrappers only hand the finished report to the matching ViewHelper call.
        /// </summary>
        private static void ShowRtf(Reporting.Data.Base.Report r)
        {
            ViewHelper.ShowRtfInNewThread(r);
        }
        private static void ShowPdf(Reporting.Data.Base.Report r)
        {
            ViewHelper.ShowPdfInNewThread(r);
        }
        private static void Print(Reporting.Data.Base.Report r)
        {
            ViewHelper.PrintPdfInNewThread(r);
        }
        /// <summary>
        /// Builds a modal ActionForm with a PDF entry and a print entry, each with translated
        /// header and info text. The two delegates are only handed to the form, and whether and
        /// when one runs depends on the entry the user clicks there.
        /// </summary>
        private static void SelectBetweenPdfAndPrint(Form parentForm, EmptyEventHandler pdfAction, EmptyEventHandler printAction)
        {
            List<ActionData> actions = new List<ActionData>();
            actions.Add(new ActionData
                {
                    HeaderText = Translator.Get(ControlText.ActionControl, "Pdf"),
                    InfoText = Translator.Get(ControlText.ActionControl, "PdfInfo"),
                    ClickAction = pdfAction
                });
            actions.Add(new ActionData
                {
                    HeaderText = Translator.Get(ControlText.ActionControl, "Print"),
                    InfoText = Translator.Get(ControlText.ActionControl, "PrintInfo"),
                    ClickAction = printAction
                });   
            using (ActionForm p = new ActionForm(actions))
                p.ShowDialog(parentForm);
        }
        #endregion
        #region EmailActions
        /// <summary>
        /// Returns silently for a null reservation. Opens the default email editor when the guest
        /// has a non-empty address; otherwise, also when no guest is set, it shows a translated
        /// warning through messageBox with an empty second argument.
        /// </summary>
        public static void SendEmail(Reservation item, IShowMessageBox messageBox)
        {
            if (item == null)
                return;
            if (item.Guest != null && !string.IsNullOrEmpty(item.Guest.Email))
                WebHelper.OpenDefaultEmailEditor(item.Guest.Email);
            else
                messageBox.ShowWarning(Translator.Get(CustomFormText.ReservationDetailForm, "NoEmailAddress"), "");
        }
        #endregion
    }
}
