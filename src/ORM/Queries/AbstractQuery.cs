/*
 * Base for ORM queries: it holds the entity's table metadata and the ORM instance, and subclasses
 * do their work in Execute, which returns success as a bool.
 */
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Queries.Objects;
using Dradavex.Model.Objects;
using Dradavex.ORM.TableGenerator.Objects;
using Dradavex.ORM.Objects;

namespace Dradavex.ORM.Queries
{
  public abstract class AbstractQuery
  {
    protected readonly DBEntityInfo _info;
    protected readonly ORMGeneric _orm;

    protected AbstractQuery(DBEntityInfo info, ORMGeneric orm)
    {
      this._info = info;
      this._orm = orm;
    }

    public abstract bool Execute();
  }
}
