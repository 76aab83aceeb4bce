// Stand-in for SQL Server Compact's SqlCeCommand (System.Data.SqlServerCe): runs the given SQL on
// SQLite (Mono.Data.Sqlite), whose parameters and data readers it hands out. The SQL passes as it
// is, except where SQLite cannot take SQL Server Compact's forms:
// - the INFORMATION_SCHEMA.TABLES / COLUMNS queries are answered from sqlite_master and
//   pragma_table_info, with the same columns in the same order;
// - SQL Server Compact keeps the type names integer and decimal as int and numeric (and reads int
//   back as Int32), so table definitions declare those names;
// - ALTER TABLE with several ADD columns runs as one ALTER TABLE ... ADD COLUMN per column, and
//   "ALTER TABLE ... ALTER COLUMN c t" (SQLite has no ALTER COLUMN) rebuilds the table with type t.
// The other forms the program writes (nvarchar(n), ntext, bit, datetime, money, CREATE INDEX,
// DROP TABLE, UPPER/LIKE, several statements in one text) SQLite takes as they are.
// One difference stays: SQLite compares text case-sensitively, SQL Server Compact's default
// collation does not (so "Eve" and "eve" count as different names here).
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : DbCommand
    {
        private const string Tables =
            "SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%'";

        private const string Columns =
            @"SELECT name AS COLUMN_NAME,
 CASE WHEN instr(type, '(') > 0 AND lower(type) LIKE '%char%' THEN CAST(substr(type, instr(type, '(') + 1) AS INTEGER) END AS CHARACTER_MAXIMUM_LENGTH,
 lower(trim(CASE WHEN instr(type, '(') > 0 THEN substr(type, 1, instr(type, '(') - 1) ELSE type END)) AS DATA_TYPE,
 CASE WHEN ""notnull"" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE
FROM pragma_table_info(@TABLE_NAME)";

        private static readonly Regex AlterTable = new Regex(@"^\s*ALTER\s+TABLE\s+(\w+)\s+(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex AlterColumn = new Regex(@"^ALTER\s+COLUMN\s+(\w+)\s+(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly SqliteCommand _inner;
        private SqlCeConnection _connection;

        internal SqlCeCommand(SqlCeConnection connection)
        {
            _connection = connection;
            _inner = connection.Inner.CreateCommand();
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return _inner.CommandTimeout; } set { _inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return _inner.CommandType; } set { _inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (SqlCeConnection)value; _inner.Connection = _connection.Inner; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return _inner.Parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return _inner.Transaction; }
            set { _inner.Transaction = (SqliteTransaction)value; }
        }

        protected override DbParameter CreateDbParameter() { return _inner.CreateParameter(); }
        public override void Cancel() { _inner.Cancel(); }
        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            Match alter = AlterTable.Match(CommandText);
            if (!alter.Success)
                return Run(Translate(CommandText)).ExecuteNonQuery();

            string table = alter.Groups[1].Value;
            int result = 0;
            foreach (string clause in SplitTopLevel(alter.Groups[2].Value))
            {
                Match change = AlterColumn.Match(clause);
                if (change.Success)
                    ChangeColumnType(table, change.Groups[1].Value, DeclaredType(change.Groups[2].Value.Trim()));
                else
                    result += Run(string.Format("ALTER TABLE {0} ADD COLUMN {1}", table, DeclaredType(Regex.Replace(clause, @"^ADD\s+", "", RegexOptions.IgnoreCase)))).ExecuteNonQuery();
            }
            return result;
        }

        public override object ExecuteScalar()
        {
            return Run(Translate(CommandText)).ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Run(Translate(CommandText)).ExecuteReader(behavior);
        }

        private SqliteCommand Run(string sql)
        {
            _inner.CommandText = sql;
            return _inner;
        }

        private static string Translate(string sql)
        {
            if (sql.IndexOf("INFORMATION_SCHEMA.TABLES", StringComparison.OrdinalIgnoreCase) >= 0)
                return Tables;
            if (sql.IndexOf("INFORMATION_SCHEMA.COLUMNS", StringComparison.OrdinalIgnoreCase) >= 0)
                return Columns;
            if (Regex.IsMatch(sql, @"^\s*CREATE\s+TABLE", RegexOptions.IgnoreCase))
                return DeclaredType(sql);
            return sql;
        }

        /// <summary>
        /// The names SQL Server Compact stores for the type names integer and decimal.
        /// </summary>
        private static string DeclaredType(string sql)
        {
            sql = Regex.Replace(sql, @"(?<=^|\w\s+)integer\b", "int", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"(?<=^|\w\s+)decimal\b", "numeric", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Splits a clause list at the commas outside parentheses.
        /// </summary>
        private static IEnumerable<string> SplitTopLevel(string clauses)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= clauses.Length; i++)
            {
                if (i == clauses.Length || (clauses[i] == ',' && depth == 0))
                {
                    string clause = clauses.Substring(start, i - start).Trim();
                    if (clause.Length > 0) yield return clause;
                    start = i + 1;
                }
                else if (clauses[i] == '(') depth++;
                else if (clauses[i] == ')') depth--;
            }
        }

        /// <summary>
        /// SQLite's way to change a column's type: a new table with the changed definition takes
        /// over the rows, the old one is dropped and its indexes are made again.
        /// </summary>
        private void ChangeColumnType(string table, string column, string type)
        {
            _inner.Parameters.Clear();
            _inner.Parameters.Add(new SqliteParameter("@table", table));
            string create = (string)Run("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @table").ExecuteScalar();
            var indexes = new List<string>();
            using (var reader = Run("SELECT sql FROM sqlite_master WHERE type = 'index' AND tbl_name = @table AND sql IS NOT NULL").ExecuteReader())
                while (reader.Read()) indexes.Add(reader.GetString(0));
            _inner.Parameters.Clear();

            create = Regex.Replace(create, @"([(,]\s*" + Regex.Escape(column) + @"\s+)\w+(\s*\([^)]*\))?", "${1}" + type, RegexOptions.IgnoreCase);
            Run(string.Format("ALTER TABLE {0} RENAME TO {0}_altered", table)).ExecuteNonQuery();
            Run(create).ExecuteNonQuery();
            Run(string.Format("INSERT INTO {0} SELECT * FROM {0}_altered", table)).ExecuteNonQuery();
            Run(string.Format("DROP TABLE {0}_altered", table)).ExecuteNonQuery();
            foreach (string index in indexes)
                Run(index).ExecuteNonQuery();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
