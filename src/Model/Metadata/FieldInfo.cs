/*
 * Wraps a reflected property and caches metadata about it. The metadata covers its kind (related
 * object, collection of objects or plain value), the relation style, and the column, required,
 * unique, currency and default-value settings, along with its translated label and access to its
 * value. Instances come from GetInfo, which keeps one per PropertyInfo in a static dictionary, so
 * each setting is worked out once and then reused. Most settings sit in nullable fields that a Set
 * method fills the first time their getter runs. Relation checks go through EntityInfo: Parent is
 * found from the property's reflected type, and a collection's item type comes from creating an
 * instance of the collection.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using Dradavex.Model.Enumerations;
using Dradavex.Model.Objects;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.ORM;
using Dradavex.Model.Attributes.Type;
using Dradavex.Internationalization;

namespace Dradavex.Model.Metadata {
  [System.Diagnostics.DebuggerDisplay("FieldInfo: Name={Name}")]
  public class FieldInfo {
    #region Factory
    private static readonly Dictionary<PropertyInfo,FieldInfo> _infoList = new Dictionary<PropertyInfo,FieldInfo>();
    /// <summary>
    /// Creates the entry on the first request and returns the cached one afterwards. The
    /// one-argument constructor used here leaves Parent to be resolved lazily.
    /// </summary>
    public static FieldInfo GetInfo(PropertyInfo propertyInfo) {
      if (!_infoList.ContainsKey(propertyInfo)) _infoList.Add(propertyInfo, new FieldInfo(propertyInfo));
      return _infoList[propertyInfo];
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Lets a subclass set Parent up front instead of deriving it from the property's reflected
    /// type.
    /// </summary>
    protected FieldInfo(PropertyInfo propertyInfo, EntityInfo parentInfo) : this(propertyInfo) { _parent = parentInfo; }
    protected FieldInfo(PropertyInfo propertyInfo) { _propertyInfo = propertyInfo; }
    #endregion

    #region YAM helper methods
    protected readonly PropertyInfo _propertyInfo;

    /// <summary>
    /// Property name
    /// </summary>
    public string Name { get { return _propertyInfo.Name; } }

    public PropertyInfo PropertyInfo { get { return _propertyInfo; } }

    /// <summary>
    /// Cache for GetSingleTypeInfo. It stays null until that method is first called.
    /// </summary>
    private EntityInfo _singleInfo;

    #region ObjectType
    private ObjectType? _objectType;
    public ObjectType ObjectType {
      get {
        if (!_objectType.HasValue) SetObjectType();
        return _objectType.Value;
      }
    }
    /// <summary>
    /// Only strict subclasses match, because IsSubclassOf is false for BaseObject or
    /// BaseObjectCollection themselves; those types fall through to BaseType. A collection is
    /// one-to-many when its item entity has a field named after the parent type. For example, a
    /// Customer property holding Order items is one-to-many if Order has a field named Customer.
    /// </summary>
    private void SetObjectType() {
      if (_propertyInfo.PropertyType.IsSubclassOf(typeof(BaseObject))) 
        _objectType = ObjectType.BaseObject;
      else if (_propertyInfo.PropertyType.IsSubclassOf(typeof(BaseObjectCollection))) {
        _objectType = ObjectType.BaseObjectCollection;
        EntityInfo singleInfo = GetSingleTypeInfo();
        foreach (FieldInfo f in singleInfo.FieldInfos)
          if (f.Name == Parent.Type.Name) {
            _isOneToManyRelation = true;
            break;
          }
      } else
        _objectType = ObjectType.BaseType;
    }

    private bool _isOneToManyRelation;
    public bool IsOneToManyRelation {
      get {
        // The flag is set while the object type is worked out, so that comes first.
        if (!_objectType.HasValue) SetObjectType();
        return _isOneToManyRelation;
      }
    }
    /// <summary>
    /// This is a plain negation, so it reads true for any field whose one-to-many flag is unset,
    /// whether or not the field is a collection.
    /// </summary>
    public bool IsManyToManyRelation { get { return !IsOneToManyRelation; } }
    

    #endregion

    #region C# support
    public Type CSharpType { get { return _propertyInfo.PropertyType; } }
    #endregion

    #region HasColumn?
    private bool? _hasColumn;
    public bool HasColumn {
      get {
        if (!_hasColumn.HasValue) SetHasColumn();
        return _hasColumn.Value;
      }
    }
    private void SetHasColumn() {
      // Columns are on by default; a NoColumnAttribute on the property turns the column off.
      _hasColumn = !_propertyInfo.IsDefined(typeof(NoColumnAttribute), false);
    }
    #endregion
    
    #region Required
    private bool? _isRequired;
    public bool IsRequired {
      get {
        if (!_isRequired.HasValue) SetIsRequired();
        return _isRequired.Value;
      }
    }
    private void SetIsRequired() {
      _isRequired = _propertyInfo.IsDefined(typeof(IsRequiredAttribute), false);
    }
    #endregion
    
    #region Default Value
    private object _defaultValue;
    public object DefaultPropertyValue {
      get {
        // Null also means "not read yet". A property with no DefaultPropertyValue, or with a null
        // default, is therefore looked up again on every read.
        if (_defaultValue == null) SetDefaultValue();
        return _defaultValue;
      }
    }
    private void SetDefaultValue() {
      // Only the first attribute found is used.
      object[] values = _propertyInfo.GetCustomAttributes(typeof(DefaultPropertyValue), false);

      if (values.Length > 0)
        _defaultValue = ((DefaultPropertyValue)values[0]).Value;
    }
    #endregion

    #region IsUnique
    private bool? _isUnique;
    public bool IsUnique {
      get {
        if (!_isUnique.HasValue) SetIsUnique();
        return _isUnique.Value;
      }
    }
    private void SetIsUnique() {
      _isUnique = _propertyInfo.IsDefined(typeof(IsUniqueAttribute), false);
    }
    #endregion
    
    #region IsCurrency
    public bool? _isCurrency;
    public bool IsCurrency {
      get {
        if (!_isCurrency.HasValue) SetIsCurrency();
        return _isCurrency.Value;
      }
    }
    private void SetIsCurrency() {
      _isCurrency = _propertyInfo.IsDefined(typeof(CurrencyTypeAttribute), false);
    }
    #endregion

    #region Parent EntityInfo
    private EntityInfo _parent;
    public EntityInfo Parent {
      get {
        if (_parent == null) SetParentInfo();
        return _parent;
      }
    }
    private void SetParentInfo() {
      // ReflectedType is the type the PropertyInfo was obtained from. For an inherited property
      // this can be the derived type rather than the declaring one.
      _parent = EntityInfo.GetInfo(_propertyInfo.ReflectedType);
    }
    #endregion

    #endregion

    #region Public helper methods

    #region Type helper methods
    public bool IsBaseObject() { return ObjectType == ObjectType.BaseObject; }
    public bool IsBaseObjectCollection() { return ObjectType == ObjectType.BaseObjectCollection; }
    public bool IsType(Type t) { return _propertyInfo.PropertyType == t; }
    public bool IsEnumeration() { return _propertyInfo.PropertyType.IsEnum; }
    #endregion
    #region Text helper methods
    public string GetTextWithoutAltKey() {
      string text = Translator.Get(_propertyInfo);
      // Removes every '&', so "&Save" becomes "Save". A null translation is returned as null.
      if (text != null) text = text.Replace("&", "");
      return text;
    }
    public string GetTextWithAltKey() {
      return Translator.Get(_propertyInfo);
    }
    #endregion
    #region Related info helper methods
    public EntityInfo GetSingleTypeInfo() {
      if (_singleInfo == null) {
        // Creates an instance of the collection type only to ask for its item type. The property
        // type therefore needs a public parameterless constructor, or Activator throws
        // MissingMethodException.
        BaseObjectCollection collection = (BaseObjectCollection) Activator.CreateInstance(_propertyInfo.PropertyType);
        _singleInfo = EntityInfo.GetInfo(collection.GetSingleType());
      }
      return _singleInfo;
    }
    #endregion
    #region Value helper methods
    public bool HasValue(BaseObject item) {
      // A DateTime counts as set only when it is later than a fixed cutoff date, so
      // DateTime.MinValue reads as unset. Any other type counts as set when it is not null, which
      // a non-nullable int always is.
      return _propertyInfo.PropertyType == typeof(DateTime) ? (DateTime) _propertyInfo.GetValue(item, null) > new DateTime(1979, 5, 13) : _propertyInfo.GetValue(item, null) != null;
    }
    public T GetTypeAttribute<T>() where T : TypeAttribute {
      // Returns null when the property has no attribute of type T.
      return (T)Attribute.GetCustomAttribute(_propertyInfo, typeof(T), false);
    }

    public T GetValue<T>(BaseObject item) {
      object o = GetValue(item);
      // Null becomes default(T). Anything else is cast directly, so a boxed value type must match
      // T exactly; a boxed int read as long, for example, throws InvalidCastException.
      return o != null ? (T) o : default(T);
    }
    public object GetValue(BaseObject item) {
      return _propertyInfo.GetValue(item, null);
    }

    public void SetValue<T>(BaseObject item, T value) {
      // No conversion happens here: the value must be assignable to the property type, or
      // PropertyInfo.SetValue throws ArgumentException.
      _propertyInfo.SetValue(item, value, null);
    }
    #endregion

    #endregion
  }
}
