// Stand-in for SQL Server Compact's SqlCeConnection (System.Data.SqlServerCe), which can't be had
// here: a DbConnection that hands all work to a SQLite connection (Mono.Data.Sqlite). The
// connection string is passed on as it is ("Data Source=<file>").
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : DbConnection
    {
        internal readonly SqliteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
        }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
