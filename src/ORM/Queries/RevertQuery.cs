/*
 * Undoes a recycle delete by setting IsHidden back to 0 and writing ConcurrencyId + 1, guarded by
 * the same optimistic ConcurrencyId check that DeleteQuery uses.
 */
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.ORM.Queries.Objects;
using Dradavex.Model.Objects;

namespace Dradavex.ORM.Queries {
	public class RevertQuery : AbstractQuery {
		private readonly BaseObject _item;

		public static Query CreateQueryRevert(DBEntityInfo info, BaseObject baseObject) {
			var query = new Query();

			query.AppendFormat("UPDATE {0} SET IsHidden = 0, ConcurrencyId = @ConcurrencyIdNew WHERE {0}ID = @{0}ID AND ConcurrencyId = @ConcurrencyIdOld", info.Tablename);
			query.AddParameter("@ConcurrencyIdNew", baseObject.ConcurrencyId + 1);
			query.AddParameter(string.Format("@{0}ID", info.Tablename), baseObject.Id);
			query.AddParameter("@ConcurrencyIdOld", baseObject.ConcurrencyId);

			return query;
		}

		public RevertQuery(BaseObject item, ORMGeneric orm) : this(new DBEntityInfo(item.GetType()), item, orm) {
		}

		public RevertQuery(DBEntityInfo info, BaseObject item, ORMGeneric orm) : base(info,orm) {
			_item = item;
		}

		public override bool Execute() {
			var query = CreateQueryRevert(_info,_item);
			// Returns false when no row matched. Unlike DeleteQuery, this does not update the
			// object's ConcurrencyId, so after a success it stays one below the stored value; for
			// example, 5 in memory against 6 in the database.
			return _orm.ConnectionManager.Execute(query) > 0;
		}
	}
}
