/*
 * Pairs a parameter name, which ColumnName holds, with its value so that Query can bind it to a
 * command.
 */
using System.Diagnostics;

namespace Dradavex.ORM.Queries.Objects {
	[DebuggerDisplay( "SelectField: Columnname={ColumnName}; Value={Value}" )]
	public class Parameter {
		private readonly string _columnName;
		private readonly object _value;

		public string ColumnName {
			get { return _columnName; }
		}

		public object Value {
			// A null value is returned as DBNull.Value, which ADO.NET uses to send SQL NULL.
			get { return _value ?? System.DBNull.Value; }
		}

		public Parameter(string columnName, object value) {
			_columnName = columnName;
			_value = value;
		}
	}
}
