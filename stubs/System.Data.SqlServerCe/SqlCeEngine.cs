// Stand-in for SQL Server Compact's SqlCeEngine (System.Data.SqlServerCe): CreateDatabase makes
// the empty database file that the connection string names, as a SQLite file.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeEngine : IDisposable
    {
        private readonly string _connectionString;

        public SqlCeEngine(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Like SQL Server Compact, refuses to overwrite an existing database file.
        /// </summary>
        public void CreateDatabase()
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = _connectionString };
            string file = (string)builder["Data Source"];
            if (File.Exists(file))
                throw new IOException("The database file already exists: " + file);
            SqliteConnection.CreateFile(file);
        }

        /// <summary>Like SQL Server Compact's engine, disposable; the stand-in holds nothing open.</summary>
        public void Dispose()
        {
        }
    }
}
