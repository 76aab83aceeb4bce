/*
 * Caches many-to-many links and the child objects they point to. Filling the collections of many
 * parents then costs one read of the join table and one child query for each parent and child type
 * pair. Links are stored by type pair, then parent id, then a list of child ids, and child objects
 * by child type and then id. LoadMany2Many has to run before lookups for a pair, which
 * GetBaseObjectCollection ensures by checking IsMany2ManyLoaded first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dradavex.Common.Objects;
using Dradavex.ORM.Helpers;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.ORM.Queries;
using Dradavex.ORM.Queries.Objects;
using Dradavex.Model.Objects;

namespace Dradavex.ORM.Relations
{
    internal class RelationCache
    {
        /// <summary>
        /// Keyed by CreateMany2ManyKey and then by parent id; each list holds child ids in the
        /// order the join rows were read, duplicates included.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, List<string>>> _relationCache = new Dictionary<string, Dictionary<string, List<string>>>();
        /// <summary>
        /// Keyed by child type alone, so a load for another parent type with the same child type
        /// replaces the objects stored here.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<string, BaseObject>> _childObjects = new Dictionary<Type, Dictionary<string, BaseObject>>();

        /// <summary>
        /// The key holds the parent and the child type, so each join table has its own entry.
        /// </summary>
        private string CreateMany2ManyKey(Type parentType, Type childType)
        {
            return "m2m_" + parentType.FullName + "_" + childType.FullName;
        }

        /// <summary>
        /// A key exists only once a join row has been recorded, so after loading an empty join
        /// table this still returns false.
        /// </summary>
        public bool IsMany2ManyLoaded(Type parentType, Type childType)
        {
            var key = CreateMany2ManyKey(parentType, childType);
            return _relationCache.ContainsKey(key);
        }

        /// <summary>
        /// Reads every row of the join table, not just the rows for one parent, and records each
        /// parent and child id pair. All distinct child ids then go into one IN query on the child
        /// table, and the loaded objects are stored by primary key.
        /// </summary>
        public void LoadMany2Many(ORMGeneric orm, Type parentType, Type childType, ConditionGroup conditionGroup)
        {
            var info = new DBEntityInfo(parentType);
            string joinTablename = RelationHelper.GetJoinTablename(info, childType);
            Query q = new Query();
            q.AppendFormat("SELECT {0}, {1} FROM {2}", parentType.Name + "ID", childType.Name + "ID", joinTablename);
            Hash<string> childIds = new Hash<string>();
            using(IDataReader reader = orm.ConnectionManager.ExecuteReader(q))
            {
                while(reader.Read())
                {
                    string parentId = reader.GetString(0);
                    string childId = reader.GetString(1);
                    // The Hash holds each child id once for the IN list, even when many parents
                    // share a child.
                    if(!childIds.Contains(childId))
                    {
                        childIds.Add(childId);
                    }
                    Add(parentId, parentType, childType, childId);
                }
            }

            // don't use paging for selecting all m2m child ids!!!!
            if(childIds.Keys.Length > 0)
            {
                SelectQuery childQuery = new SelectQuery(new DBEntityInfo(childType),
                    new ConditionGroup(OperationType.And, new IdentifierInCondition(new DBEntityInfo (childType), childIds.Keys)),
                    orm, null);
                childQuery.Execute();

                // Kept per child type, beside the objects loaded for other child types.
                _childObjects[childType] = childQuery.GetAsDictionaryOnPrimaryKey();
            } else
            {
                _childObjects[childType] = new Dictionary<string, BaseObject>();
            }

        }
        /// <summary>
        /// Creates the nested dictionary and list on first use; the child id is appended without a
        /// duplicate check.
        /// </summary>
        private void Add(string parentId, Type parentType, Type childType, string childId)
        {
            string key = CreateMany2ManyKey(parentType, childType);
            Dictionary<string, List<string>> parentDictionary;
            if(!_relationCache.ContainsKey(key))
            {
                parentDictionary = new Dictionary<string, List<string>>();
                _relationCache.Add(key, parentDictionary);
            }
            else
            {
                parentDictionary = _relationCache[key];
            }
            List<string> childIds;
            if (!parentDictionary.ContainsKey(parentId))
            {
                childIds = new List<string>();
                parentDictionary.Add(parentId, childIds);
            }
            else
            {
                childIds = parentDictionary[parentId];
            }
            childIds.Add(childId);
        }

        /// <summary>
        /// Returns the stored list itself, so any change a caller makes to it also changes the
        /// cache. For a type pair or parent that was not loaded, a new empty list is returned.
        /// </summary>
        public List<string> GetMany2ManyChildIds(string parentId, Type parentType, Type childType)
        {
            string key = CreateMany2ManyKey(parentType, childType);
            if(_relationCache.ContainsKey(key) && _relationCache[key].ContainsKey(parentId))
            {
                return _relationCache[key][parentId];
            }
            else
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Only objects loaded by LoadMany2Many for this child type are found; orm is not used.
        /// </summary>
        public BaseObject GetChildObject(ORMGeneric orm, Type type, string id)
        {
            if(_childObjects.ContainsKey(type) && _childObjects[type].ContainsKey(id))
            {
                return _childObjects[type][id];
            }
            else
            {
                return null;
            }
        }
    }
}
