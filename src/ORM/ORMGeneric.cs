/*
 * Provides the data-access entry points for model objects: fetching by id or by condition,
 * counting, existence checks, saving, deleting, reverting and join-row maintenance. Each operation
 * builds a query object over entity metadata and runs it while holding a lock on the connection
 * manager, opening the connection first and closing it in a finally block. Reads of recyclable
 * types are filtered to exclude hidden rows, and cached types go through an in-memory performance
 * cache. Writes pass a security check and, for saves and reverts, validation before any query
 * runs, and successful writes handle relations and call NotifyChanges.
 */
using Dradavex.Model.Objects;
using System;
using System.Data;
using System.Reflection;
using Dradavex.ORM.Helpers;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.ORM.Queries;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Metadata;
using Dradavex.Security;

namespace Dradavex.ORM 
{
    public class ORMGeneric : IDisposable
    {
        /// <summary>
        /// Every query method here locks on this object, which serialises their open-query-close
        /// sequences on this instance.
        /// </summary>
        private readonly ConnectionManager _connectionManager;
        internal ConnectionManager ConnectionManager
        {
            get { return _connectionManager; }
        }

        /// <summary>
        /// Holds fetched items of types marked as cached; GetInternal looks here by id before
        /// querying, and fetches of such types add their results.
        /// </summary>
        private readonly PerformanceCache _performanceCache = new PerformanceCache();
        
        /// <summary>
        /// The connection is handed to the connection manager, which opens and closes it around
        /// each operation and is disposed with this instance.
        /// </summary>
        public ORMGeneric(IDbConnection connection)
        {
            _connectionManager = new ConnectionManager(connection);
        }

        public void Dispose()
        {
            _connectionManager.Dispose();
            _performanceCache.Dispose();
        }

        /// <summary>
        /// Called by SaveInternal when notification is requested, by Delete and by Revert, each
        /// after its query succeeds. The base version throws, so a subclass must override it before
        /// those operations are used.
        /// </summary>
        protected virtual void NotifyChanges(ChangeType changeType, BaseObject baseObject)
        {
            throw new NotImplementedException();
        }
        
        /// <summary>
        /// Runs the schema update for the given assembly's types only when the stored database
        /// metadata reports that it is not the current version.
        /// </summary>
        protected void UpdateDatabase(System.Reflection.Assembly objectAssembly)
        {
            if (!TableGenerator.DatabaseMetadata.IsCurrentVersion(this))
            {
                TableGenerator.DatabaseMetadata.UpdateDatabase(objectAssembly, this);
            }
        }

        public T Get<T>(string id) where T: BaseObject
        {
            return (T)Get(typeof(T), id);
        }

        /// <summary>
        /// Clears the select-query cache once the fetch completes; GetInternal itself leaves that
        /// cache in place.
        /// </summary>
        public BaseObject Get(Type type, string id)
        {
            var result = GetInternal(type, id);
            SelectQuery.ClearCache();
            return result;
        }

