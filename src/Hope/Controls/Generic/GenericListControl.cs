/*
 * A list control that is bound to one object type and its collection type through Initialize<T,
 * C>, which must run before any action because every data call and form uses the stored types.
 * Initialize registers New, Edit, Delete and Recycle Bin actions with hot keys, and routes item
 * selection to the same edit path as the Edit action. Each action runs an overridable step and
 * then reloads the whole list from GetItems. Where an item was selected before the step, that item
 * is passed on to the reload.
 */
using System;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.View.Controls.Generic.Actions.Objects;
using Dradavex.Internationalization;
using Dradavex.View.Icons;
using System.Windows.Forms;
using Action = Dradavex.View.Controls.Generic.Actions.Objects.Action;

namespace Dradavex.Hope.Controls.Generic
{
	public class GenericListControl : Dradavex.View.Controls.Generic.ListControl
	{
		/// <summary>
		/// Object type the list shows and creates; null until Initialize runs.
		/// </summary>
		private Type _singleType;
		private Type _collectionType;

		#region Initialization
		/// <summary>
		/// Call once per control: a second call would add the actions again and subscribe
		/// EditItemAndReloadView to ItemSelected a second time.
		/// </summary>
		public void Initialize<T, C>() where T : BaseObject where C : BaseObjectCollection
		{
			_singleType = typeof(T);
			_collectionType = typeof(C);
			InitializeEvents();
		}

		protected  void InitializeEvents()
		{
			InitializeActions();

			// Selecting an item opens it for editing exactly as the Edit action does, including
			// the reload that reselects it.
			ItemSelected += EditItemAndReloadView;
		}

		private void InitializeActions()
		{
			var actionsGroups = new ActionGroups();

			var actionGroup = new ActionGroup();
			// The DependencyState values tie availability to the selection: New and Recycle Bin
			// need none, Edit needs a single object and Delete any selection.
			actionGroup.Actions.Add(new Action(Translator.Get(ButtonText.New), PngVault.New_16x16, AddItemAndReloadView, DependencyState.None, ActionType.SaveAction, new HotKey(Keys.N, true) ));
			actionGroup.Actions.Add(new Action(Translator.Get(ButtonText.Edit), PngVault.Edit_16x16, EditItemAndReloadView, DependencyState.SingleObjectSelected, ActionType.SaveAction, new HotKey(true, Keys.F2) ));
			actionGroup.Actions.Add(new Action(Translator.Get(ButtonText.Delete), PngVault.Delete_16x16, DeleteItemAndReloadView, DependencyState.ObjectSelected, ActionType.SaveAction, new HotKey(Keys.Delete) ));
			actionsGroups.Add(actionGroup);

			actionGroup = new ActionGroup();
			actionGroup.Actions.Add(new Action(Translator.Get(ButtonText.RecycleBin), PngVault.RecycleBin_16x16, RecycleBinAndReloadView, DependencyState.None, ActionType.Default, new HotKey(Keys.R, true) ));
			actionsGroups.Add(actionGroup);

			ActionControl.AddActions(actionsGroups );
		}

		/// <summary>
		/// Default list source: every stored object of the bound type, fetched through DBService as
		/// the bound collection type.
		/// </summary>
		protected virtual BaseObjectCollection GetItems()
		{
			return DBService.Instance.GetAll(_singleType, _collectionType);
		}

		/// <summary>
		/// The created object is returned, but AddItemAndReloadView ignores it and reloads with no
		/// item passed for selection.
		/// </summary>
		protected virtual BaseObject AddItem()
		{
			return FormLoader.ShowCreateGeneric(FindForm(), _singleType);
		}

		protected virtual void EditItem(BaseObject item)
		{
			FormLoader.ShowEditGeneric(FindForm(), item);
		}

		protected virtual void DeleteItem(BaseObject item)
		{
			DBService.Instance.Delete(item);
		}

		protected virtual void RecycleBin()
		{
			FormLoader.ShowRecycleBinGeneric(FindForm(), _singleType, _collectionType);
		}
		#endregion

		#region View actions
		public bool RefreshView()
		{
			return RefreshView(null);
		}

		/// <summary>
		/// Rebuilds the list from GetItems and hands selectedItem to LoadData so the prior
		/// selection can be shown again; the public overload passes null and the result is always
		/// true.
		/// </summary>
		private bool RefreshView(BaseObject selectedItem)
		{
			BaseObjectCollection itemCollection = GetItems();
			itemCollection = GetItems();
			LoadData(_singleType, itemCollection, selectedItem);
			return true;
		}

		private void AddItemAndReloadView()
		{
			AddItem();
			RefreshView();
		}

		private void EditItemAndReloadView()
		{
			// The item is captured before the edit form opens so the same object can be passed to
			// the reload afterwards.
			BaseObject item = SelectedObject;
			EditItem(item);
			RefreshView(item);
		}

		private void DeleteItemAndReloadView()
		{
			// Every selected item is deleted, as the Delete action is enabled for any selection.
			BaseObject item = SelectedObject;
			foreach (BaseObject selected in SelectedObjects)
				DeleteItem(selected);
			RefreshView(item);
		}

		private void RecycleBinAndReloadView()
		{
			// The selection is taken before the recycle bin form opens and is handed to the reload
			// once the form returns.
			BaseObject item = SelectedObject;
			RecycleBin();
			RefreshView(item);
		}
		#endregion
	}
}
