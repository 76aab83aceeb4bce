/*
 * Base for the WHERE-clause conditions that ConditionBuilder renders into SQL.
 */
using Dradavex.Model.Objects;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.QueryBuilding;

namespace Dradavex.ORM.Objects.Conditions {
	public abstract class Condition {
		public abstract bool IsFieldTypeCondition(DBFieldInfo fieldInfo);
	}
}
