/*
 * Lazily yields the exported types of an assembly that are BaseObjects and whose entity info says
 * they have a table.
 */
using System.Collections.Generic;
using System.Reflection;
using Dradavex.Model.Metadata;

namespace Dradavex.ORM.TableGenerator {
	public static class Helper {
		public static IEnumerable<System.Type> GetDBTypes(Assembly assembly) {
			var types = assembly.GetExportedTypes();
			foreach(var type in types) {
				if(EntityInfo.IsBaseObject(type) && EntityInfo.GetInfo(type).HasTable) {
					yield return type;
				}
			}
		}
	}
}
