/*
 * Reads the current database schema from the INFORMATION_SCHEMA views into a TableCollection, and
 * checks whether the VERSION table exists. Each method opens the ORM's connection first and closes
 * it in a finally block, so the connection is closed on errors and early returns alike. The
 * VERSION table is left out of the loaded tables.
 */
using System;
using System.Data;
using Dradavex.Common.Objects;
using Dradavex.ORM.Queries.Objects;
using Dradavex.ORM.TableGenerator.Objects;

namespace Dradavex.ORM.TableGenerator.MetadataLoaders
{
    public class SqlServerCeMetadataLoader : DBMetadataLoader
    {
        /// <summary>
        /// Table names are uppercased before this lookup, so Version or version are skipped as
        /// well.
        /// </summary>
        private readonly Hash<string> _ignoreTables = new Hash<string>(new string[] { "VERSION" });

        /// <summary>
        /// The name column comes first, so it can be read at index 0 whatever the rest of the row
        /// holds.
        /// </summary>
        private const string GetTables =
@"SELECT TABLE_NAME, * FROM INFORMATION_SCHEMA.TABLES";

        /// <summary>
        /// The first three columns are read by position: name, maximum length and data type.
        /// </summary>
        private const string GetFields =
@"SELECT COLUMN_NAME, CHARACTER_MAXIMUM_LENGTH, DATA_TYPE, IS_NULLABLE, * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @TABLE_NAME";

        public override TableCollection LoadMetadata(ORMGeneric orm)
        {
            TableCollection tables = new TableCollection();
            orm.ConnectionManager.OpenConnection();
            try
            {
                Query q = new Query(GetTables);
                using (IDataReader reader = orm.ConnectionManager.ExecuteReader(q))
                {
                    while (reader.Read())
                    {
                        string tablename = reader[0].ToString().Trim();
                        if (!_ignoreTables.Contains(tablename.ToUpperInvariant()))
                        {
                            tables.Add(new Table(tablename));
                        }
                    }
                }
                // Columns are read per table with a separate query, after the table reader has
                // been closed.
                foreach (Table curTable in tables)
                {
                    q = new Query(GetFields);
                    q.AddParameter("@TABLE_NAME", curTable.Name);
                    using (IDataReader reader = orm.ConnectionManager.ExecuteReader(q))
                    {
                        while (reader.Read())
                        {
                            string name = reader[0].ToString();
                            string datatype = Convert.ToString(reader[2]);
                            // Stays -1 when CHARACTER_MAXIMUM_LENGTH is NULL, as it is for types
                            // without a length such as int.
                            int length = -1;
                            if (reader[1] != DBNull.Value)
                            {
                                length = Convert.ToInt32(reader[1]);
                            }
                            curTable.Fields.Add(new Field(name, length, datatype));
                        }
                    }
                }
            } finally
            {
                orm.ConnectionManager.CloseConnection();
            }
            return tables;
        }

        public override bool HasVersionTable(ORMGeneric orm)
        {
            orm.ConnectionManager.OpenConnection();

            try
            {
                Query q = new Query(GetTables);
                using(IDataReader reader = orm.ConnectionManager.ExecuteReader(q))
                {
                    while(reader.Read())
                    {
                        // The name is trimmed and compared in upper case, so this uses the same
                        // test as the skip rule in LoadMetadata.
                        if(reader[0].ToString().ToUpperInvariant().Trim() == "VERSION")
                        {
                            // Returning here still runs the finally block, which closes the
                            // connection.
                            return true;
                        }
                    }
                }
                return false;
            } finally
            {
                orm.ConnectionManager.CloseConnection();
            }
        }
    }
}
