/*
 * Gives every persistent object a generated upper-case GUID identity, identity-based equality and
 * change tracking. Derived setters pass through SetFieldValue, which records the first old value
 * and latest new value per property name in DirtyFields and raises PropertyChanged; collection
 * properties report adds and removals through CollectionChanged as before and after arrays.
 * IsDirty also looks into the collections' removed lists and their items. ResetState accepts the
 * current values as clean, while RollbackChanges writes the recorded old values back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Metadata;
using Dradavex.Model.Attributes.Type;
using System.Windows.Forms;
using Dradavex.Model.Attributes.View;
using FieldInfo = Dradavex.Model.Metadata.FieldInfo;

namespace Dradavex.Model.Objects
{
    /// <summary>
    /// Base class for model objects; derived types must have a public parameterless constructor for
    /// Create, and must implement ToShortString.
    /// </summary>
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public abstract class BaseObject : IEquatable<BaseObject>
    {
        public class Fields
        {
            public const string Id = "Id";
            public const string ConcurrencyId = "ConcurrencyId";
            public const string IsHidden = "IsHidden";
        }

        /// <summary>
        /// Cached reflection handles for the base properties, looked up in _propertyInfos by the
        /// Fields names.
        /// </summary>
        public class Properties
        {
            public static PropertyInfo Id
            {
                get { return _propertyInfos[Fields.Id]; }
            }
            public static PropertyInfo ConcurrencyId
            {
                get { return _propertyInfos[Fields.ConcurrencyId]; }
            }
            public static PropertyInfo IsHidden
            {
                get { return _propertyInfos[Fields.IsHidden]; }
            }
        }

        /// <summary>
        /// Filled once by the static constructor with every public instance property declared on
        /// BaseObject, keyed by name, not with properties added by derived types.
        /// </summary>
        private static readonly Dictionary<string, PropertyInfo> _propertyInfos;

        public static BaseObject Create(Type t)
        {
            return (BaseObject)Activator.CreateInstance(t);
        }

        static BaseObject()
        {
            _propertyInfos = new Dictionary<string, PropertyInfo>();
            Type t = typeof(BaseObject);
            foreach (PropertyInfo pi in t.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                _propertyInfos.Add(pi.Name, pi);
            }
        }

        /// <summary>
        /// A null left side equals only a null right side; otherwise comparison falls to Equals, so
        /// two distinct instances with the same Id compare equal.
        /// </summary>
        public static bool operator ==(BaseObject o1, BaseObject o2)
        {
            if (ReferenceEquals(o1, null))
            {
                return ReferenceEquals(o2, null);
            }
            return o1.Equals(o2);
        }

        public static bool operator !=(BaseObject o1, BaseObject o2)
        {
            return !(o1 == o2);
        }

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, propertyName, oldValue, newValue);
        }

        /// <summary>
        /// One entry of DirtyFields; OldValue stays the value seen at the first change since the
        /// last reset, and NewValue follows later changes.
        /// </summary>
        public class ChangePair
        {
            private object _oldValue;
            private object _newValue;
            public object NewValue { get { return _newValue; } set { _newValue = value; } }
            public object OldValue { get { return _oldValue; } set { _oldValue = value; } }

            public ChangePair(object oldValue, object newValue)
            {
                _oldValue = oldValue;
                _newValue = newValue;
            }
        }

        [IgnoreType]
        public Dictionary<string, ChangePair> DirtyFields
        {
            get { return _dirtyFields; }
        }
        [IgnoreType]
        public bool IsNew
        {
            get
            {
                return _isNew;
            }
        }
        
        /// <summary>
        /// An object is dirty when it has its own recorded changes, or when a collection field has
        /// removed items or holds a dirty item, checked recursively.
        /// </summary>
        [IgnoreType]
        public bool IsDirty
        {
            get
            {
                if (_dirtyFields.Count > 0)
                    return true;

                // Check entity objects
                EntityInfo info = EntityInfo.GetInfo(GetType());
                foreach (FieldInfo fi in info.GetFields(ObjectType.BaseObjectCollection))
                {
                    BaseObjectCollection objs = (BaseObjectCollection)fi.GetValue(this);
                    if (objs.Removed.Count > 0)
                        return true;

                    foreach (BaseObject o in objs)
                    {
                        if (o.IsDirty)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        
        /// <summary>
        /// Equality and GetHashCode both depend on this value, so changing it while the object sits
        /// in a hashed set or dictionary leaves the object under the old hash.
        /// </summary>
        [IgnoreType]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [NoView]
        public int ConcurrencyId
        {
            get { return _concurrencyId; }
            set { _concurrencyId = value; }
        }

        /// <summary>
        /// A null backing value reads as false.
        /// </summary>
        [IgnoreType]
        [NoView]
        public bool IsHidden { get { return _isHidden.GetValueOrDefault(); } set { _isHidden = value; } }
        
        #endregion

        private System.Nullable<bool> _isHidden = false;
        private string _id;
        private int _concurrencyId;
        private readonly Dictionary<string, ChangePair> _dirtyFields;
        private bool _isNew;

        /// <summary>
        /// Each new instance gets a fresh Id, starts as new with no dirty fields, and immediately
        /// subscribes to the collections its properties already return.
        /// </summary>
        public BaseObject()
        {
            _id = Guid.NewGuid().ToString().ToUpperInvariant();
            _isNew = true;
            _dirtyFields = new Dictionary<string, ChangePair>();
            TrackCollections();
        }

        /// <summary>
        /// For each public property whose type derives from BaseObjectCollection, the current
        /// collection instance is read and its add and remove events are routed to
        /// CollectionChanged under the property name; the local copy keeps each lambda bound to its
        /// own property.
        /// </summary>
        private void TrackCollections()
        {
            PropertyInfo[] pis = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo pi in pis)
            {
                PropertyInfo info = pi;
                if (info.PropertyType.IsSubclassOf(typeof(BaseObjectCollection)))
                {
                    BaseObjectCollection items = (BaseObjectCollection)info.GetValue(this, null);

                    items.AfterObjectAdded += item => CollectionChanged(info.Name, items, item);

                    items.AfterObjectRemoved += item => CollectionChanged(info.Name, items, item);
                }
            }
        }

        #region Equal methods
        public bool Equals(BaseObject baseObject)
        {
            // This goes through operator ==, which returns true for a null argument without
            // calling Equals again.
            if (baseObject == null)
            {
                return false;
            }
            return Equals(_id, baseObject._id);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(obj as BaseObject);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }
        #endregion

        public abstract string ToShortString();

        public virtual Control GetActionListControl(ScreenType screenType)
        {
            return null;
        }

        /// <summary>
        /// Collection values are only subscribed and assigned, not recorded as changes. Other
        /// values are compared: null to null does nothing, null to a value or unequal values record
        /// the change, for example old 5 and new 6 adds ChangePair(5, 6) and then assigns 6 through
        /// the ref argument.
        /// </summary>
        protected void SetFieldValue<T>(ref T oldValue, T newValue, string name)
        {
            if (typeof(T).IsSubclassOf(typeof(BaseObjectCollection)))
            {
                BaseObjectCollection items = newValue as BaseObjectCollection;
                items.AfterObjectAdded += item => CollectionChanged(name, items, item);
                items.AfterObjectRemoved += item => CollectionChanged(name, items, item);
                oldValue = newValue;
                return;
            }

            if (oldValue == null && newValue == null)
            {
                return;
            }

            if (oldValue == null || !oldValue.Equals(newValue))
            {
                FieldChanged(name, oldValue, newValue);
                oldValue = newValue;
            }
        }

        /// <summary>
        /// A repeated change keeps the first OldValue: changing a field from 1 to 2 and then to 3
        /// leaves OldValue 1 and NewValue 3. The event is raised with this call's own old value,
        /// here 2.
        /// </summary>
        protected void FieldChanged(string propertyName, object oldValue, object newValue)
        {
            if (!_dirtyFields.ContainsKey(propertyName))
                _dirtyFields.Add(propertyName, new ChangePair(oldValue, newValue));
            else
            {
                _dirtyFields[propertyName].NewValue = newValue;
            }

            OnPropertyChanged(propertyName, oldValue, newValue);
        }

        /// <summary>
        /// Rebuilds the contents before the event from the contents after it. If the item is
        /// present it was just added, so the old array is everything except it: adding C to [A, B]
        /// gives old [A, B] and new [A, B, C]. Otherwise it was just removed and is appended:
        /// removing B from [A, B, C] gives old [A, C, B].
        /// </summary>
        protected void CollectionChanged(string propertyName, BaseObjectCollection newValue, BaseObject changeItem)
        {
            BaseObject[] oldValues;
            if (newValue.Contains(changeItem))
            {
                oldValues = new BaseObject[newValue.Count - 1];
                int i = 0;
                foreach (BaseObject o in newValue)
                {
                    if (o != changeItem)
                    {
                        oldValues[i] = o;
                        i++;
                    }
                }
            }
            else
            {
                oldValues = new BaseObject[newValue.Count + 1];
                for (int i = 0; i < newValue.Count; i++)
                {
                    oldValues[i] = newValue[i];
                }
                oldValues[oldValues.Length - 1] = changeItem;
            }
            FieldChanged(propertyName, oldValues, newValue.ToArray());
        }

        /// <summary>
        /// Marks the object as saved: it is no longer new and holds no recorded changes.
        /// </summary>
        public void ResetState()
        {
            _isNew = false;
            _dirtyFields.Clear();
            // A save writes the collections' added and removed items too, so those start again here.
            foreach (FieldInfo fi in EntityInfo.GetInfo(GetType()).GetFields(ObjectType.BaseObjectCollection))
                ((BaseObjectCollection)fi.GetValue(this)).ResetCollectionState();
        }

        public bool HasChanged(string fieldname)
        {
            return _dirtyFields.ContainsKey(fieldname);
        }

        /// <summary>
        /// Restores each recorded property; setters that call SetFieldValue may report again, but
        /// the key already exists, so only NewValue changes and the dictionary being enumerated
        /// keeps its entries.
        /// </summary>
        public void RollbackChanges()
        {
            Type t = GetType();
            foreach (KeyValuePair<string, ChangePair> kvp in _dirtyFields)
            {
                PropertyInfo pi = t.GetProperty(kvp.Key);
                // Special case for collections
                if (pi.PropertyType.IsSubclassOf(typeof(BaseObjectCollection)))
                {
                    BaseObjectCollection bc = (BaseObjectCollection)pi.GetValue(this, null);
                    BaseObject[] removed = bc.Removed.ToArray();
                    BaseObject[] added = bc.Added.ToArray();
                    foreach (BaseObject o in removed)
                    {
                        bc.Add(o);
                    }
                    foreach (BaseObject o in added)
                    {
                        bc.Remove(o);
                    }
                    bc.ResetCollectionState();
                    continue;
                }
                pi.SetValue(this, kvp.Value.OldValue, null);
            }
            _dirtyFields.Clear();
        }

        /// <summary>
        /// Relies on ToShortString returning a non-null string.
        /// </summary>
        public override string ToString()
        {
            return ToShortString().Trim();
        }

        /// <summary>
        /// The default reports a new ResultStatus; derived types override it to add their own
        /// checks.
        /// </summary>
        public virtual ResultStatus ValidateSelf()
        {
            return new ResultStatus();
        }

        /// <summary>
        /// The relation and selection hooks below throw unless a derived type overrides them.
        /// </summary>
        public virtual BaseObject SelectRelationItem(Form parent, FieldInfo fieldInfo)
        {
            throw new NotImplementedException();
        }

        public virtual BaseObject CreateRelationItem(Form parent, FieldInfo fieldInfo)
        {
            throw new NotImplementedException();
        }

        public virtual void ShowRelationItem(Form parent, FieldInfo fieldInfo, BaseObject item)
        {
            throw new NotImplementedException();
        }

        public virtual BaseObjectCollection GetObjects(FieldInfo fieldInfo)
        {
            throw new NotImplementedException();
        }

        public virtual Control GetMultiSelectionControl(FieldInfo fieldInfo)
        {
            throw new NotImplementedException();
        }
    }
}
