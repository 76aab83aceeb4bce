/*
 * A list of tables that also indexes each table by its upper-cased name, so name lookups ignore
 * case.
 */
using System.Collections.Generic;

namespace Dradavex.ORM.TableGenerator.Objects {
	public class TableCollection : List<Table> {
		private readonly Dictionary<string, Table> _byName = new Dictionary<string, Table>();

		/// <summary>
		/// A name already present, in any letter case, throws from the dictionary before the list
		/// is changed.
		/// </summary>
		public new void Add(Table item) {
			_byName.Add(item.Name.ToUpperInvariant(), item);
			base.Add(item);
		}

		public Table GetByName(string name) {
			name = name.ToUpperInvariant();
			if(_byName.ContainsKey(name)) {
				return _byName[name];
			}

			// An unknown name gives null rather than throwing, which ExistsByName relies on.
			return null;
		}

		public IEnumerable<Table> UnprocessedTables() {
			for(var i = 0; i < this.Count; i++) {
				if(!this[i].IsProcessed) {
					yield return this[i];
				}
			}
			yield break;
		}

		public bool ExistsByName(string name) {
			return GetByName(name) != null;
		}
	}
}
