/*
 * Builds reflection metadata for entity types and caches it by full type name, so GetInfo inspects
 * each type once per process. The constructor walks the public instance properties, gathering a
 * FieldInfo for each kept field and noting the Id property as the primary key and a DefaultSort
 * property as the default sort. The object kind and the recyclable, cached and table flags are
 * worked out on first access and then stored. For collection types, GetSingleTypeInfo asks an
 * instance for its element type and returns that type's cached metadata.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Objects;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Attributes.ORM;

namespace Dradavex.Model.Metadata
{
    [System.Diagnostics.DebuggerDisplay("EntityInfo: Type.Name={Type.Name}")]
    public class EntityInfo
    {
        protected readonly Type _type;

        /// <summary>
        /// Process-wide cache keyed by FullName; entries are never removed.
        /// </summary>
        private static readonly Dictionary<string, EntityInfo> _infoList = new Dictionary<string, EntityInfo>();
        private FieldInfo _defaultSortFieldInfo;
        private FieldInfo _primaryKeyFieldInfo;
        private EntityInfo _singleTypeInfo;
        private ObjectType? _objectType;
        private bool? _hasRecyclable;
        private bool? _hasCached;
        private bool? _hasTable;

        private readonly DefaultObject[] _defaultObjects;
        private readonly List<FieldInfo> _fieldInfos;

        private static string GetKey(Type t)
        {
            return t.FullName;
        }

        public static EntityInfo GetInfo(Type type)
        {
            var key = GetKey(type);

            // Building the EntityInfo runs the reflection scan once, and later calls return that
            // same instance.
            if (!_infoList.ContainsKey(key))
            {
                _infoList.Add(key, new EntityInfo(type));
            }

            return _infoList[key];
        }
        
        public static bool IsBaseObject(Type type)
        {
            return type.IsSubclassOf(typeof(BaseObject));
        }
        private static bool IsBaseObject(ObjectType objectType)
        {
            return objectType == ObjectType.BaseObject;
        }

        public DefaultObject[] DefaultObjects
        {
            get { return _defaultObjects; }
        }

        public FieldInfo PrimaryKeyFieldInfo
        {
            get { return _primaryKeyFieldInfo; }
        }

        public FieldInfo DefaultSortFieldInfo
        {
            get { return _defaultSortFieldInfo; }
        }

        public bool HasDefaultSort
        {
            get { return _defaultSortFieldInfo != null; }
        }

        public List<FieldInfo> FieldInfos
        {
            get { return _fieldInfos; }
        }

        public Type Type
        {
            get { return _type; }
        }

        #region objecttype
        public ObjectType ObjectType
        {
            get { if (!_objectType.HasValue) SetObjectType(); return _objectType.Value; }
        }

        public bool HasRecyclable
        {
            get { if (!_hasRecyclable.HasValue) SetHasRecyclable(); return _hasRecyclable.Value; }
        }

        public bool HasCached
        {
            get { if (!_hasCached.HasValue) SetHasCached(); return _hasCached.Value; }
        }

        public bool HasTable
        {
            get { if (!_hasTable.HasValue) SetHasTable(); return _hasTable.Value; }
        }

        protected EntityInfo(Type type)
        {
            this._type = type;

            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            // The false argument reads only attributes declared on the type itself, so
            // DefaultObject entries on base classes are not picked up.
            this._defaultObjects = (DefaultObject[])type.GetCustomAttributes(typeof(DefaultObject), false);
            this._fieldInfos = new List<FieldInfo>(properties.Length);

            foreach (var propertyInfo in properties)
            {
                // IsHidden is kept only on types marked Recyclable, where IgnoreType cannot remove
                // it; on any other type it is dropped.
                if (propertyInfo.Name == "IsHidden")
                {
                    //Recyclable objects need a hidden field to move them to the recycle bin
                    if (type.IsDefined(typeof(RecyclableAttribute), false))
                    {
                        this._fieldInfos.Add(FieldInfo.GetInfo(propertyInfo));
                    }
                }
                else if (!propertyInfo.IsDefined(typeof(Attributes.Type.IgnoreTypeAttribute), true))
                {
                    this._fieldInfos.Add(FieldInfo.GetInfo(propertyInfo));
                }

                // Id and DefaultSort are detected even on ignored properties, so an ignored Id
                // still becomes the primary key; if several properties carry DefaultSort, the last
                // one in reflection order wins.
                if (propertyInfo.Name == "Id")
                {
                    this._primaryKeyFieldInfo = FieldInfo.GetInfo(propertyInfo);
                }

                if (propertyInfo.IsDefined(typeof(DefaultSortAttribute), true))
                {
                    this._defaultSortFieldInfo = FieldInfo.GetInfo(propertyInfo);
                }
            }
        }

        private void SetObjectType()
        {
            // IsSubclassOf is false for the type itself, so BaseObject and BaseObjectCollection
            // themselves fall through to BaseType.
            if (_type.IsSubclassOf(typeof(BaseObject)))
            {
                _objectType = Dradavex.Model.Enumerations.ObjectType.BaseObject;
                return;
            }
            if (_type.IsSubclassOf(typeof(BaseObjectCollection)))
            {
                _objectType = Dradavex.Model.Enumerations.ObjectType.BaseObjectCollection;
                return;
            }
            _objectType = Dradavex.Model.Enumerations.ObjectType.BaseType;
        }

        /// <summary>
        /// Like Cached and HasNoTable, Recyclable is looked up only on the type itself; HasTable is
        /// true whenever the HasNoTable marker is absent.
        /// </summary>
        private void SetHasRecyclable()
        {
            _hasRecyclable = _type.IsDefined(typeof(RecyclableAttribute), false);
        }

        private void SetHasCached()
        {
            _hasCached = _type.IsDefined(typeof(CachedAttribute), false);
        }

        private void SetHasTable()
        {
            _hasTable = !_type.IsDefined(typeof(HasNoTableAttribute), false);
        }
        #endregion

        public bool IsBaseObject()
        {
            return IsBaseObject(this.ObjectType);
        }

        public bool IsBaseObjectCollection()
        {
            return ObjectType == ObjectType.BaseObjectCollection;
        }

        /// <summary>
        /// Ignored properties are never in _fieldInfos, so they are never returned here.
        /// </summary>
        public List<FieldInfo> GetUniqueFields()
        {
            return _fieldInfos.FindAll(fieldInfo => fieldInfo.IsUnique);
        }

        public EntityInfo GetSingleTypeInfo()
        {
            if (_singleTypeInfo == null)
            {
                // The collection type needs a public parameterless constructor; the instance is
                // used only to ask GetSingleType, and the result is cached.
                var collection = (BaseObjectCollection)Activator.CreateInstance(_type);
                _singleTypeInfo = GetInfo(collection.GetSingleType());
            }
            return _singleTypeInfo;
        }

        /// <summary>
        /// Throws InvalidCastException when the type is not a BaseObject.
        /// </summary>
        public BaseObject CreateInstance()
        {
            return (BaseObject)Activator.CreateInstance(_type);
        }

        public IEnumerable<FieldInfo> GetFields(ObjectType objectTypes)
        {
            // Runs lazily per enumeration; e.g. passing A|B yields fields of type A, since (A|B)&A
            // == A, skips fields of type C, and always yields a field whose ObjectType is zero.
            foreach (var fieldInfo in _fieldInfos)
            {
                //	bitflags and bitwise and: check for the presence of the passed objecttype in the fieldype
                if ((objectTypes & fieldInfo.ObjectType) != fieldInfo.ObjectType)
                {
                    continue;
                }
                yield return fieldInfo;
            }
        }

    }
}
