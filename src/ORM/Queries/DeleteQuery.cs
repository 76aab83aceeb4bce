/*
 * Deletes one object under optimistic concurrency: the statement only affects the row while its
 * stored ConcurrencyId still equals the object's. Types marked recyclable are hidden with IsHidden
 * = 1 and a raised ConcurrencyId instead of being removed, which RevertQuery can undo.
 */
using Dradavex.ORM.Metadata;
using Dradavex.ORM.QueryBuilding;
using Dradavex.ORM.Queries.Objects;
using Dradavex.Model.Objects;

namespace Dradavex.ORM.Queries {
	public class DeleteQuery : AbstractQuery {
		private readonly BaseObject _item;

		public static Query CreateDelete(DBEntityInfo info, BaseObject baseObject) {
			var query = new Query();

			if(info.Info.HasRecyclable) {
				query.AppendFormat("UPDATE {0} SET IsHidden = 1, ConcurrencyId = @ConcurrencyIdNew WHERE {0}ID = @{0}ID AND ConcurrencyId = @ConcurrencyId;", info.Tablename);
				query.AddParameter("@ConcurrencyIdNew", baseObject.ConcurrencyId + 1);
			}
			else {
				query.AppendFormat("DELETE FROM {0} WHERE {0}ID = @{0}ID AND ConcurrencyId = @ConcurrencyId;", info.Tablename, baseObject.Id);
			}
			query.AddParameter(string.Format("@{0}ID", info.Tablename), baseObject.Id);
			query.AddParameter("@ConcurrencyId", baseObject.ConcurrencyId);

			return query;
		}

		public DeleteQuery(BaseObject item, ORMGeneric orm) : this(new DBEntityInfo(item.GetType()), item,orm) {
		}

		public DeleteQuery(DBEntityInfo info, BaseObject item, ORMGeneric orm) : base(info,orm) {
			_item = item;
		}

		public override bool Execute() {
			var query = CreateDelete(_info,_item);
			// Zero affected rows means the row was gone or its ConcurrencyId had changed, so false
			// is returned and the object is left as it was.
			var res = _orm.ConnectionManager.Execute(query) > 0;
			if(res) {
				// This matches the value the recycle update writes; for example, 5 becomes 6.
				_item.ConcurrencyId += 1;
			}
			return res;
		}
	}
}
