using System;
using System.Collections.Generic;

namespace Dradavex.ORM.TableGenerator.Objects {
	/// <summary>
	/// Keeps a list in insertion order plus an upper-cased name index. Only this Add updates the
	/// index, so items added through List methods or via a List reference are not findable by name.
	/// </summary>
	public class FieldCollection : System.Collections.Generic.List<Dradavex.ORM.TableGenerator.Objects.Field> {
		private readonly System.Collections.Generic.Dictionary<string, Dradavex.ORM.TableGenerator.Objects.Field> _byName = new System.Collections.Generic.Dictionary<string, Dradavex.ORM.TableGenerator.Objects.Field>();
		public new void Add(Dradavex.ORM.TableGenerator.Objects.Field item) {
			// Runs before base.Add so a duplicate name, in any letter case, throws without leaving
			// the item in the list.
			this._byName.Add(item.Name.ToUpperInvariant(), item);
			base.Add(item);
		}
		public Dradavex.ORM.TableGenerator.Objects.Field GetByName(string name) {
			Dradavex.ORM.TableGenerator.Objects.Field return_v;
			// A null name throws here; an unknown name returns null.
			name = name.ToUpperInvariant();
			if (this._byName.ContainsKey(name))
				return_v = this._byName[name];
			else
				return_v = null;
			return return_v;
		}
	}
}
