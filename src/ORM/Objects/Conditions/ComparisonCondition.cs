/*
 * Holds one comparison of a mapped column against a value, which ConditionBuilder renders as SQL
 * with a bound parameter.
 */
using Dradavex.ORM.Metadata;
using System.Diagnostics;
using Dradavex.Model.Objects;

namespace Dradavex.ORM.Objects.Conditions {
	[DebuggerDisplay( "ComparisonCondition: Columnname={DBFieldInfo.Columnname}, Value={Value??'NULL'}" )]
	public class ComparisonCondition : Condition {
		private readonly ComparisonType _comparisonType;
		private readonly object _value;
		private readonly DBFieldInfo _info;

		public DBFieldInfo DBFieldInfo {
			get { return _info; }
		}

		public object Value {
			get {
				// A BaseObject value is swapped for its Id, so Value never returns the object
				// itself and objects compare by key.
				var value = _value as BaseObject;
				if(value != null) {
					return value.Id;
				}
				return _value;
			}
		}

		public ComparisonType ComparisonType {
			get { return _comparisonType; }
		}

		public ComparisonCondition(ComparisonType comparisonType, DBFieldInfo info, object value) {
			_comparisonType = comparisonType;
			_info = info;
			_value = value;
		}

		/// <summary>
		/// Matches on column name alone.
		/// </summary>
		public override bool IsFieldTypeCondition(DBFieldInfo fieldInfo) {
			return _info.Columnname == fieldInfo.Columnname;
		}
	}
}
