/*
 * Wires a detail filter, handed in later through InitializeDetailFilter, to a multi-select result
 * list. The filter pushes found items into the list through RefreshResults and reads back what the
 * list shows through GetResultsAsOnUI. A double click or Enter on the list edits the selected
 * item, and the New, Edit and Delete actions call back into the filter. InitializeDetailFilter
 * must run before BaseObjectType, RefreshSearch, editing or deleting, since they use the filter
 * directly; only GetValue copes without it, returning null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic.Actions.Objects;
using Dradavex.View.Controls.Generic.Base;
using Dradavex.View.Icons;
using Action = Dradavex.View.Controls.Generic.Actions.Objects.Action;

namespace Dradavex.View.Controls.Generic
{
    /// <summary>
    /// A detail filter on top and the list of what it found below. The detail filter fetches the
    /// results and adds, edits and deletes its items; this control lists them and offers those
    /// actions.
    /// </summary>
    public class FilterControl : UserControl
    {
        private readonly Panel pnlDetailFilter;
        private readonly ListControl ucResults;
        private DetailFilterControlBase _detailFilter;

        public event EmptyEventHandler ItemSelectedChanged;

        public FilterControl()
        {
            pnlDetailFilter = new Panel { Dock = DockStyle.Top, Height = 60 };
            ucResults = new ListControl { Dock = DockStyle.Fill, MultiSelect = true };
            // The list is added before the top panel, so the filter panel docks across the top
            // first and the list fills the space below.
            Controls.Add(ucResults);
            Controls.Add(pnlDetailFilter);

            ucResults.ItemSelected += EditItem;
            ucResults.ItemSelectedChanged += () =>
            {
                var handler = ItemSelectedChanged;
                if (handler != null) handler();
            };
        }

        /// <summary>
        /// The type of the objects the detail filter finds.
        /// </summary>
        public Type BaseObjectType
        {
            get { return _detailFilter.BaseObjectType; }
        }

        public List<BaseObject> SelectedObjects
        {
            get { return ucResults.SelectedObjects; }
        }

        public void InitializeDetailFilter(DetailFilterControlBase detailFilter)
        {
            _detailFilter = detailFilter;
            _detailFilter.SetParent(this);
            _detailFilter.Dock = DockStyle.Fill;
            // The top panel takes the filter's height, so the filter fills it exactly.
            pnlDetailFilter.Height = detailFilter.Height;
            pnlDetailFilter.Controls.Add(detailFilter);

            // Reloading keeps the current selection when the new items still include it.
            _detailFilter.RefreshResults += items => ucResults.LoadData(BaseObjectType, items, ucResults.SelectedObject);
            _detailFilter.GetResultsAsOnUI += () => ucResults.ShownObjects;

            var group = new ActionGroup();
            // All three are save actions, so they stay disabled while saving is not allowed. New
            // needs no selection, Edit needs exactly one selected object and Delete needs at least
            // one.
            group.Actions.Add(new Action(Translator.Get(ButtonText.New), PngVault.New_16x16, () => _detailFilter.ItemAdd(), DependencyState.None, ActionType.SaveAction, new HotKey(Keys.N, true)));
            group.Actions.Add(new Action(Translator.Get(ButtonText.Edit), PngVault.Edit_16x16, EditItem, DependencyState.SingleObjectSelected, ActionType.SaveAction, new HotKey(true, Keys.F2)));
            group.Actions.Add(new Action(Translator.Get(ButtonText.Delete), PngVault.Delete_16x16, DeleteItems, DependencyState.ObjectSelected, ActionType.SaveAction, new HotKey(Keys.Delete)));
            ucResults.ActionControl.AddActions(group);
        }

        /// <summary>
        /// Runs the detail filter's search again.
        /// </summary>
        public void RefreshSearch()
        {
            _detailFilter.Search();
        }

        public void ProcessKey(KeyEventArgs e)
        {
            ucResults.ActionControl.ProcessKey(e);
        }

        /// <summary>
        /// A value of the detail filter, e.g. "startdate".
        /// </summary>
        public object GetValue(string key)
        {
            return _detailFilter != null ? _detailFilter.GetValue(key) : null;
        }

        private void EditItem()
        {
            // Both the Edit action and a double click or Enter on the list land here, and with
            // nothing selected nothing happens.
            if (ucResults.SelectedObject != null)
                _detailFilter.ItemEdit(ucResults.SelectedObject);
        }

        private void DeleteItems()
        {
            // Delete acts on the whole selection, calling the filter once for each selected
            // object.
            foreach (var item in ucResults.SelectedObjects)
                _detailFilter.ItemDelete(item);
        }
    }
}
