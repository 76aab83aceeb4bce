/*
 * Renders single conditions as SQL fragments with bound parameters on a Query. The internal entry
 * point picks an overload by the condition's runtime type and throws for any type it does not
 * handle. Each overload appends its text and adds the parameters that text refers to on the same
 * Query. Most parameter names take query.ParameterCount as a suffix, which grows with every added
 * parameter and so keeps names distinct within one query.
 */
using System;
using System.Data.SqlServerCe;
using Dradavex.Model.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.ORM.Queries.Objects;
using System.Linq;

namespace Dradavex.ORM.QueryBuilding {
	public static class ConditionBuilder {
		internal static void ConvertToQuery(Query query, Condition condition) {
			// The type checks run in turn, and the first one that matches returns.
			var comparison = condition as ComparisonCondition;
			if (comparison != null) {
				ConvertToQuery(query, comparison);
				return;
			}

			var inCondition = condition as InCondition;
			if (inCondition != null) {
				ConvertToQuery(query, inCondition);
				return;
			}

			var id = condition as IdentifierCondition;
			if (id != null) {
				ConvertToQuery(query, id);
				return;
			}
			var idin = condition as IdentifierInCondition;
			if (idin != null) {
				ConvertToQuery(query, idin);
				return;
			}
			var notself = condition as NotSelfCondition;
			if (notself != null) {
				ConvertToQuery(query, notself);
				return;
			}

			var isnull = condition as IsNullCondition;
			if (isnull != null) {
				ConvertToQuery(query, isnull);
				return;
			}

			throw new NotImplementedException("Unknown condition");
		}

		private static void ConvertToQuery(Query query, IsNullCondition condition) {
			query.AppendFormat("{0} IS NULL", condition.DBFieldInfo.Columnname);
		}

		private static void ConvertToQuery(Query query, ComparisonCondition condition) {
			// The parameter takes the column name plus its position in the query, so two conditions on
			// one column, such as the two ends of a range, each bind their own value.
			string parameter = condition.DBFieldInfo.Columnname + "_" + query.ParameterCount;
			// A ComparisonType that is not listed throws before any parameter is added.
			switch (condition.ComparisonType) {
				case ComparisonType.HigherThen:
					query.AppendFormat("{0} > @{1}", condition.DBFieldInfo.Columnname, parameter);
					break;
				case ComparisonType.LowerThen:
					query.AppendFormat("{0} < @{1}", condition.DBFieldInfo.Columnname, parameter);
					break;
				case ComparisonType.HigherThenOrEqual:
					query.AppendFormat("{0} >= @{1}", condition.DBFieldInfo.Columnname, parameter);
					break;
				case ComparisonType.LowerThenOrEqual:
					query.AppendFormat("{0} <= @{1}", condition.DBFieldInfo.Columnname, parameter);
					break;
				case ComparisonType.Equal:
					query.AppendFormat("{0} = @{1}", condition.DBFieldInfo.Columnname, parameter);
					break;
				case ComparisonType.NotEqual:
					query.AppendFormat("{0} <> @{1}", condition.DBFieldInfo.Columnname, parameter);
					break;
				case ComparisonType.Like:
					// Like wraps both sides in UPPER, so the match ignores case; any wildcards
					// must already be in the value.
					query.AppendFormat("UPPER({0}) LIKE UPPER(@{1})", condition.DBFieldInfo.Columnname, parameter);
					break;
				default:
					throw new NotImplementedException();
			}

			// The name is stored with "@" while the text above adds its own "@", so both read
			// "@Column_n"; Value supplies the Id for a BaseObject.
			query.AddParameter("@" + parameter, condition.Value);
		}

		private static void ConvertToQuery(Query query, IdentifierCondition condition) {
			// The same naming is used on the identifier column; for example, OrderID_0 when the
			// query has no parameters yet.
			string parameter = condition.DBEntityInfo.IdentifierColumnname + "_" + query.ParameterCount;
			query.AppendFormat("{0} = @{1}", condition.DBEntityInfo.IdentifierColumnname, parameter);
			query.AddParameter("@" + parameter, condition.Value);
		}

		private static void ConvertToQuery(Query query, InCondition condition) {
			query.AppendFormat("{0} IN (", condition.DBFieldInfo.Columnname);
			for (int i = 0; i < condition.ValueList.Length; i++) {
				if (i > 0) {
					query.Append(", ");
				}
				// The count is read again for each item, so three values on Status with no earlier
				// parameters give Status_In0, Status_In1 and Status_In2.
				var paramName = string.Format("{0}_In{1}", condition.DBFieldInfo.Columnname, query.ParameterCount);
				query.AppendFormat("@{0}", paramName);
				query.AddParameter(string.Format("@{0}", paramName), condition.ValueList[i]);
			}
			query.AppendFormat(") ");
		}

		private static void ConvertToQuery(Query query, IdentifierInCondition condition) {
			query.AppendFormat("{0} IN ( ", condition.DBEntityInfo.IdentifierColumnname);
			for (int i = 0; i < condition.InList.Length; i++) {
				if (i > 0) {
					query.AppendFormat(", ");
				}
				// Names here come from the first eight characters of a new GUID, not from
				// ParameterCount.
				var paramName = "IdIn_" + Guid.NewGuid().ToString().Substring(0, 8);
				query.AppendFormat("@{0}", paramName);
				query.AddParameter(string.Format("@{0}", paramName), condition.InList[i]);
			}
			query.Append(" )");
		}

		/// <summary>
		/// The column and parameter names come from the item's type name plus "Id", not from
		/// DBEntityInfo; the parameter also takes its position in the query.
		/// </summary>
		private static void ConvertToQuery(Query query, NotSelfCondition condition) {
			// When info.Type.Name is Order and there are no earlier parameters, this writes
			// "OrderId <> @OrderId_0" and binds the item's Id.
			var info = EntityInfo.GetInfo(condition.Item.GetType());

			string parameter = info.Type.Name + "Id_" + query.ParameterCount;
			query.AppendFormat("{0}Id <> @{1}", info.Type.Name, parameter);
			query.AddParameter("@" + parameter, condition.Item.Id);
		}
	}
}
