/*
 * Matches a row by its table's identifier column against one value; ConditionBuilder renders it as
 * "identifier = @parameter".
 */
using Dradavex.ORM.Metadata;
using System.Diagnostics;

namespace Dradavex.ORM.Objects.Conditions {
	[DebuggerDisplay( "IdentifierCondition: Tablename={DBEntityInfo.Tablename}, Value={Value??'NULL'}" )]
	public class IdentifierCondition : Condition {
		private readonly object _value;
		private readonly DBEntityInfo _entityInfo;

		public DBEntityInfo DBEntityInfo {
			get { return _entityInfo; }
		}

		public object Value {
			get { return _value; }
		}

		public IdentifierCondition(DBEntityInfo entityInfo, object value) {
			this._entityInfo = entityInfo;
			_value = value;
		}

		/// <summary>
		/// It targets the identifier rather than a mapped field, so it is never a condition on any
		/// field.
		/// </summary>
		public override bool IsFieldTypeCondition(DBFieldInfo fieldInfo) {
			return false;
		}
	}
}
