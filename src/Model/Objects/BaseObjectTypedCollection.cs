/*
 * A typed front for BaseObjectCollection that casts items to T and reports T as both ItemType and
 * GetSingleType, leaving logging and events to the base.
 */
using System;

namespace Dradavex.Model.Objects {
  public class BaseObjectTypedCollection<T> : BaseObjectCollection where T : BaseObject {
    public BaseObjectTypedCollection() : base(typeof(T)) { }

    new public void Add(T item) {
      base.Add(item);
    }

    new public T this[int i] { get { return (T) base[i]; } }

    new public void Remove(T item) {
      base.Remove(item);
    }

    new public T FindById(string id) {
      return (T) base.FindById(id);
    }

    /// <summary>
    /// Hides the base enumerator, so foreach yields T only through a typed reference.
    /// </summary>
    new public System.Collections.Generic.IEnumerator<T> GetEnumerator() {
      for (int i = 0; i < Count; i++) yield return this[i];
    }

    public override Type GetSingleType() { return typeof (T); }
  }
}
