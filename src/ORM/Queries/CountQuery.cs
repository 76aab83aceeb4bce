/*
 * Counts the rows of one entity's table that match an optional condition group. CreateQuery builds
 * the SQL: it adds one inner join for each collection type that the conditions touch, then adds a
 * WHERE clause when the group is valid. Execute runs the query as a scalar and stores the number,
 * which NumberOfResults reads afterwards.
 */
using System.Linq;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.ORM.QueryBuilding;
using Dradavex.ORM.Queries.Objects;
using Dradavex.Common.Objects;
using Dradavex.ORM.Helpers;

namespace Dradavex.ORM.Queries {
	public class CountQuery : AbstractQuery {
		private readonly ConditionGroup _conditionFields;
		private int? _numberOfResults;

		public static Query CreateQuery(DBEntityInfo info, ConditionGroup conditionGroup) {
			var query = new Query();

			query.AppendFormat("SELECT COUNT({0}ID) FROM {0}", info.Tablename);

			var innerJoinList = new Hash<System.Type>();
			if(conditionGroup != null) {
				QueryHelper.FindInnerJoins(conditionGroup, innerJoinList);

				foreach(var type in innerJoinList.Keys) {
					var tablename = RelationHelper.GetJoinTablename(info, type);
					// The join is on the entity's own ID column, table name plus "ID"; for table
					// Order and link table X this gives "Order.OrderID = X.OrderID".
					query.AppendFormat(" INNER JOIN {0} ON {1}.{1}ID = {0}.{1}ID ", tablename, info.Tablename);
				}
			}
			
			// A group that exists but is not valid still gets its joins, but no WHERE clause.
			if(conditionGroup != null && conditionGroup.IsValid) {
				query.Append(" WHERE ");
				QueryBuilder.ConvertToQuery(query, conditionGroup);
			}

			return query;
		}

		public int NumberOfResults {
			get {
				// Reading this before Execute throws instead of returning zero.
				if(!_numberOfResults.HasValue) {
					throw new System.InvalidOperationException("Query has not been executed");
				}
				return _numberOfResults.Value;
			}
		}

		public CountQuery(DBEntityInfo info, ConditionGroup conditionFields, ORMGeneric orm) : base(info, orm) {
			_conditionFields = conditionFields;
		}

		public override bool Execute() {
			var query = CreateQuery(_info, _conditionFields);
			_numberOfResults = _orm.ConnectionManager.ExecuteScalar<int>(query);
			return true;
		}
	}
}
