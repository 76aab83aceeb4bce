/*
 * Builds the action list for a reservation detail view: one entry creates an invoice and carries
 * PDF and print icons, and a second entry sends an email. Every click handler calls
 * OnGetBaseObject when it runs rather than when the list is built. So each action works on
 * whatever object the control is showing at the moment of the click. The control also implements
 * IShowMessageBox and passes itself to SendEmail, and ShowWarning shows a modal warning box owned
 * by this control.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.View;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.Custom.Objects;
using Icons = Dradavex.View.Icons;

namespace Dradavex.Hope.Controls.ActionLists
{
    public class ReservationDetailActionListControl : ActionListControl, IShowMessageBox
    {
        protected override void LoadActions()
        {
            ActionData action = new ActionData();

            action.HeaderText = Translator.Get(ControlText.ActionControl, "CreateInvoice");
            action.InfoText = Translator.Get(ControlText.ActionControl, "CreateInvoiceInfo");
            // The lambda captures the call, not its result, so the invoice is made for the object
            // bound when the user clicks.
            action.ClickAction += () => Actions.CreateInvoice(FindForm(), OnGetBaseObject());

            // The PDF and print actions take a list, so the single bound object is wrapped in a
            // one-element list.
            action.Icons.Add(new ImageAction { ClickAction = () => Actions.CreateInvoicePdf(FindForm(), new List<BaseObject> {OnGetBaseObject()}), Image = Icons.PngVault.Pdf_16x16, ToolTipText = Translator.Get(ControlText.ActionControl, "Pdf") });
            action.Icons.Add(new ImageAction { ClickAction = () => Actions.CreateInvoicePrint(new List<BaseObject> { OnGetBaseObject() }), Image = Icons.PngVault.Print_16x16, ToolTipText = Translator.Get(ControlText.ActionControl, "Print") });

            this.AddAction(action);

            // A fresh ActionData is needed because the first instance has already been handed to
            // AddAction.
            action = new ActionData();

            action.HeaderText = Translator.Get(ControlText.ActionControl, "SendEmail");
            action.InfoText = Translator.Get(ControlText.ActionControl, "SendEmailInfo");
            // The as cast passes null to SendEmail when the bound object is not a Reservation.
            action.ClickAction += () => Actions.SendEmail(OnGetBaseObject() as Reservation, this);
            this.AddAction(action);

        }

        #region IShowMessageBox Members

        public void ShowWarning(string message, string title)
        {
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion
    }
}
