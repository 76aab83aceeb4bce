/*
 * Counts rows in the join table between two entity types, using the same optional per-side id
 * filters as DeleteJoinQuery. The static builder makes the statement, and Execute runs it as a
 * scalar.
 */
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Queries.Objects;
using Dradavex.ORM.Helpers;
namespace Dradavex.ORM.Queries
{
    public class GetNumberOfJoinsQuery
    {
        private readonly DBEntityInfo _info1;
        private readonly DBEntityInfo _info2;

        private readonly string _id1;
        private readonly string _id2;
        private readonly ORMGeneric _orm;

        /// <summary>
        /// With both ids empty, the count covers the whole table. With both set, only the link
        /// between those two ids is counted, so a result above zero means the two are linked.
        /// </summary>
        public static Query CreateGetNumberOfJoinsQuery(DBEntityInfo info1, DBEntityInfo info2, string id1, string id2)
        {
            Query query = new Query();
            query.AppendFormat("SELECT COUNT(*) FROM {0}",
                RelationHelper.GetJoinTablename(info1, info2.Info.Type),
                info1.Tablename, info2.Tablename);

            if (!string.IsNullOrEmpty(id1))
            {
                query.AppendFormat(" WHERE {0}ID = @{0}ID",
                    info1.Tablename);
                query.AddParameter(string.Format("@{0}ID", info1.Tablename), id1);
            }
            if (!string.IsNullOrEmpty(id2))
            {
                if (string.IsNullOrEmpty(id1))
                {
                    query.Append(" WHERE");
                }
                else
                {
                    query.Append(" AND");
                }
                query.AppendFormat(" {0}ID = @{0}ID",
                    info2.Tablename);
                query.AddParameter(string.Format("@{0}ID", info2.Tablename), id2);
            }
            return query;
        }

        public GetNumberOfJoinsQuery(DBEntityInfo info1, DBEntityInfo info2, string id1, string id2, ORMGeneric orm)
        {
            _info1 = info1;
            _info2 = info2;
            _id1 = id1;
            _id2 = id2;
            _orm = orm;
        }

        #region Execute
        public int Execute()
        {
            Query query = CreateGetNumberOfJoinsQuery(_info1, _info2, _id1, _id2);
            // ExecuteScalar<int> reads the single COUNT(*) value as the result.
            return _orm.ConnectionManager.ExecuteScalar<int>(query);
        }

        #endregion

    }
}
