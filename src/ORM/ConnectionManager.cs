using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Dradavex.ORM.Queries.Objects;

namespace Dradavex.ORM
{
    /// <summary>
    /// Runs queries on one connection. Open and close calls nest: a save opens again inside the
    /// relation helpers, so the connection is opened by the first OpenConnection and closed only
    /// by the CloseConnection that matches it.
    /// </summary>
    public class ConnectionManager : IDisposable
    {
        private readonly IDbConnection _connection;
        private int _openCount;

        public ConnectionManager(IDbConnection connection)
        {
            _connection = connection;
        }

        public void OpenConnection()
        {
            if (_openCount == 0 && _connection.State != ConnectionState.Open)
            {
                _connection.Open();
            }
            _openCount++;
        }

        public void CloseConnection()
        {
            // A close without a matching open leaves the count at zero.
            if (_openCount > 0)
            {
                _openCount--;
            }
            if (_openCount == 0)
            {
                _connection.Close();
            }
        }

        /// <summary>
        /// Returns the number of rows the statement changed.
        /// </summary>
        public int Execute(Query query)
        {
            using (IDbCommand command = query.GetCommand(_connection))
            {
                return command.ExecuteNonQuery();
            }
        }

        public int Execute(string sql)
        {
            return Execute(new Query(sql));
        }

        /// <summary>
        /// Runs each statement of a script in turn and returns the rows changed by all of them.
        /// </summary>
        public int Execute(List<string> sqlList)
        {
            int result = 0;
            foreach (string sql in sqlList)
            {
                result += Execute(sql);
            }
            return result;
        }

        /// <summary>
        /// The provider's value is converted to T (SQLite gives Int64 for COUNT); no value gives
        /// default(T).
        /// </summary>
        public T ExecuteScalar<T>(Query query)
        {
            using (IDbCommand command = query.GetCommand(_connection))
            {
                object value = command.ExecuteScalar();
                if (value == null || value == DBNull.Value)
                {
                    return default(T);
                }
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
        }

        public T ExecuteScalar<T>(string sql)
        {
            return ExecuteScalar<T>(new Query(sql));
        }

        /// <summary>
        /// The caller disposes the reader; the connection must stay open while it is read.
        /// </summary>
        public IDataReader ExecuteReader(Query query)
        {
            return query.GetCommand(_connection).ExecuteReader();
        }

        /// <summary>
        /// Reads every row into an array of its column values, in the order of the select.
        /// </summary>
        public List<object[]> GetItemsAsListOfArrays(Query query)
        {
            var items = new List<object[]>();
            using (IDataReader reader = ExecuteReader(query))
            {
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    items.Add(values);
                }
            }
            return items;
        }

        public void Dispose()
        {
            _openCount = 0;
            _connection.Dispose();
        }
    }
}
