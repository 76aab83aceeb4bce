/*
 * Shows a BaseObjectCollection as list rows, with one column for each field of the entity type
 * that has a default list column and a view. LoadData stores the items and the type, builds the
 * columns on its first call and then has RefreshView refill the rows. Column widths are read from
 * and saved to Configurator under keys that include ControlName, so ControlName must be set before
 * loading. Double-clicking with a row selected raises ItemSelected, and selection changes raise
 * ItemSelectedChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Config;
using Dradavex.Model;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Metadata;

namespace Dradavex.View.Controls.Custom
{
	public class ListViewGeneric : ListViewSorted
	{
		string _controlName;
		protected Type _type;
		public event EmptyEventHandler ItemSelected;
		protected void OnItemSelected() { if (ItemSelected != null) { ItemSelected(); } }

		public event EmptyEventHandler ControlBuild;
		protected void OnControlBuild() { if (ControlBuild != null) { ControlBuild(); } }

		public event EmptyEventHandler ViewRefreshed;
		protected void OnViewRefreshed() { if (ViewRefreshed != null) { ViewRefreshed(); } }

		public event EmptyEventHandler ItemSelectedChanged;
		protected void OnItemSelectedChanged() { if (ItemSelectedChanged != null) { ItemSelectedChanged(); } }

		BaseObjectCollection _items;

		public ListViewGeneric()
		{
			SelectedIndexChanged += delegate { OnItemSelectedChanged(); };
			this.MouseDoubleClick += delegate { if(SelectedObject != null) OnItemSelected(); };
		}

		public Type Type { get { return _type; } }

		public string ControlName { get { return _controlName; } set { _controlName = value; } }

		/// <summary>
		/// Each row's Tag holds its item, so this is the first selected row's object, or null when
		/// nothing is selected.
		/// </summary>
		public BaseObject SelectedObject { get { return (SelectedItems.Count > 0) ? (BaseObject)SelectedItems[0].Tag : null; } }

		static Predicate<FieldInfo> IsVisible = (fieldInfo) =>
		{
			UIFieldInfo uiFieldInfo = new UIFieldInfo(fieldInfo);
			return !uiFieldInfo.HasNoView && uiFieldInfo.HasDefaultListColumn;
		};

		/// <summary>
		/// For example, ControlName "Rooms" with field Name of a type named Room gives
		/// "Rooms.Room.Name.ColumnWidth".
		/// </summary>
		string CreateColumnWidthConfigKey(FieldInfo fieldInfo)
		{
			if(String.IsNullOrEmpty(ControlName)) throw new NotImplementedException("No controlname given for generic listview");
			return String.Format("{0}.{1}.{2}.ColumnWidth", ControlName, fieldInfo.Parent.Type.Name, fieldInfo.Name);
		}

		/// <summary>
		/// The width handler casts each column's Tag to its FieldInfo and saves the new width under
		/// that field's key.
		/// </summary>
		private void BuildControl(EntityInfo entityInfo)
		{
			ColumnWidthChanged += delegate(object sender, ColumnWidthChangedEventArgs e) {
				ColumnHeader columnHeader = Columns[e.ColumnIndex];
				FieldInfo fieldInfo = (FieldInfo)columnHeader.Tag;
				Configurator.Set(CreateColumnWidthConfigKey(fieldInfo), Columns[e.ColumnIndex].Width);
			};

			List<FieldInfo> fieldInfoList = entityInfo.FieldInfos.FindAll(IsVisible);
			// Each column gets an equal share of the width less 25 pixels unless a saved width
			// exists; for example, 425 pixels over 4 fields gives 100. With no visible fields this
			// division throws DivideByZeroException.
			int columnWidth = (this.Width - 25) / fieldInfoList.Count;
			fieldInfoList.ForEach(delegate(FieldInfo fieldInfo) {
				int width = Configurator.GetInt(CreateColumnWidthConfigKey(fieldInfo), columnWidth);
				Columns.Add(CreateColumnHeader(width, fieldInfo));
			});
			OnControlBuild();

		}

		public void LoadData(Type type, BaseObjectCollection items, BaseObject selectedItem, ReturnBoolBaseObjectEventHandler isValidItem)
		{
			_items = items;
			_type = type;
			// Columns are built only once, so a later call with another type keeps the first
			// type's columns.
			if(Columns.Count == 0) BuildControl(EntityInfo.GetInfo(type));
			RefreshView(selectedItem, isValidItem);
		}

		public void RefreshView(BaseObject selectedItem, ReturnBoolBaseObjectEventHandler isValidItem)
		{
			List<FieldInfo> fieldInfos = GetColumnFieldInfos();

			this.BeginUpdate();
			this.Items.Clear();
			// Only items that pass isValidItem are listed, or all of them when it is null. The
			// first field is the row text and the rest become subitems, and the row holding
			// selectedItem is selected again.
			foreach (BaseObject item in _items) {
				if ((isValidItem == null) || (isValidItem(item))) {
					ListViewItem lvi = new ListViewItem(GetStringValue(fieldInfos[0], item));
					lvi.Tag = item;
					for (int i = 1; i < fieldInfos.Count; i++) {
						lvi.SubItems.Add(GetStringValue(fieldInfos[i], item));
					}
					if(item == selectedItem) lvi.Selected = true;
					this.Items.Add(lvi);
				}
			}
			this.EndUpdate();
			OnViewRefreshed();
		}

		private string GetStringValue(FieldInfo fieldInfo, BaseObject item)
		{
			ValueHandler valueHandler = new ValueHandler();
			return valueHandler.ConvertValueToString(fieldInfo.GetValue<object>(item), fieldInfo);

		}
	}
}
