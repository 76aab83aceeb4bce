/*
 * A generic list screen for objects of type T. The subclass supplies loading, add, edit, delete
 * and recycle-bin operations, and this form wires them to actions, hotkeys and the list control.
 * Each action runs its subclass operation and then reloads the list from GetItems, reselecting the
 * affected item where one is known. When T provides an overview action control, the form is
 * widened and that control is placed along its right edge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Internationalization;
using Dradavex.Model.Attributes;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.Generic;
using Dradavex.View.Controls.Generic.Actions.Objects;
using Dradavex.View.Icons;
using Dradavex.View.WinForms.Objects;
using Action = Dradavex.View.Controls.Generic.Actions.Objects.Action;

namespace Dradavex.View.WinForms.Generic
{
	public abstract partial class ListForm<T> : FormBase
		where T : BaseObject
	{
		public ListForm()
		{
			InitializeComponent();
		}

		protected override void InitializeForm()
		{
			Icon = IcoVault.List_16x16;
			LoadActionControl();
			ucMoreInformation.MoreInformationText = (typeof(T).Name + ".list.htm").ToLowerInvariant();
		}

		private void LoadActionControl()
		{
			// An instance of T is created only to ask it for its overview action control. When it
			// offers none, the form keeps its designer layout.
			var ac = typeof(T).CreateInstance().GetActionListControl(ScreenType.Overview) as ActionListControl;
			if (ac == null) return;
			ac.Width = 200;
			ac.Location = new Point(Width - 16, 12);
			// With the designer sizes this gives 306 - 12 + (346 - 332) + 25 = 333 pixels of
			// height.
			ac.Height = ucItems.Height - ac.Location.Y + btnClose.Location.Y - lblLine.Location.Y + btnClose.Height;
			ac.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			// The action control gets the list's selection at the moment it asks for it.
			ac.GetBaseObjects += delegate { return ucItems.SelectedObjects; };
			ucItems.ItemSelectedChanged += ac.SelectionChanged;

			var anchorUc = ucItems.Anchor;
			var anchorLine = lblLine.Anchor;

			// Anchoring the list and the separator only to the left keeps them from stretching
			// while the form widens. Their original anchors are restored right after.
			ucItems.Anchor = AnchorStyles.Left;
			lblLine.Anchor = AnchorStyles.Left;
			Width = Width + ac.Width + 5;
			ucItems.Anchor = anchorUc;
			lblLine.Anchor = anchorLine;
			// Widening the form moves the right-anchored close button right by ac.Width + 5.
			// Subtracting ac.Width leaves it 5 pixels right of where it started: with a width of
			// 200, it moves 205 right and then 200 back.
			btnClose.Location = new Point(btnClose.Location.X - ac.Width, btnClose.Location.Y);
			Controls.Add(ac);
		}

		protected override void InitializeEvents()
		{
			InitializeActions();
			ucItems.ItemSelected += EditItemAndReloadView;
			btnClose.Click += (sender, e) => Close();
			HookConfig(typeof(T));
		}

		private void InitializeActions()
		{
			var actionlist = new ActionGroups();

			var list = new ActionGroup();
			list.Actions.Add(new Action(Translator.Get(ButtonText.New), PngVault.New_16x16, AddItemAndReloadView, DependencyState.None, ActionType.SaveAction, new HotKey(Keys.N, true)));
			// F2 for Edit is the only hotkey flagged as the default binding.
			list.Actions.Add(new Action(Translator.Get(ButtonText.Edit), PngVault.Edit_16x16, EditItemAndReloadView, DependencyState.SingleObjectSelected, ActionType.SaveAction, new HotKey(true, Keys.F2)));
			list.Actions.Add(new Action(Translator.Get(ButtonText.Delete), PngVault.Delete_16x16, DeleteItemAndReloadView, DependencyState.ObjectSelected, ActionType.SaveAction, new HotKey(Keys.Delete)));
			actionlist.Add(list);

			list = new ActionGroup();
			list.Actions.Add(new Action(Translator.Get(ButtonText.RecycleBin), PngVault.RecycleBin_16x16, RecycleBinAndReloadView, DependencyState.None, ActionType.Default, new HotKey(Keys.R, true)));
			actionlist.Add(list);

			ucItems.ActionControl.AddActions(actionlist);
		}

		protected override void InitializeTexts()
		{
			btnClose.Text = Translator.Get(ButtonText.Close);
			Text = Translator.Get(GenericFormText.List, typeof (T), CountType.Plural);
		}

		protected override void InitializeColors()
		{
			_backGradient = Gradient.CreateGradient(Gradient.GradientType.List);
		}

		protected abstract BaseObjectTypedCollection<T> GetItems();

		protected abstract T AddItem();

		protected abstract void EditItem(T item);

		protected abstract void DeleteItem(T item);

		protected abstract void RecycleBin();

		protected override bool CloseView()
		{
			return true;
		}

		protected override bool RefreshView()
		{
			return RefreshView(null);
		}

		private bool RefreshView(T selectedItem)
		{
			var items = GetItems();
			ucItems.LoadData(typeof(T), items, selectedItem);
			return true;
		}

		private void AddItemAndReloadView()
		{
			AddItem();
			// No item is passed to reselect, so the list reloads without selecting the new item.
			RefreshView();
		}

		private void EditItemAndReloadView()
		{
			var item = ucItems.SelectedObject as T;
			EditItem(item);
			RefreshView(item);
		}

		private void DeleteItemAndReloadView()
		{
			// Walks the selection from the end, so the indices still to be visited stay valid if
			// deleting an item also removes it from SelectedObjects.
			for (int i = ucItems.SelectedObjects.Count - 1; i >= 0; i--)
				DeleteItem(ucItems.SelectedObjects[i] as T);
			RefreshView();
		}

		private void RecycleBinAndReloadView()
		{
			var item = ucItems.SelectedObject as T;
			RecycleBin();
			RefreshView(item);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			switch (e.KeyCode)
			{
				case Keys.Return:
					ucItems.ActionControl.ProcessKey(null);
					break;
				default:
					ucItems.ActionControl.ProcessKey(e);
					break;
			}
		}

		protected override string GetName()
		{
			return "ListForm." + typeof (T).Name;
		}
	}
}
