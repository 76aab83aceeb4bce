/*
 * Tests a mapped column for NULL; ConditionBuilder writes "column IS NULL" and adds no parameter.
 */
using Dradavex.ORM.Metadata;

namespace Dradavex.ORM.Objects.Conditions {
	public class IsNullCondition : Condition {
		private readonly DBFieldInfo _info;

		public DBFieldInfo DBFieldInfo {
			get { return _info; }
		}

		public IsNullCondition(DBFieldInfo info) {
			_info = info;
		}

		/// <summary>
		/// Matches on column name alone.
		/// </summary>
		public override bool IsFieldTypeCondition(DBFieldInfo fieldInfo) {
			return _info.Columnname == fieldInfo.Columnname;
		}
	}
}
