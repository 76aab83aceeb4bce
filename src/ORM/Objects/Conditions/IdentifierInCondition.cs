/*
 * Matches rows whose identifier is in a list of string values; ConditionBuilder binds each value
 * as its own parameter inside an IN list.
 */
using Dradavex.ORM.Metadata;
using System.Diagnostics;

namespace Dradavex.ORM.Objects.Conditions {
	[DebuggerDisplay( "IdentifierInCondition: Tablename={DBEntityInfo.Tablename}" )]
	public class IdentifierInCondition : Condition {
		private readonly string[] _inList;
		private readonly DBEntityInfo _entityInfo;

		public DBEntityInfo DBEntityInfo {
			get { return _entityInfo; }
		}

		public string[] InList {
			get { return _inList; }
		}

		public IdentifierInCondition(DBEntityInfo entityInfo, string[] inList) {
			this._entityInfo = entityInfo;
			_inList = inList;
		}

		/// <summary>
		/// It targets the identifier rather than a mapped field, so this is false for every field.
		/// </summary>
		public override bool IsFieldTypeCondition(DBFieldInfo fieldInfo) {
			return false;
		}
	}
}
