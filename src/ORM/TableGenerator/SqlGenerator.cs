/*
 * Produces schema change statements as strings, appended to the caller's list in the order they
 * have to run. Each entity table gets an nvarchar(36) id column named after the type, plus one
 * column per mapped field. Many-to-many properties get a join table through CheckJoinTable, and
 * every listed column gets its own index. Table names come from type names and join table names
 * from RelationHelper.GetJoinTablename, the same names the relation code queries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.ORM.Helpers;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.TableGenerator.Handlers;
using Dradavex.ORM.TableGenerator.Objects;

namespace Dradavex.ORM.TableGenerator
{
    public static class SqlGenerator
    {
        /// <summary>
        /// The join table holds its own link id plus one id column for each side, all nvarchar(36),
        /// and each of the three columns is indexed. For child Tag and parent Article the columns
        /// are ArticleTagId, TagId and ArticleId.
        /// </summary>
        public static void GenerateCreateJoinTableSql(List<string> sqlList, System.Reflection.PropertyInfo propertyInfo)
        {
            DBFieldInfo info = new DBFieldInfo(propertyInfo);
            var childTypeInfo = FieldInfo.GetInfo(propertyInfo);
            EntityInfo eChild = childTypeInfo.GetSingleTypeInfo();
            var childType = eChild.Type;
            var parentType = propertyInfo.ReflectedType;
            string joinTablename = RelationHelper.GetJoinTablename(new DBEntityInfo(info.Info.GetSingleTypeInfo()), parentType);
            // maak tabel voor join tussen deze 2 objecten
            StringBuilder joinSb = new StringBuilder();
            joinSb.AppendFormat("CREATE TABLE {0} (", joinTablename);
            joinSb.AppendFormat("{0}Id nvarchar(36) NOT NULL,", joinTablename);
            joinSb.AppendFormat("{0}Id nvarchar(36) NOT NULL,", childType.Name);
            joinSb.AppendFormat("{0}Id nvarchar(36) NOT NULL);", parentType.Name);
            sqlList.Add(joinSb.ToString());

            var columnList = new List<string>(3);
            columnList.Add(string.Format("{0}Id", joinTablename));
            columnList.Add(string.Format("{0}Id", childType.Name));
            columnList.Add(string.Format("{0}Id", parentType.Name));
            GenerateIndexes(sqlList, columnList, joinTablename);
        }

        public static void GenerateDropTableSQL(List<string> sqlList, string tablename)
        {
            sqlList.Add(string.Format("DROP TABLE {0};", tablename));
        }
        /// <summary>
        /// Adds nothing when both lists are empty. Column changes come first, one statement each.
        /// Then one ALTER TABLE ... ADD covers all new columns, followed by an UPDATE for each new
        /// column that has a default, since the UPDATE can only run after the ADD. For added fields
        /// A and B, with B defaulting to x, this gives one ALTER TABLE T ADD with A and B, then
        /// UPDATE T SET B = 'x'.
        /// </summary>
        public static void GenerateAlterTableSQL(List<string> sqlList, List<ColumnDefinition> addFields, List<ColumnDefinition> changeFields, string tablename)
        {
            if (addFields.Count == 0 && changeFields.Count == 0)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("ALTER TABLE {0} ", tablename);
            List<string> updateStatements = new List<string>();
            for (int i = 0; i < addFields.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                else
                {
                    sb.Append(" ADD ");
                }
                sb.AppendFormat(" {0}", addFields[i].ToFieldSql());
                // The default is written as a quoted string literal and set on every existing row.
                if (addFields[i].DefaultValue != null)
                {
                    updateStatements.Add(string.Format("UPDATE {0} SET {1} = '{2}'", tablename, addFields[i].Name, addFields[i].DefaultValue));
                }
            }

            for (int i = 0; i < changeFields.Count; i++)
            {
                // SQL Server Compact changes one column per statement, so each change is an ALTER
                // TABLE of its own.
                sqlList.Add(string.Format("ALTER TABLE {0} ALTER COLUMN {1} {2};", tablename, changeFields[i].Name, changeFields[i].ToTypeSql()));
            }
            sb.Append(";");
            // Without added fields, the ALTER TABLE header built in sb is dropped.
            if (addFields.Count > 0)
            {
                sqlList.Add(sb.ToString());
            }
            if (updateStatements.Count > 0)
            {
                sqlList.AddRange(updateStatements);
            }
        }
        /// <summary>
        /// Builds one CREATE TABLE for the type, then its indexes. IsHidden is written right after
        /// the id when the entity is recyclable, and skipped in the field loop so it appears only
        /// once. Collection fields add no column, while reference fields add both a column and an
        /// index.
        /// </summary>
        public static void GenerateCreateTableSQL(List<string> sqlList, System.Type type, DBEntityInfo entityInfo, ConvertToFieldTypeHandler fieldTypeHandler, TableCollection tables)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("CREATE TABLE {0} (", type.Name);
            sb.AppendFormat("{0}Id nvarchar(36) NOT NULL", type.Name);

            if (entityInfo.Info.HasRecyclable)
            {
                sb.AppendFormat(", {0}", fieldTypeHandler.GetColumnDefinition( FieldInfo.GetInfo(BaseObject.Properties.IsHidden)).ToFieldSql()); 
            }

            // The index list starts with the id column, which GenerateIndexes names
            // {table}_PrimaryKey.
            List<string> indexColumns = new List<string>(1);
            indexColumns.Add(type.Name + "Id");

            foreach (FieldInfo fieldInfo in entityInfo.Info.FieldInfos)
            {
                if (fieldInfo.Name == BaseObject.Properties.IsHidden.Name)
                {
                    continue;
                }

                if (!fieldInfo.HasColumn)
                {
                    continue;
                }

                DBFieldInfo info = new DBFieldInfo(fieldInfo);

                if (fieldInfo.IsBaseObjectCollection())
                {
                    // many 2 many join table
                    if (fieldInfo.IsManyToManyRelation)
                    {
                        CheckJoinTable(type, fieldInfo.PropertyInfo, tables, sqlList);
                    }

                    // in een one 2 many relatie (collection) wordt de relatie naar deze ouder
                    // net doorgegeven bij de persistentie van de child => 
                    // geen extra veld nodig voor one 2 many  
                }
                else
                {

                    if (fieldInfo.IsBaseObject())
                    {
                        indexColumns.Add(info.Columnname);
                    }

                    ColumnDefinition col = fieldTypeHandler.GetColumnDefinition(fieldInfo);
                    sb.AppendFormat(", {0} ", col.ToFieldSql());
                }
            }
            indexColumns.Add("ConcurrencyId");
            if (entityInfo.Info.HasRecyclable)
            {
                indexColumns.Add("IsHidden");
            }

            sb.Append(");");
            sqlList.Add(sb.ToString());

            GenerateIndexes(sqlList, indexColumns, type.Name);
        }

        /// <summary>
        /// When the join table already exists, it is only flagged IsProcessed; otherwise its CREATE
        /// TABLE and indexes are generated.
        /// </summary>
        public static void CheckJoinTable(Type type, System.Reflection.PropertyInfo propertyInfo, TableCollection tables, List<string> sqlList)
        {
            string joinTablename = RelationHelper.GetJoinTablename(new DBEntityInfo(FieldInfo.GetInfo(propertyInfo).GetSingleTypeInfo()), type);

            Table joinTable = tables.GetByName(joinTablename);
            // bestaat join tabel reeds register als processed
            if (joinTable == null)
            {
                // maak tabel voor join tussen deze 2 objecten
                GenerateCreateJoinTableSql(sqlList, propertyInfo);

            }
            else
            {
                joinTable.IsProcessed = true;
            }
        }

        /// <summary>
        /// A column whose name, minus its last two characters, equals the table name gets the index
        /// {table}_PrimaryKey, and any other column gets {table}_{column}. For table Article,
        /// ArticleId gives Article_PrimaryKey and AuthorId gives Article_AuthorId. None of these
        /// indexes is declared unique.
        /// </summary>
        public static void GenerateIndexes(List<string> sqlList, List<string> indexColumns, string tablename)
        {
            foreach (string indexColumn in indexColumns)
            {
                if (indexColumn.Substring(0, indexColumn.Length - 2) == tablename)
                {
                    sqlList.Add(string.Format(" CREATE INDEX {0}_PrimaryKey ON {0} ({1}); ", tablename, indexColumn));
                }
                else
                {
                    sqlList.Add(string.Format(" CREATE INDEX {0}_{1} ON {0} ({1}); ", tablename, indexColumn));
                }
            }
        }

        /// <summary>
        /// VERSION is the table name HasVersionTable looks for and LoadMetadata leaves out of the
        /// schema.
        /// </summary>
        public static string GenerateCreateVersionTableSQL()
        {
            return "CREATE TABLE VERSION (CurrentVersion nvarchar(255) NOT NULL)";
        }
    }
}
