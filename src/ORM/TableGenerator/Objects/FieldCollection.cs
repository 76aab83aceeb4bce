/*
 * Keeps the fields in list order plus an upper-cased name index, which only the new Add fills;
 * GetByName looks names up ignoring case.
 */
using System;
using System.Collections.Generic;

namespace Dradavex.ORM.TableGenerator.Objects {
	public class FieldCollection : List<Field> {
		private readonly Dictionary<string, Field> _byName = new Dictionary<string, Field>();
		public new void Add(Field item) {
			// A duplicate name makes the dictionary throw before base.Add, so the list stays
			// unchanged.
			this._byName.Add(item.Name.ToUpperInvariant(), item);
			base.Add(item);
		}
		public Field GetByName(string name) {
			name = name.ToUpperInvariant();
			if (this._byName.ContainsKey(name))
				return this._byName[name];
			else
				return null;
		}
	}
}
