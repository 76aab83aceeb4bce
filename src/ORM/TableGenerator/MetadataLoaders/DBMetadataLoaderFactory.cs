/*
 * Creates the metadata loader; it always returns a new SqlServerCeMetadataLoader.
 */
namespace Dradavex.ORM.TableGenerator.MetadataLoaders {
	public static class DBMetadataLoaderFactory {
		public static DBMetadataLoader Create() {
			return new SqlServerCeMetadataLoader();
		}
	}
}
