/*
 * Deletes rows from the join table between two entity types, optionally narrowed to one id on
 * either side or on both. The static builder produces the statement; an instance keeps the
 * arguments and runs the statement through the ORM's connection manager.
 */
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Queries.Objects;
using Dradavex.ORM.Helpers;

namespace Dradavex.ORM.Queries
{
    public class DeleteJoinQuery
    {
        private readonly DBEntityInfo _info1;
        private readonly DBEntityInfo _info2;

        private readonly string _id1;
        private readonly string _id2;
        private readonly ORMGeneric _orm;

        public static Query CreateDelete(DBEntityInfo info1, DBEntityInfo info2, string id1, string id2)
        {
            Query query = new Query();
            query.AppendFormat("DELETE FROM {0}",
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
                if(string.IsNullOrEmpty(id1))
                {
                    query.Append(" WHERE");
                } else
                {
                    query.Append(" AND");
                }
                query.AppendFormat(" {0}ID = @{0}ID",
                    info2.Tablename);
                query.AddParameter(string.Format("@{0}ID", info2.Tablename), id2);
            }
            return query;
        }

        public DeleteJoinQuery(DBEntityInfo info1, DBEntityInfo info2, string id1, string id2, ORMGeneric orm)
        {
            _info1 = info1;
            _info2 = info2;
            _id1 = id1;
            _id2 = id2;
            _orm = orm;
        }

        #region Execute
        public bool Execute()
        {
            Query query = CreateDelete(_info1, _info2, _id1, _id2);
            _orm.ConnectionManager.Execute(query); 

            // The result is true on every return; nothing from the executed statement is checked.
            return true;
        }

        #endregion

    }
}
