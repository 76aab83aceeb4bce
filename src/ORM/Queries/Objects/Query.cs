/*
 * Accumulates SQL text and its named parameters, then turns both into an IDbCommand for a given
 * connection. Builders append text and the matching parameters through the same Query, and
 * AddQuery puts another query's text and parameters on the end.
 */
using System.Data;
using System.Text;

namespace Dradavex.ORM.Queries.Objects {
	public class Query {
		private readonly StringBuilder _stringBuilder = new StringBuilder();
		private readonly ParameterCollection _parameters = new ParameterCollection();

		public Query() {
		}

		public Query(string query) {
			_stringBuilder.Append(query);
		}

		public void Append(string s) {
			_stringBuilder.Append(s);
		}

		public void AppendFormat(string s, params object[] oList) {
			_stringBuilder.AppendFormat(s, oList);
		}

		/// <summary>
		/// ConditionBuilder uses this count as a suffix that keeps generated parameter names
		/// distinct.
		/// </summary>
		public int ParameterCount {
			get { return _parameters.Count; }
		}

		public void AddParameter(string name, object value) {
			// A Color is stored as its ARGB integer, so the database column holds an int.
			if(value is System.Drawing.Color) {
				value = ((System.Drawing.Color)value).ToArgb();
			}
			_parameters.Add(new Parameter(name, value));
		}

		public IDbCommand GetCommand(IDbConnection connection) {
			var command = connection.CreateCommand();

			command.CommandText = _stringBuilder.ToString();
			// Every parameter is copied onto the command under its stored name, with nulls already
			// turned into DBNull.
			foreach(var parameter in _parameters) {
				var parameterCommand = command.CreateParameter();
				parameterCommand.ParameterName = parameter.ColumnName;
				parameterCommand.Value = parameter.Value;

				command.Parameters.Add(parameterCommand);
			}

			return command;
		}
		
		internal void AddQuery(Query select) {
			_stringBuilder.Append(select._stringBuilder);
			_parameters.AddRange(select._parameters);
		}
	}
}
