/*
 * Builds the planner's right-click menu for the occupied period under the mouse and stores it in
 * the planner's ContextMenu property. StartAction first updates the selection from the mouse
 * location (only for a right-button press over the data area), then either builds a new menu or
 * sets the property to null. The menu holds an optional "change status" submenu and a divider,
 * then Edit and Delete items, and each item calls back into the planner. The private helpers all
 * add to _planner.ContextMenu, so StartAction must create the menu before it calls them.
 */
using System;
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Internationalization;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    public class ContextMenu_MouseClickAction : MouseClickAction
    {
        public ContextMenu_MouseClickAction(CalendarControl planner) : base(planner)
        { }

        public override void StartAction()
        {
            if(_planner.CalculationData.Mouse.IsMouseOverDataArea(MouseButtonState.RightButton))
            {
                // The selection is replaced only for a right-button press over the data area; any
                // other press keeps the selection already stored in CalculationData.
                _planner.CalculationData.SelectedOccupiedPeriod = _planner.CalculationData.OccupiedPeriods.GetByPoint(_planner.CalculationData.Mouse.Location);    
            }

            // This tests the selection left by the step above or by an earlier action; with none,
            // the menu is cleared so nothing pops up.
            if(_planner.CalculationData.SelectedOccupiedPeriod != null)
            {
                _planner.ContextMenu = new ContextMenu();

                //Change status
                BaseObjectCollection statuses = _planner.OnGetReservationStatuses();
                // A null or empty status list leaves out both the submenu and its divider, so the
                // menu starts at Edit.
                if (statuses != null && statuses.Count > 0)
                {
                    AddMenuItemChangeStatus(statuses);
                    AddMenuDivider();
                }

                //Edit item
                AddMenuItem(Translator.Get(ControlText.Calendar, "Edit"), delegate
                                                               {
                                                                   // The handler reads SelectedOccupiedPeriod when the
                                                                   // item is clicked, not when the menu is built.
                                                                   _planner.OnEditPeriod(_planner.CalculationData.SelectedOccupiedPeriod.RowHeader, _planner.CalculationData.SelectedOccupiedPeriod.Period);
                                                               });
                //Delete item
                AddMenuItem(Translator.Get(ControlText.Calendar, "Delete"), delegate
                                                             {
                                                                _planner.OnDeleteReservation(_planner.CalculationData.SelectedOccupiedPeriod.Period.Identifier);
                                                             });
            }
            else
            {
                _planner.ContextMenu = null;
            }

            // The action completes within this single call.
            _isFinished = true;
        }

        private void AddMenuItemChangeStatus(BaseObjectCollection statuses)
        {
            // With a null handler the parent item gets no Click handler; it serves only as the
            // container for the status entries added below.
            MenuItem miChangeStatus = AddMenuItem(Translator.Get(ControlText.Calendar, "ChangeStatus"), null);
            // The translated mask is formatted with the status object as its only argument.
            string mask = Translator.Get(ControlText.Calendar, "To_X");
            for (int i = 0; i < statuses.Count; i++)
            {
                BaseObject status = statuses[i];

                // The status the period already has is skipped, so with four statuses and the
                // period Confirmed, the submenu lists three.
                if (status.Id == _planner.CalculationData.SelectedOccupiedPeriod.Period.StatusId)
                {
                    continue;
                }

                // p and status are declared inside the loop body, so each delegate captures its
                // own period and status rather than the last ones in the loop.
                Period p = _planner.CalculationData.SelectedOccupiedPeriod.Period;
                miChangeStatus.MenuItems.Add(CreateMenuItem(string.Format(mask, status), delegate
                                    {
                                        _planner.OnChangeReservationStatus(p, status);
                                    }));
            }
        }

        private MenuItem CreateMenuItem(string text, EventHandler eventHandler)
        {
            MenuItem mi = new MenuItem(text);
            // A null handler is allowed and simply leaves the item without a Click subscriber.
            if (eventHandler != null)
            {
                mi.Click += eventHandler;
            }
            return mi;
        }

        private MenuItem AddMenuItem(string text, EventHandler eventHandler)
        {
            MenuItem mi = CreateMenuItem(text, eventHandler);
            // Requires _planner.ContextMenu to be non-null, which StartAction sets up before
            // adding items.
            _planner.ContextMenu.MenuItems.Add(mi);
            return mi;
        }

        private void AddMenuDivider()
        {
            // In Windows Forms a menu item whose text is "-" is shown as a separator line.
            _planner.ContextMenu.MenuItems.Add("-");
        }
    }
}
