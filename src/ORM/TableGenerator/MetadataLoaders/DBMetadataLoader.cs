/*
 * Contract for loaders that read a database's tables into a TableCollection and report whether it
 * has a version table.
 */
using Dradavex.ORM.TableGenerator.Objects;

namespace Dradavex.ORM.TableGenerator.MetadataLoaders
{
  public abstract class DBMetadataLoader
  {
    public abstract TableCollection LoadMetadata(ORMGeneric orm);
    public abstract bool HasVersionTable(ORMGeneric orm);
  }
}
