/*
 * Keeps the database schema in step with the entity types of an assembly and records which
 * assembly version the schema was built for. UpdateDatabase loads the existing tables and has
 * ProcessTable add create or alter SQL for each type. It then drops tables no type claimed, runs
 * all the SQL in one batch, seeds default objects and stamps the version. IsCurrentVersion
 * compares that stamp with the executing assembly's version, so a caller can tell whether an
 * update is due. Each step that touches the database opens the connection itself and closes it in
 * a finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Dradavex.Common;
using Dradavex.Internationalization;
using Dradavex.Model.Objects;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.ORM.Queries;
using Dradavex.ORM.TableGenerator.Handlers;
using Dradavex.ORM.TableGenerator.MetadataLoaders;
using Dradavex.ORM.TableGenerator.Objects;
using Dradavex.Model.Metadata;
using FieldInfo = Dradavex.Model.Metadata.FieldInfo;

namespace Dradavex.ORM.TableGenerator
{
    internal static class DatabaseMetadata
    {
        /// <summary>
        /// Created once by the factory and shared by every call.
        /// </summary>
        private static readonly DBMetadataLoader _metadataLoader = DBMetadataLoaderFactory.Create();

        public static bool IsCurrentVersion(ORMGeneric orm)
        {
            // The same version that SetCurrentVersion stamps: the executing assembly's.
            var currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            orm.ConnectionManager.OpenConnection();
            try
            {
                // Creates the VERSION table on first use, so the count below has a table to read.
                if (!_metadataLoader.HasVersionTable(orm))
                    orm.ConnectionManager.Execute(SqlGenerator.GenerateCreateVersionTableSQL());

                var sql = String.Format("SELECT COUNT(CurrentVersion) FROM VERSION WHERE CurrentVersion = '{0}'", currentVersion.Replace("'", "''"));
                if (orm.ConnectionManager.ExecuteScalar<Int32>(sql) == 0)
                    return false;

                return true;
            }
            finally
            {
                orm.ConnectionManager.CloseConnection();
            }
        }

        private static void SetCurrentVersion(ORMGeneric orm)
        {
            var currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace("'", "''");

            orm.ConnectionManager.OpenConnection();
            try
            {
                // An empty table gets its first row; otherwise every existing row is overwritten
                // with the new version.
                if (orm.ConnectionManager.ExecuteScalar<Int32>("SELECT COUNT(CurrentVersion) FROM VERSION;") == 0)
                    orm.ConnectionManager.Execute(String.Format("INSERT INTO VERSION (CurrentVersion) VALUES ('{0}');", currentVersion));
                else
                    orm.ConnectionManager.Execute(String.Format("UPDATE VERSION SET CurrentVersion = '{0}';", currentVersion));

            }
            finally
            {
                orm.ConnectionManager.CloseConnection();
            }

        }

        public static void UpdateDatabase(Assembly objectAssembly, ORMGeneric orm)
        {
            // Loaded once; ProcessTable marks the tables it matches, and the rest are dropped
            // below.
            TableCollection tables = _metadataLoader.LoadMetadata(orm);
            List<string> sqlList = new List<string>();
            ConvertToFieldTypeHandler fieldTypeHandler = new ConvertToFieldTypeHandler();
            List<DBEntityInfo> defaultValueTypes = new List<DBEntityInfo>();

            foreach (Type type in Helper.GetDBTypes(objectAssembly))
            {
                var entityInfo = new DBEntityInfo(type);

                ProcessTable(type, tables, entityInfo, sqlList, fieldTypeHandler);

                // Types with default objects are queued only when ExistsByName finds no table of
                // their name in the loaded collection.
                if (entityInfo.Info.DefaultObjects.Length > 0)
                    if (!tables.ExistsByName(type.Name))
                        defaultValueTypes.Add(entityInfo);
            }

            // Tables that matched no type were never marked processed, so each one gets a DROP
            // statement.
            foreach (var table in tables.UnprocessedTables())
                SqlGenerator.GenerateDropTableSQL(sqlList, table.Name);

            // With nothing to change, the connection is never opened.
            if (sqlList.Count > 0)
            {
                orm.ConnectionManager.OpenConnection();
                try
                {
                    orm.ConnectionManager.Execute(sqlList);
                }
                finally
                {
                    orm.ConnectionManager.CloseConnection();
                }
            }

            // Defaults are saved after the schema SQL, so their tables exist. The version is
            // stamped last, so if an earlier step throws, no stamp is written and IsCurrentVersion
            // keeps returning false.
            UpdateDefaultValues(orm, defaultValueTypes);
            SetCurrentVersion(orm);
        }

        private static void UpdateDefaultValues(ORMGeneric orm, List<DBEntityInfo> defaultValueTypes)
        {
            var defaultValueObjects = new List<BaseObject>();

            #region Determine default Data

            foreach (var entityInfo in defaultValueTypes)
            {
                // Types for which orm.Exists with no condition reports rows get no defaults.
                if (!orm.Exists(entityInfo.Info.Type, (ConditionGroup)null))
                {
                    foreach (var defaultObject in entityInfo.Info.DefaultObjects)
                    {
                        // Each default object becomes a new instance of the entity type, filled in
                        // property by property.
                        var item = (BaseObject)Activator.CreateInstance(entityInfo.Info.Type);

                        var fields = new Dictionary<string, FieldInfo>();

                        foreach (var property in defaultObject.Properties)
                        {
                            if (!fields.ContainsKey(property.Name))
                            {
                                // Looked up by name among the entity's fields, falling back to the
                                // primary key field when the name is the key's; the lookup is kept
                                // per default object.
                                fields.Add(property.Name, entityInfo.Info.FieldInfos.Find(info => info.Name == property.Name) ?? (property.Name == entityInfo.Info.PrimaryKeyFieldInfo.Name ? entityInfo.Info.PrimaryKeyFieldInfo : null));
                            }

                            if (fields[property.Name].PropertyInfo.PropertyType == typeof(Color))
                            {
                                var value = property.Value.ToString();
                                // Fewer than three comma-separated parts makes the indexing below
                                // throw; alpha is always 255, since FromArgb gets only three
                                // parts.
                                string[] colorValues = value.Split(',');
                                // Color defaults are written as "r,g,b", for example "255,0,0".
                                Int32 red = Convert.ToInt32(colorValues[0]);
                                Int32 green = Convert.ToInt32(colorValues[1]);
                                Int32 blue = Convert.ToInt32(colorValues[2]);

                                fields[property.Name].PropertyInfo.SetValue(item, Color.FromArgb(red, green, blue), null);
                            }
                            else if (fields[property.Name].PropertyInfo.PropertyType == typeof(DateTime))
                            {
                                var value = property.Value.ToString();
                                // The value must be eight digits in year, month, day order, or
                                // ParseExact throws FormatException.
                                DateTime dateTime = DateTime.ParseExact(value, "yyyyMMdd", null);
                                fields[property.Name].PropertyInfo.SetValue(item, dateTime, null);
                            }
                            else if (fields[property.Name].PropertyInfo.PropertyType == typeof(Boolean))
                            {
                                var value = property.Value.ToString();
                                // Boolean.Parse accepts "True" or "False" in any case, even with
                                // surrounding whitespace, and throws on anything else.
                                bool booleanValue = Boolean.Parse(value);
                                fields[property.Name].PropertyInfo.SetValue(item, booleanValue, null);
                            }
                            else if (fields[property.Name].PropertyInfo.PropertyType.IsSubclassOf(typeof(BaseObjectCollection)))
                            {
                                // A comma-separated list of child ids; each becomes a placeholder
                                // child that carries only its Id.
                                var values = property.Value.ToString().Split(',');

                                var childItems = (BaseObjectCollection)Activator.CreateInstance(fields[property.Name].PropertyInfo.PropertyType);
                                foreach (var childId in values)
                                    childItems.Add(CreateDummyChild(childItems, childId));

                                fields[property.Name].PropertyInfo.SetValue(item, childItems, null);
                            }
                            else
                            {
                                // Any other value is set as given, so it must already match the
                                // property's type or SetValue throws.
                                fields[property.Name].PropertyInfo.SetValue(item, property.Value, null);
                            }
                        }

                        defaultValueObjects.Add(item);
                    }
                }
            }
            #endregion

            #region Add DefaultData to Database

            if (defaultValueObjects.Count > 0)
            {
                orm.ConnectionManager.OpenConnection();

                try
                {
                    foreach (var item in defaultValueObjects)
                        if (!orm.Exists(item.GetType(), item.Id))
                            orm.SaveInternal(item, false);
                }
                finally
                {
                    orm.ConnectionManager.CloseConnection();
                }
            }
            #endregion
        }

        private static BaseObject CreateDummyChild(BaseObjectCollection childItems, string childId)
        {
            // An instance of the collection's item type with only its Id set; ResetState runs
            // after the Id is assigned.
            var child = (BaseObject)Activator.CreateInstance(childItems.ItemType);

            child.Id = childId;
            child.ResetState();

            return child;
        }

        private static void ProcessTable(Type type, TableCollection tables, DBEntityInfo entityInfo, List<string> sqlList, ConvertToFieldTypeHandler fieldTypeHandler)
        {
            Table table = tables.GetByName(entityInfo.Tablename);

            // A table missing from the loaded collection gets CREATE SQL instead of column checks.
            if (table == null)
            {
                SqlGenerator.GenerateCreateTableSQL(sqlList, type, entityInfo, fieldTypeHandler, tables);
            }
            else
            {
                // Marked so that UpdateDatabase does not drop it.
                table.IsProcessed = true;

                var newDefinitions = new List<ColumnDefinition>();
                var changedDefinitions = new List<ColumnDefinition>();

                foreach (FieldInfo fieldInfo in entityInfo.Info.FieldInfos)
                {
                    // Fields without a column are skipped entirely.
                    if (fieldInfo.HasColumn)
                    {
                        var dbFieldInfo = new DBFieldInfo(fieldInfo);

                        if (fieldInfo.IsBaseObjectCollection())
                        {
                            // Only many-to-many collections lead to any SQL here, through
                            // SqlGenerator.CheckJoinTable; other collections add no column.
                            if (fieldInfo.IsManyToManyRelation)
                            {
                                SqlGenerator.CheckJoinTable(type, fieldInfo.PropertyInfo, tables, sqlList);
                            }
                        }
                        else
                        {
                            Field field = table.Fields.GetByName(dbFieldInfo.Columnname);

                            var columnDefinition = fieldTypeHandler.GetColumnDefinition(fieldInfo);
                            // The default is set on the definition, but Field.IsEqual compares
                            // only type and length, so a changed default alone does not mark the
                            // column as changed.
                            columnDefinition.DefaultValue = fieldInfo.DefaultPropertyValue;

                            if (field == null)
                            {
                                newDefinitions.Add(columnDefinition);
                            }
                            // Extra check to determine if field is of the correct type
                            else if (!field.IsEqual(columnDefinition))
                            {
                                changedDefinitions.Add(columnDefinition);
                            }
                        }
                    }
                }

                // New and changed columns for this table go into one call.
                SqlGenerator.GenerateAlterTableSQL(sqlList, newDefinitions, changedDefinitions, type.Name);
            }
        }
    }
}
