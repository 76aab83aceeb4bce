/*
 * Lets a selection form list every stored object of one type from DBService, minus any items given
 * to hide. Adding, editing and the recycle bin open FormLoader forms, deleting goes straight to
 * DBService, and one collection type serves both loading and the recycle bin.
 */
using System;
using System.Windows.Forms;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Model.Objects;
using Dradavex.View.WinForms.Generic;

namespace Dradavex.Hope.Forms.Generic {
    public class GenericSelectionForm : SelectionForm {
        private readonly BaseObjectCollection _hideItems;
        private readonly Type _collectionType;

        public GenericSelectionForm(Type singleType) : base(singleType) {
            // Without an explicit collection type, items load as BaseObjectCollectionGeneric.
            _collectionType = typeof (BaseObjectCollectionGeneric);
        }

        public GenericSelectionForm(Type singleType, Type collectionType) : base(singleType) {
            _collectionType = collectionType;
        }

        public GenericSelectionForm(Type singleType, Type collectionType, BaseObjectCollection hideItems)
                : this(singleType, collectionType) {
            // A null hideItems makes GetItems filter nothing.
            _hideItems = hideItems;
        }

        protected override BaseObjectCollection GetItems() {
            BaseObjectCollection items = DBService.Instance.GetAll(_type, _collectionType);
            if (_hideItems != null) {
                // Walking backward keeps unvisited indices stable: with three items, removing
                // index 2 leaves indices 1 and 0 unchanged.
                for (int i = items.Count - 1; i >= 0; i--) {
                    if (_hideItems.Contains(items[i])) {
                        items.RemoveAt(i);
                    }
                }
            }
            return items;
        }

        protected override BaseObject AddItem() {
            return FormLoader.ShowCreateGeneric(this, _type);
        }

        protected override void EditItem(BaseObject item) {
            FormLoader.ShowEditGeneric(this, item);
        }

        protected override void DeleteItem(BaseObject item) {
            DBService.Instance.Delete(item);
        }

        protected override void RecycleBin() {
            FormLoader.ShowRecycleBinGeneric(this, _type, _collectionType);
        }
    }
}
