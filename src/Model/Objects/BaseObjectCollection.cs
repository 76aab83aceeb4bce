/*
 * Keeps a list of BaseObject items along with a log of items added and removed since the last
 * ResetCollectionState. Add and RemoveAt are the only paths that update the log, hook or unhook
 * each item's PropertyChanged, and raise the collection's own events; Remove and Clear both go
 * through RemoveAt. Adding an item whose Id is logged as removed cancels that entry instead of
 * logging an add, and removing an item logged as added works the same way in reverse. Subclasses
 * set the item type through the constructor and GetSingleType.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace Dradavex.Model.Objects {
  /// <summary>
  /// Base class for all collection of baseobject.
  /// They contains information about what have been added and removed.
  /// </summary>
  public abstract class BaseObjectCollection : List<BaseObject> {
    protected readonly Type _itemType;

    public abstract Type GetSingleType();

    #region Static Factory Factory
    public static BaseObjectCollection Create(Type type) {
      // The type needs a public parameterless constructor, and the cast throws
      // InvalidCastException if the new instance is not a BaseObjectCollection.
      return (BaseObjectCollection)Activator.CreateInstance(type);
    }
    #endregion

    #region Events
    private BaseObjectEventHandler _afterObjectAdded;
    public event BaseObjectEventHandler AfterObjectAdded {
      add { _afterObjectAdded += value; }
      remove { _afterObjectAdded -= value; }
    }
    private void OnAfterObjectAdded(BaseObject baseObject) {
      if (_afterObjectAdded != null) _afterObjectAdded(baseObject);
    }

    private BaseObjectEventHandler _afterObjectRemoved;
    public event BaseObjectEventHandler AfterObjectRemoved {
      add { _afterObjectRemoved += value; }
      remove { _afterObjectRemoved -= value; }
    }

    private void OnAfterObjectRemoved(BaseObject baseObject) {
      if (_afterObjectRemoved != null) _afterObjectRemoved(baseObject);
    }

    private PropertyChangedEventHandler _propertyChanged;
    public event PropertyChangedEventHandler PropertyChanged {
      add { _propertyChanged += value; }
      remove { _propertyChanged -= value; }
    }
    /// <summary>
    /// Add binds this to each item's PropertyChanged, so a change on any held item is raised again
    /// by the collection with the same arguments.
    /// </summary>
    private void OnPropertyChanged(BaseObject baseObject, string propertyName, object oldValue, object newValue) {
      if (_propertyChanged != null) _propertyChanged(baseObject, propertyName, oldValue, newValue);
    }

    #endregion

    #region Sorting
    public bool IsSorted { get; private set; }
    /// <summary>
    /// IsSorted is set before sorting, and nothing in this class clears it, so adding items later
    /// leaves it true.
    /// </summary>
    public void Sort(IComparer<BaseObject> comparer) {
      IsSorted = true;
      base.Sort(comparer);
    }
    public void Sort(Comparison<BaseObject> comparison) {
      IsSorted = true;
      base.Sort(comparison);
    }
    #endregion

    #region Collection Element Logging
    /// <summary>
    /// ItemType comes from the constructor argument and is kept apart from the abstract
    /// GetSingleType.
    /// </summary>
    public Type ItemType { get { return _itemType; } }
    private readonly List<BaseObject> _added = new List<BaseObject>();
    public List<BaseObject> Added { get { return _added; } }
    
    private readonly List<BaseObject> _removed = new List<BaseObject>();
    public List<BaseObject> Removed { get { return _removed; } }
    #endregion

    #region Constructors
    protected BaseObjectCollection(System.Type itemType) : base() {
      _itemType = itemType;
    }
    #endregion


    #region List methods
    /// <summary>
    /// These methods hide rather than override the List members. Calls made through a
    /// List&lt;BaseObject&gt; reference, or through members such as Insert or AddRange, skip the
    /// logging and the event wiring. Adding the same item twice stores it twice and hooks its
    /// handler twice.
    /// </summary>
    new public void Add(BaseObject item) {
      item.PropertyChanged += OnPropertyChanged;

      // Example: after ResetCollectionState with item A loaded, RemoveAt of A logs Removed=[A];
      // adding A again deletes that entry and leaves both logs empty. Items are matched by Id, not
      // by reference.
      int index = _removed.FindIndex(removedItem => removedItem.Id == item.Id);
      if (index >= 0) _removed.RemoveAt(index); else _added.Add(item); // I could do it the other way around to save memory by building shorter lists, but shouldn't be a big deal

      base.Add(item);
      OnAfterObjectAdded(item);
    }
    
    /// <summary>
    /// Matches by == and removes only the first occurrence. An item that is not in the list is
    /// ignored without error.
    /// </summary>
    new public void Remove(BaseObject item) {
      for (int i = 0; i < Count; i++) {
        if (this[i] == item) {
          RemoveAt(i);
          return;
        }
      }
    }

    new public void RemoveAt(int i) {
      BaseObject item = this[i];
      // Unhooking here stops a removed item from raising the collection's PropertyChanged
      // afterwards.
      item.PropertyChanged -= OnPropertyChanged;

      int index = _added.FindIndex(addedItem => addedItem.Id == item.Id);
      if (index >= 0) _added.RemoveAt(index); else _removed.Add(item); // I could do it the other way around to save memory by building shorter lists, but shouldn't be a big deal

      base.RemoveAt(i);
      OnAfterObjectRemoved(item);
    }

    /// <summary>
    /// Removes every item through RemoveAt, so each removal is logged for the next save, unhooked
    /// and told to the owner like any other.
    /// </summary>
    new public void Clear() {
      // Walks from the end so the remaining indexes stay valid as items are removed.
      for (int i = Count - 1; i >= 0; i--) RemoveAt(i);
    }
    #endregion

    #region Extra search methods
    public bool Contains(string id) {
      return FindIndexById(id) >= 0;
    }
    public BaseObject FindById(string id) {
      int index = FindIndexById(id);
      return index >= 0 ? this[index] : null;
    }
    public int FindIndexById(string id) {
      // Ids are compared with string ==, which is ordinal and case-sensitive.
      return FindIndex(item => item.Id == id);
    }
    #endregion

    #region Collection states
    public void ResetCollectionState() {
      // Only the logs are cleared; the items and their event hooks stay as they are.
      _added.Clear();
      _removed.Clear();
    }
    #endregion

    #region String methods
    public string ToShortString() {
      return ToString(';');
    }
    public string ToString(char seperator) {
      StringBuilder sb = new StringBuilder();
      foreach (BaseObject item in this) {
        // A space follows each separator, so items whose short strings are A, B and C give "A; B;
        // C" with ';'. An empty collection gives an empty string.
        if (sb.Length > 0) sb.AppendFormat("{0} ", seperator);
        sb.Append(item.ToShortString());
      }
      return sb.ToString();
    }
    #endregion
  }
}
