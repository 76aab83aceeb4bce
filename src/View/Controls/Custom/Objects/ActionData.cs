/*
 * A plain holder for an action's header, info text, click handler and icon list; by default the
 * action does not need a selected item.
 */
using Dradavex.Model;
using System.Collections.Generic;

namespace Dradavex.View.Controls.Custom.Objects
{
    public class ActionData
    {
        public string HeaderText { get; set; }
        public string InfoText { get; set; }
        public bool SelectedItemNeeded { get; set; }
        public EmptyEventHandler ClickAction { get; set; }
        public List<ImageAction> Icons { get; private set; }

        public ActionData()
        {
            SelectedItemNeeded = false;
            Icons = new List<ImageAction>();
        }
    }
}
