/*
 * Generic list screen for any stored type T with collection type C. It loads all items and deletes
 * them through the shared DBService instance, and hands creating, editing and the recycle bin to
 * FormLoader.
 */
using Dradavex.Hope.Database;
using Dradavex.Model.Objects;
using Dradavex.View.WinForms.Generic;

namespace Dradavex.Hope.Forms.Generic {
	public class GenericListForm<T, C> : ListForm<T>
		where T : BaseObject, new()
		where C : BaseObjectTypedCollection<T>, new()
	{
		protected override BaseObjectTypedCollection<T> GetItems() {
			return DBService.Instance.GetAll<C>();
		}

		protected override T AddItem() {
			return FormLoader.ShowCreateGeneric<T>(this);
		}

		protected override void EditItem(T item) {
			FormLoader.ShowEditGeneric(this, item);
		}

		protected override void DeleteItem(T item) {
			DBService.Instance.Delete(item);
		}

		protected override void RecycleBin() {
			FormLoader.ShowRecycleBinGeneric<T, C>(this);
		}
	}
}
