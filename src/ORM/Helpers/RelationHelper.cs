/*
 * Loads and saves the two kinds of collection relation between entities. Many-to-many links live
 * in a join table whose name comes from GetJoinTablename. Loading these links goes through
 * RelationCache, while saving and deleting write insert and delete statements for that table
 * directly. One-to-many children live in their own table with a column pointing back to the
 * parent, so loading filters on that column and saving hands each child to the ORM. Statements in
 * this file run through the given ConnectionManager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dradavex.Common;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.ORM.Queries;
using Dradavex.ORM.Queries.Objects;
using Dradavex.ORM.Relations;
using Dradavex.ORM.TableGenerator;

namespace Dradavex.ORM.Helpers
{
    internal static class RelationHelper
    {
        #region GetBaseObjectCollection

        /// <summary>
        /// Builds the collection for one parent's relation property. For many-to-many it reads the
        /// join table on first use for this parent and child type pair, then maps the cached child
        /// ids to loaded objects. For one-to-many it queries the child table for rows that point at
        /// this parent. Any other kind throws.
        /// </summary>
        public static BaseObjectCollection GetBaseObjectCollection(RelationCache relationCache, ORMGeneric orm, EntityInfo parentType, FieldInfo childCollectionType, BaseObject parent, ConditionGroup conditionGroup)
        {
            EntityInfo childType = childCollectionType.GetSingleTypeInfo();

            BaseObjectCollection collection = ReflectionHelper.CreateCollectionInstance(childCollectionType.CSharpType);

            if(childCollectionType.IsManyToManyRelation)
            {
                // The join table is read once per parent and child type; later parents reuse the
                // cached ids.
                if(!relationCache.IsMany2ManyLoaded(parentType.Type, childType.Type))
                {
                    relationCache.LoadMany2Many(orm, parentType.Type, childType.Type, conditionGroup);
                }
                List<string> list = relationCache.GetMany2ManyChildIds(parent.Id, parentType.Type, childType.Type);
                foreach(string id in list)
                {
                    // Null when the id is in the join table but no child object was loaded for it;
                    // such ids are skipped.
                    BaseObject child = relationCache.GetChildObject(orm, childType.Type, id);
                    if (child != null)
                    {
                        // A pair repeated in the join table puts the same child id twice in the
                        // cached list; this check keeps each child only once.
                        if (!collection.Contains(child.Id))
                        {
                            collection.Add(child);
                        }
                    }
                }
            } 
            else if(childCollectionType.IsOneToManyRelation)
            {
                // maak een wrapper condition group die de child conditions uitsluit
                ConditionGroup childConditionGroup = new ConditionGroup(OperationType.And);
                List<FieldInfo> fields = childType.FieldInfos;
                // The back-reference is the child field whose name equals the parent type's name,
                // for example a field Article on a Comment when the parent type is Article.
                FieldInfo fi = fields.Find((item) => item.Name == parentType.Type.Name);

                childConditionGroup.Conditions.Add(new ComparisonCondition(
                    ComparisonType.Equal, new DBFieldInfo(fi), parent.Id));

                // The collection returned by GetItems replaces the empty one created above.
                collection = orm.GetItems(childCollectionType.CSharpType, childType.Type, childConditionGroup);
            } else
            {
                throw new NotImplementedException("Collection has to be Many -> Many or One -> Many");
            }

            // Runs after filling on both paths, resetting whatever change state the loading left
            // on the collection.
            collection.ResetCollectionState();

            return collection;
        }

        #endregion

        #region Many 2 Many

        /// <summary>
        /// The two names are joined in sorted order by String.CompareTo, so both sides of a
        /// relation get one name when the table name matches the type name. For Article and Tag,
        /// "Article".CompareTo("Tag") &lt; 0 gives ArticleTag, and called the other way round the
        /// else branch also gives ArticleTag.
        /// </summary>
        public static string GetJoinTablename(DBEntityInfo info1, Type t2)
        {
            string joinTablename = "";
            if (info1.Tablename.CompareTo(t2.Name) < 0)
            {
                joinTablename = info1.Tablename + t2.Name;
            }
            else
            {
                joinTablename = t2.Name + info1.Tablename;
            }
            return joinTablename;

        }

        /// <summary>
        /// Writes only the link rows for items added to or removed from the collection since its
        /// state was last reset; the child objects themselves are not saved here. Each new link
        /// gets a fresh Guid string of 36 characters as its own id, which fits the nvarchar(36)
        /// columns made by SqlGenerator.
        /// </summary>
        public static void SaveMany2Many(BaseObject baseObject, FieldInfo fieldInfo, ConnectionManager connectionManager)
        {
            Type type = baseObject.GetType();
            EntityInfo childInfo = fieldInfo.GetSingleTypeInfo();

            BaseObjectCollection collection = (BaseObjectCollection)fieldInfo.GetValue(baseObject);

            foreach (var child in collection.Added)
            {
                // insert nieuwe relaties in DB
                // alle inserts van laatste save zijn beschikbaar in Insert lijst
                Query query = new Query();
                query.AppendFormat("INSERT INTO {0} ({0}Id, {1}Id, {2}Id) VALUES (@JoinId, @ParentId, @ChildId);",
                    GetJoinTablename(new DBEntityInfo(type), childInfo.Type), type.Name, childInfo.Type.Name);
                query.AddParameter("@JoinId", Guid.NewGuid().ToString());
                query.AddParameter("@ParentId", baseObject.Id);
                query.AddParameter("@ChildId", child.Id);
                connectionManager.Execute(query);
            }

            foreach (var child in collection.Removed)
            {
                // verwijder removed relaties uit DB
                Query query = new Query();
                query.AppendFormat("DELETE FROM {0} WHERE {1}Id = @ParentId AND {2}Id = @ChildId;",
                    GetJoinTablename(new DBEntityInfo(type), childInfo.Type), type.Name,
                    childInfo.Type.Name);
                query.AddParameter("@ParentId", baseObject.Id);
                query.AddParameter("@ChildId", child.Id);

                connectionManager.Execute(query);
            }
        }

        /// <summary>
        /// Removes every join table row for this parent in one statement; the child rows stay in
        /// their own table.
        /// </summary>
        public static void DeleteMany2Many(BaseObject baseObject, FieldInfo fieldInfo, ConnectionManager connectionManager)
        {
            // delete alle m2m relaties eerst
            Type type = baseObject.GetType();
            EntityInfo childInfo = fieldInfo.GetSingleTypeInfo();

            BaseObjectCollection collection = (BaseObjectCollection)fieldInfo.GetValue(baseObject);

            // verwijder alle relaties uit DB
            Query query = new Query();
            query.AppendFormat("DELETE FROM {0} WHERE {1}Id = @ParentId;",
                GetJoinTablename(new DBEntityInfo(type), childInfo.Type), type.Name);
            query.AddParameter("@ParentId", baseObject.Id);

            connectionManager.Execute(query);
        }
        #endregion

        #region One 2 Many

        /// <summary>
        /// Unlike the many-to-many case, the children themselves are written here. Every dirty
        /// child in the collection is saved, and every removed child is deleted as an object, not
        /// just unlinked.
        /// </summary>
        public static void SaveOne2Many(ORMGeneric orm, BaseObject parentItem, FieldInfo fieldInfo, ConnectionManager manager)
        {
            var value = (BaseObjectCollection)fieldInfo.GetValue(parentItem);
            foreach (var child in value)
            {
                if (child.IsDirty)
                {
                    orm.SaveInternal(child);
                }
            }

            // verwijder childs die te verwijderen zijn
            foreach (var child in value.Removed)
            {
                orm.Delete(child);
            }
        }

        /// <summary>
        /// Deletes every row of the child table whose parent column, named after the parent type
        /// plus Id, holds this parent's id.
        /// </summary>
        public static void DeleteOne2Many(BaseObject baseObject, FieldInfo fieldInfo, ConnectionManager connectionManager)
        {
            Type type = baseObject.GetType();
            Query query = new Query();
            query.AppendFormat("DELETE FROM {0} WHERE {1}Id = @ParentId;",
                    new DBEntityInfo(fieldInfo.GetSingleTypeInfo()).Tablename, type.Name);
            query.AddParameter("@ParentId", baseObject.Id);

            connectionManager.Execute(query);
        }
        #endregion
    }
}
