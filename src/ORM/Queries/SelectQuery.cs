/*
 * Builds and runs a SELECT for one entity type and turns each returned row into a filled-in
 * object. Execute builds the SQL with CreateQuery and stores the rows. GetItem, GetItems and
 * GetAsDictionaryOnPrimaryKey read those rows afterwards, and each builds its objects through
 * CreateItem. A row holds the selected fields first, then IsHidden when the type is recyclable,
 * then the ID last, and CreateItem reads the columns by those positions. Built objects go into a
 * static cache keyed by id and shared by every instance, so an id already loaded comes back as the
 * cached object until ClearCache removes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Dradavex.Common;
using Dradavex.Common.Objects;
using Dradavex.Internationalization;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.ORM.Helpers;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.ORM.Objects;
using Dradavex.ORM.QueryBuilding;
using Dradavex.ORM.Queries.Objects;
using Dradavex.ORM.Relations;

namespace Dradavex.ORM.Queries
{
    internal class SelectQuery : AbstractQuery
    {
        /// <summary>
        /// Raw rows from the last Execute, one object array per row with columns in CreateQuery's
        /// order; empty until Execute runs.
        /// </summary>
        private List<object[]> _valueList;

        readonly ConditionGroup _conditionFields;
        readonly SelectFieldCollection _selectFields;
        readonly PropertyInfo _orderBy;
        /// <summary>
        /// Passed to RelationHelper for every collection field of every row this query builds.
        /// </summary>
        readonly RelationCache _relationCache = new RelationCache();
        /// <summary>
        /// Static, so it spans every SelectQuery; entries stay until one of the ClearCache
        /// overloads removes them.
        /// </summary>
        private readonly static Dictionary<String, BaseObject> _internalCache = new Dictionary<String, BaseObject>();

        public static Query CreateQuery(SelectFieldCollection selectFields, DBEntityInfo info, ConditionGroup conditionGroup, PropertyInfo orderBy)
        {
            // Includes the IsHidden column for recyclable types; Execute uses this overload, so
            // CreateItem finds IsHidden second to last.
            return CreateQuery(selectFields, info, conditionGroup, orderBy, true);
        }

        public static Query CreateQuery(SelectFieldCollection selectFields, DBEntityInfo info, ConditionGroup conditionGroup, PropertyInfo orderBy, bool addIsHiddenFieldWhenNeeded)
        {
            var query = new Query();

            query.Append("SELECT ");

            // With no select fields the query still returns the ID, and IsHidden when present,
            // enough for CreateItem to build an object with only its Id set.
            if (selectFields.Count > 0)
            {
                QueryBuilder.ConvertToQuery(query, selectFields);
            }

            // Placed after the fields and just before the ID, so it is the second-to-last column;
            // for table Person this appends "Person.IsHidden, ".
            if (addIsHiddenFieldWhenNeeded && info.Info.HasRecyclable)
            {
                query.AppendFormat("{0}.IsHidden, ", info.Tablename);
            }

            // Always select ID
            query.AppendFormat("{0}.{0}ID", info.Tablename);
            query.AppendFormat(" FROM {0}", info.Tablename);

            // Types referenced by the conditions; each one adds an inner join.
            var joinedTypes = new Hash<Type>();
            if (conditionGroup != null)
            {
                QueryHelper.FindInnerJoins(conditionGroup, joinedTypes);

                foreach (var type in joinedTypes.Keys)
                {
                    var joinTableName = RelationHelper.GetJoinTablename(info, type);
                    // Joins on the main table's ID column, for example " INNER JOIN X ON
                    // Person.PersonID = X.PersonID ", where X is the join table name from
                    // RelationHelper.
                    query.AppendFormat(" INNER JOIN {0} ON {1}.{1}ID = {0}.{1}ID ", joinTableName, info.Tablename);
                }
            }

            // Joins are added for any non-null group, but WHERE only when the group reports itself
            // valid.
            if (conditionGroup != null && conditionGroup.IsValid)
            {
                query.Append(" WHERE ");
                QueryBuilder.ConvertToQuery(query, conditionGroup);
            }

            if (orderBy != null)
            {
                query.Append(" ORDER BY ");
                // Only the property name is appended, not qualified by a table name.
                query.Append(orderBy.Name);
            }

            return query;
        }

        public SelectQuery(DBEntityInfo info, ConditionGroup conditionFields, ORMGeneric orm, PropertyInfo orderBy)
            : base(info, orm)
        {
            // Every field of the entity is selected in FieldInfos order, which is also the column
            // index CreateItem uses.
            _selectFields = new SelectFieldCollection(info.Info.FieldInfos);

            _conditionFields = conditionFields;

            _valueList = new List<Object[]>();
            _orderBy = orderBy;
        }

        internal static void ClearCache()
        {
            _internalCache.Clear();
        }

        internal static void ClearCache(String id)
        {
            _internalCache.Remove(id);
        }

        public override Boolean Execute()
        {
            Query query = CreateQuery(_selectFields, _info, _conditionFields, _orderBy);
            _valueList = _orm.ConnectionManager.GetItemsAsListOfArrays(query);

            return true;
        }

        public BaseObject GetItem()
        {
            // Exactly one row yields an object; zero rows or more than one yield null.
            if (_valueList.Count == 1)
            {
                return CreateItem(_valueList[0]);
            }

            return null;
        }

        public BaseObjectCollection GetItems(Type collectionType)
        {
            var items = ReflectionHelper.CreateCollectionInstance(collectionType);

            _valueList.ForEach(valueList =>
                                   {
                                       var item = CreateItem(valueList);
                                       items.Add(item);
                                   });

            return items;
        }

        public Dictionary<String, BaseObject> GetAsDictionaryOnPrimaryKey()
        {
            var items = new Dictionary<String, BaseObject>(_valueList.Count);

            _valueList.ForEach(valueList =>
            {
                var item = CreateItem(valueList);
                // Dictionary.Add throws ArgumentException if two rows carry the same id.
                items.Add(item.Id, item);
            });

            return items;
        }

        private BaseObject CreateItem(Object[] valueList)
        {
            // The ID is always the last column, as CreateQuery places it.
            var baseObjectId = valueList[valueList.Length - 1].ToString();
            // A cached object is returned as is, without reading the row's other values.
            if (_internalCache.ContainsKey(baseObjectId))
            {
                return _internalCache[baseObjectId];
            }

            var item = _info.Info.CreateInstance();
            
            item.Id = baseObjectId;
            // Cached before its fields are set, so a nested load that reaches this id, through
            // SetBaseObject or another query, gets this same instance instead of building a second
            // one.
            _internalCache.Add(baseObjectId, item);

            // Field i maps to column i, since the select fields come first in the row.
            for (Int32 i = 0; i < _selectFields.Count; i++)
            {
                switch (_selectFields[i].Info.ObjectType)
                {
                    case ObjectType.BaseType:
                        SetBaseType(item, valueList, i);
                        break;
                    case ObjectType.BaseObject:
                        SetBaseObject(item, valueList, i);
                        break;
                    case ObjectType.BaseObjectCollection:
                        SetBaseObjectCollection(item, i);
                        break;
                    default:
                        // Any other object type ends the whole load with NotImplementedException.
                        throw new NotImplementedException();
                }
            }

            if (_info.Info.HasRecyclable)
            {
                // Second to last, just before the ID; a NULL leaves IsHidden at its default.
                Object value = valueList[valueList.Length - 2];
                if (value != DBNull.Value)
                {
                    item.IsHidden = Convert.ToBoolean(value);
                }
            }
            // Runs only after every field and IsHidden have been set.
            item.ResetState();

            return item;
        }

        private void SetBaseType(BaseObject parentObject, Object[] valueList, Int32 index)
        {
            var value = valueList[index];
            // NULL columns leave the property untouched.
            if (value == DBNull.Value) return;

            if (_selectFields[index].Info.PropertyInfo.PropertyType == typeof(String))
            {
                var stringValue = value.ToString();
                // A string wrapped in brackets, such as "[Title]", is replaced by
                // Translator.GetDefaultValue for the object's type with the key "Title".
                if (stringValue.Length > 1 && stringValue[0] == '[' && stringValue[stringValue.Length - 1] == ']')
                {
                    value = Translator.GetDefaultValue(parentObject.GetType(), stringValue.Substring(1, stringValue.Length - 2));
                }
            }

            if (_selectFields[index].Info.PropertyInfo.PropertyType == typeof(Color))
            {
                // Colors are stored as one integer and rebuilt with Color.FromArgb, matching the
                // Integer column ConvertToFieldTypeHandler defines for colors.
                _selectFields[index].SetValue(parentObject, Color.FromArgb(Convert.ToInt32(value)));
                return;
            }

            _selectFields[index].SetValue(parentObject, value);
        }

        private void SetBaseObject(BaseObject parentObject, Object[] valueList, Int32 index)
        {
            // DBNull.ToString gives an empty string, so a NULL foreign id skips the assignment.
            string baseObjectId = valueList[index].ToString();

            if (!String.IsNullOrEmpty(baseObjectId))
            {
                BaseObject dependentObject;
                if (!_internalCache.ContainsKey(baseObjectId))
                {
                    // Not yet loaded, so the ORM fetches it by the field's type and the id.
                    dependentObject = _orm.GetInternal(_selectFields[index].Info.CSharpType, baseObjectId);
                }
                else
                {
                    dependentObject = _internalCache[baseObjectId];
                }

                _selectFields[index].SetValue(parentObject, dependentObject);
            }
        }

        private void SetBaseObjectCollection(BaseObject parentObject, Int32 index)
        {
            // Collections are not read from the row but through RelationHelper, using this query's
            // condition group and relation cache.
            var items = RelationHelper.GetBaseObjectCollection(_relationCache, _orm, _info.Info, _selectFields[index].Info, parentObject, _conditionFields);

            _selectFields[index].SetValue(parentObject, items);
        }
    }
}