        /// <summary>
        /// For a cached type the performance cache is tried first by id alone, and a hit returns
        /// without touching the database. On a miss a single identifier condition selects the row,
        /// and a found item of a cached type is added to the cache. Returns null when no row
        /// matches.
        /// </summary>
        internal BaseObject GetInternal(Type type, string id)
        {
            var info = new DBEntityInfo(type);
            Model.Objects.BaseObject item = null;
            
            //Apply perf cache 
            if (info.Info.HasCached)
            {
                item = _performanceCache.GetItem(id);
            }

            if (item == null)
            {
                lock (_connectionManager)
                {
                    try
                    {
                        _connectionManager.OpenConnection();

                        var cg = new ConditionGroup(OperationType.And);
                        cg.Conditions.Add(new IdentifierCondition(info, id));

                        var query = new SelectQuery(info, cg, this, null);
                        query.Execute();
                        item = query.GetItem();

                        if (item != null && info.Info.HasCached)
                        {
                            _performanceCache.Add(item);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        _connectionManager.CloseConnection();
                    }
                }
            }

            return item;
        }


        /// <summary>
        /// Passes a null element type so GetAll reads it from the collection type.
        /// </summary>
        public T GetAll<T>() where T: BaseObjectCollection
        {
            return (T)GetAll(null, typeof(T));
        }

        public BaseObjectCollection GetAll(System.Type singleType, System.Type collectionType)
        {
            // The collection type is instantiated through its parameterless constructor only to
            // ask which element type it holds.
            if (singleType == null)
            {
                BaseObjectCollection collection;
                collection = (BaseObjectCollection)Activator.CreateInstance(collectionType);
                singleType = collection.GetSingleType();
            }

            return GetItems(collectionType, singleType, null);
        }


        public BaseObjectCollection GetItems(Type collectionType, Type singleType, ConditionGroup conditionGroup)
        {
            return GetItems(collectionType, singleType, conditionGroup, null);
        }


        /// <summary>
        /// Builds the effective filter before querying: the entity's default sort fills in a
        /// missing orderBy, and recyclable types get a hidden-row filter. The fetched collection is
        /// then trimmed for the special type and, for cached types, added to the performance cache.
        /// </summary>
        public BaseObjectCollection GetItems(Type collectionType, Type singleType, ConditionGroup conditionGroup, PropertyInfo orderBy)
        {
            var info = new DBEntityInfo(singleType);

            //Use default orderby if the query is unsorted and there is a default deinfed
            if (orderBy == null && info.Info.HasDefaultSort)
            {
                orderBy = info.Info.DefaultSortFieldInfo.PropertyInfo;
            }
            
            //Apply recyclebin rules
            if (info.Info.HasRecyclable)
            {
                var field = new DBFieldInfo(BaseObject.Properties.IsHidden);

                // The hidden-row filter is skipped when the caller already tests IsHidden anywhere
                // in the condition tree. This lets GetHiddenItems ask for IsHidden = true without
                // that condition being contradicted.
                if (!HasFieldTypeCondition(conditionGroup, field))
                {
                    var newCg = new ConditionGroup(OperationType.Or);
                    newCg.Conditions.Add(new ComparisonCondition(ComparisonType.Equal, field, false));
                    newCg.Conditions.Add(new IsNullCondition(field));
                    
                    // The result is (caller's conditions) AND (IsHidden = false OR IsHidden IS
                    // NULL), so rows with no hidden flag count as visible; with no caller
                    // conditions only the OR group is used.
                    if(conditionGroup!=null)
                        conditionGroup = new ConditionGroup(OperationType.And) { ConditionGroups = { conditionGroup, newCg } };
                    else
                        conditionGroup = newCg;
                }
            }

            lock (_connectionManager)
            {
                try
                {
                    _connectionManager.OpenConnection();

                    var query = new SelectQuery(info, conditionGroup, this, orderBy);
                    query.Execute();

                    var items = query.GetItems(collectionType);

                    //Apply limit on rooms
                    if (IsSpecialType(singleType))
                    {
                        // Only the first maxRooms items in query order are kept. For example, with
                        // a limit of 5 and 8 rows, RemoveRange(5, 3) drops the last three.
                        int maxRooms = Security.Security.MaximumNumberOfRooms;
                        if (items.Count > maxRooms)
                        {
                            items.RemoveRange(maxRooms, items.Count - maxRooms);
                        }
                    }
                    
                    if (items != null && info.Info.HasCached)
                    {
                        _performanceCache.Add(items);
                    }

                    return items;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    _connectionManager.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Searches the condition tree depth-first, checking a group's own conditions before
        /// recursing into its nested groups. It returns true at the first condition that tests the
        /// given field, and null groups or lists count as empty.
        /// </summary>
        private bool HasFieldTypeCondition(ConditionGroup cg, DBFieldInfo fieldInfo)
        {
            if (cg == null)
                return false;

            if (cg.Conditions != null)
            {
                foreach (var condition in cg.Conditions)
                {
                    if (condition.IsFieldTypeCondition(fieldInfo))
                        return true;
                }
            }

            if (cg.ConditionGroups != null)
            {
                foreach (var conditionGroup in cg.ConditionGroups)
                {
                    if (HasFieldTypeCondition(conditionGroup, fieldInfo))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Wraps the id in an AND group and delegates to the condition-based overload, so the
        /// hidden-row filter applies to id lookups too.
        /// </summary>
        public bool Exists(Type type, string id)
        {
            var info = new DBEntityInfo(type);

            var cg = new ConditionGroup(OperationType.And);
            cg.Conditions.Add(new IdentifierCondition(info, id));
            
            return Exists(type, cg);
        }

        public bool Exists(Type singleType, ConditionGroup conditionGroup)
        {
            var info = new DBEntityInfo(singleType);
            
            //Apply recyclebin rules
            if (info.Info.HasRecyclable)
            {
                var field = new DBFieldInfo(BaseObject.Properties.IsHidden);
                // Unlike GetItems, the filter here is only IsHidden = false, and it is added even
                // when the caller's group already tests IsHidden. The caller's group is nested
                // under this new AND group.
                var newCg = new ConditionGroup(OperationType.And, new ComparisonCondition(ComparisonType.Equal, field, false));
                
                if (conditionGroup != null)
                    newCg.ConditionGroups.Add(conditionGroup);
                
                conditionGroup = newCg;
            }

            lock (_connectionManager)
            {
                try
                {
                    _connectionManager.OpenConnection();
                    var query = new ExistQuery(info, conditionGroup, this);
                    query.Execute();

                    return query.HasExistingElements;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    _connectionManager.CloseConnection();
                }
            }
        }

        public int GetCount<T>()
        {
            return GetCount(typeof (T), null);
        }

        /// <summary>
        /// Applies the same IsHidden = false filter as Exists before running a count query.
        /// GetCount&lt;T&gt; passes no conditions, so it counts every row of the type that passes
        /// that filter.
        /// </summary>
        public int GetCount(Type singleType, ConditionGroup conditionGroup)
        {
            var info = new DBEntityInfo(singleType);

            //Apply recyclebin rules
            if (info.Info.HasRecyclable)
            {
                var field = new DBFieldInfo(BaseObject.Properties.IsHidden);
                var newCg = new ConditionGroup(OperationType.And, new ComparisonCondition(ComparisonType.Equal, field, false));

                if (conditionGroup != null)
                    newCg.ConditionGroups.Add(conditionGroup);

                conditionGroup = newCg;
            }

            lock (_connectionManager)
            {
                try
                {
                    _connectionManager.OpenConnection();
                    var query = new CountQuery(info, conditionGroup, this);
                    query.Execute();

                    return query.NumberOfResults;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    _connectionManager.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Matches on the simple type name only, so any type named Room, in any namespace, gets the
        /// room limits in GetItems, SaveInternal and Revert.
        /// </summary>
        private bool IsSpecialType(Type t)
        {
            return t.Name == "Room";
        }





        /// <summary>
        /// When the security check disallows saving, an empty result with no errors is returned and
        /// nothing is written.
        /// </summary>
        public ResultStatus Save<T>(T item) where T : BaseObject
        {
            if (!Dradavex.Security.Security.IsAllowedToSave())
                return new ResultStatus();

            return SaveInternal(item);
        }

        internal ResultStatus SaveInternal<T>(T item) where T : BaseObject
        {
            return SaveInternal(item, true);
        }

        /// <summary>
        /// The steps run in a fixed order: skip clean items, validate, check the room limit for new
        /// items, and only then take the lock and write. Relations are saved only after the main
        /// save query succeeds, followed by notification and the state reset.
        /// </summary>
        protected internal ResultStatus SaveInternal<T>(T item, bool notifyChanges) where T : BaseObject
        {
            var result = new ResultStatus();

            // A clean item returns an empty, successful result without validation or any query.
            if (!item.IsDirty)
                return result;

            Dradavex.Model.Metadata.EntityInfo info = Model.Metadata.EntityInfo.GetInfo(item.GetType());

            ValidateItem(item, result, info);
            
            //Only allow new items over a certain limit (Except rooms as those have another limit constraint)
            if(item.IsNew && IsSpecialType(typeof(T)) && Security.Security.IsMaxRoomCountReached(GetCount(typeof(T), null)))
            {
                result.AddError(Translator.Get(ValidationText.MaxRoomsReached));
                return result;
            }

            // Validation errors gathered above stay in the result, and a room-limit failure adds
            // its error to them. Any failure stops here, before the lock is taken.
            if (result.HasFailed)
                return result;
            
            lock (_connectionManager)
            {
                try
                {
                    _connectionManager.OpenConnection();

                    var query = new SaveQuery(item, this);
                    if (query.Execute())
                    {
                        //Save all relations
                        foreach (var fieldInfo in info.GetFields(Dradavex.Model.Enumerations.ObjectType.BaseObjectCollection))
                        {
                            // Many-to-many fields are written using only the connection manager,
                            // while one-to-many saves also receive this instance.
                            if (fieldInfo.IsManyToManyRelation)
                                RelationHelper.SaveMany2Many(item, fieldInfo, _connectionManager);
                            else
                                RelationHelper.SaveOne2Many(this, item, fieldInfo, _connectionManager);
                        }

                        // IsNew still reflects the pre-save state because ResetState runs
                        // afterwards, so the change type is Create for a first save and Update
                        // otherwise.
                        if (notifyChanges)
                            NotifyChanges(item.IsNew ? ChangeType.Create : ChangeType.Update, item);

                        item.ResetState();
                    }
                    else
                    {
                        // When the save query reports failure, a translated error is returned and
                        // the relation saves, notification and state reset are all skipped.
                        result.AddError(Translator.Get(ValidationText.ItemCouldNotBeSavedRefreshAndTryAgain));
                    }

                    return result;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    _connectionManager.CloseConnection();
                }
            }
        }

        /// <summary>
        /// New items have never been written, so they return an empty result without a query; a
        /// failed security check also returns an empty result.
        /// </summary>
        public ResultStatus Delete<T>(T item) where T: BaseObject
        {
            var result = new ResultStatus();
            
            if (item.IsNew)
                return result;

            if (!Dradavex.Security.Security.IsAllowedToSave())
                return result;

            lock (_connectionManager)
            {
                try
                {
                    _connectionManager.OpenConnection();

                    var query = new DeleteQuery(item, this);
                    if (query.Execute())
                    {
                        Dradavex.Model.Metadata.EntityInfo info = Model.Metadata.EntityInfo.GetInfo(item.GetType());

                        //If no recyclable, delete all relations
                        if (!info.HasRecyclable)
                        {
                            // For recyclable types the relation rows are left in place.
                            foreach (var fieldInfo in info.GetFields(Dradavex.Model.Enumerations.ObjectType.BaseObjectCollection))
                            {
                                if (fieldInfo.IsManyToManyRelation)
                                    RelationHelper.DeleteMany2Many(item, fieldInfo, _connectionManager);
                                else
                                    RelationHelper.DeleteOne2Many(item, fieldInfo, _connectionManager);
                            }
                        }

                        NotifyChanges(ChangeType.Delete, item);
                    }
                    else
                    {
                        result.AddError(Translator.Get(ValidationText.ItemCouldNotBeDeletedRefreshAndTryAgain));
                    }

                    // The select-query cache entry for this id is cleared whether or not the
                    // delete query succeeded.
                    SelectQuery.ClearCache(item.Id); 
                    return result;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    _connectionManager.CloseConnection();
                }
            }
        }
        

        /// <summary>
        /// Removes the join rows linking id1 of t1 with id2 of t2, with no validation, relation
        /// handling or notification.
        /// </summary>
        public ResultStatus DeleteJoinItems(System.Type t1, System.Type t2, string id1, string id2)
        {
            var result = new ResultStatus();
            if (!Dradavex.Security.Security.IsAllowedToSave())
                return result;

            lock (_connectionManager)
            {
                try
                {
                    _connectionManager.OpenConnection();
                    var query = new DeleteJoinQuery(new DBEntityInfo(t1), new DBEntityInfo(t2), id1, id2, this);

                    if (!query.Execute())
                    {
                        result.AddError(Translator.Get(ValidationText.ItemCouldNotBeDeletedRefreshAndTryAgain));
                    }

                    return result;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    _connectionManager.CloseConnection();
                }
            }
        }

        public bool HasJoinItems(System.Type t1, System.Type t2, string id1, string id2)
        {
            lock (_connectionManager)
            {
                try
                {
                    _connectionManager.OpenConnection();
                    var query = new GetNumberOfJoinsQuery(new DBEntityInfo(t1), new DBEntityInfo(t2), id1, id2, this);

                    // Any non-zero join count means the two items are linked.
                    return query.Execute() != 0;
                    
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    _connectionManager.CloseConnection();
                }
            }
        }

        public ResultStatus Revert<T>(T item) where T : BaseObject
        {
            var result = new ResultStatus();

            if (!Dradavex.Security.Security.IsAllowedToSave())
                return result;

            //Rooms have max limit, revert limit as well
            if (IsSpecialType(typeof(T)) && Security.Security.IsMaxRoomCountReached(GetCount(typeof(T), null)))
            {
                result.AddError(Translator.Get(ValidationText.MaxRoomsReached));
                return result;
            }

            // Validation runs the same required and uniqueness checks as Save, after the
            // room-limit check above, which applies to every reverted item whatever its state.
            var info = EntityInfo.GetInfo(item.GetType());
            ValidateItem(item, result, info);

            if (result.HasFailed)
                return result;
            
            lock (_connectionManager)
            {
                try
                {
                    _connectionManager.OpenConnection();

                    var query = new RevertQuery(item, this);
                    if (query.Execute())
                    {
                        // Notification and the state reset happen only when the revert query
                        // succeeds.
                        NotifyChanges(ChangeType.Revert, item);
                        item.ResetState();
                    }
                    else
                    {
                        result.AddError(Translator.Get(ValidationText.ItemCouldNotBeRestoredRefreshAndTryAgain));
                    }

                    return result;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    _connectionManager.CloseConnection();
                }
            }
        }

        public CT GetAllHidden<CT, ST>()
            where CT : BaseObjectCollection
            where ST : BaseObject
        {
            return (CT)GetAllHidden(typeof(CT), typeof(ST));
        }

        public BaseObjectCollection GetAllHidden(Type collectionType, Type singleType)
        {
            return GetHiddenItems(collectionType, singleType);
        }


        /// <summary>
        /// Asks for IsHidden = true. Because GetItems finds this IsHidden condition, it does not
        /// add its visible-only filter, so the result holds only hidden rows.
        /// </summary>
        public BaseObjectCollection GetHiddenItems(Type collectionType, Type singleType)
        {
            var field = new DBFieldInfo(BaseObject.Properties.IsHidden);
            var cg = new ConditionGroup(OperationType.And, new ComparisonCondition(ComparisonType.Equal, field, true));

            return GetItems(collectionType, singleType, cg);
        }


        /// <summary>
        /// Runs the checks on their own and returns a fresh result without saving anything.
        /// </summary>
        public ResultStatus ValidateItem<T>(T item) where T : BaseObject
        {
            var result = new ResultStatus();
            Dradavex.Model.Metadata.EntityInfo info = Model.Metadata.EntityInfo.GetInfo(item.GetType());

            ValidateItem(item, result, info);
            return result;
        }

        /// <summary>
        /// Each field is checked for a required value and, when it is unique and has a value, for a
        /// clash with another stored row. The uniqueness test excludes the item itself through
        /// NotSelfCondition and goes through Exists, which opens its own connection and, for
        /// recyclable types, sees only rows with IsHidden = false. For example, an item whose
        /// unique Code equals another visible item's Code gets XHasToBeUnique with the field text
        /// and value.
        /// </summary>
        private void ValidateItem<T>(T item, ResultStatus resultStatus, Dradavex.Model.Metadata.EntityInfo entityInfo) where T: BaseObject
        {
            foreach (var info in entityInfo.FieldInfos)
            {
                if (info.IsRequired && !info.HasValue(item))
                {
                    resultStatus.AddError(Translator.Get(ValidationText.XIsRequired, info.GetTextWithoutAltKey()));
                }

                if (info.IsUnique && info.HasValue(item))
                {
                    var cg = new ConditionGroup(OperationType.And);
                    cg.Conditions.Add(new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(info), info.GetValue(item)));
                    cg.Conditions.Add(new NotSelfCondition(item));

                    // info.Parent.Type is the entity that declares the field, so that entity's
                    // table is the one searched.
                    if (Exists(info.Parent.Type, cg))
                        resultStatus.AddError(Translator.Get(ValidationText.XHasToBeUnique, info.GetTextWithoutAltKey(), info.GetValue(item).ToString()));
                }
            }

            //Only call self validation when all other validation is o.k.
            if (!resultStatus.HasFailed)
            {
                resultStatus.Merge(item.ValidateSelf());
            }
        }
    }
}
