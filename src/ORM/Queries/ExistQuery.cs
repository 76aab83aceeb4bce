using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;

namespace Dradavex.ORM.Queries {
	/// <summary>
	/// Tells whether any row of one table matches an optional condition group. The result is read
	/// through HasExistingElements after Execute.
	/// </summary>
	public class ExistQuery : AbstractQuery {
		private readonly ConditionGroup _conditionFields;
		private bool? _hasExistingElements;

		public bool HasExistingElements {
			get {
				if(!_hasExistingElements.HasValue) {
					throw new System.InvalidOperationException("Query has not been executed");
				}
				return _hasExistingElements.Value;
			}
		}

		public ExistQuery(DBEntityInfo info, ConditionGroup conditionFields, ORMGeneric orm) : base(info, orm) {
			_conditionFields = conditionFields;
		}

		/// <summary>
		/// Counts with the same query as CountQuery, joins and conditions included.
		/// </summary>
		public override bool Execute() {
			var query = CountQuery.CreateQuery(_info, _conditionFields);
			_hasExistingElements = _orm.ConnectionManager.ExecuteScalar<int>(query) > 0;
			return true;
		}
	}
}
