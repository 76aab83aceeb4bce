using Dradavex.Model.Objects;
using Dradavex.ORM.Metadata;

namespace Dradavex.ORM.Objects.Conditions {
	/// <summary>
	/// Leaves the given item itself out, by its identifier.
	/// </summary>
	public class NotSelfCondition : Condition {
		private readonly BaseObject _item;

		public BaseObject Item {
			get { return _item; }
		}

		public NotSelfCondition(BaseObject item) {
			_item = item;
		}

		/// <summary>
		/// Like an identifier condition it never counts as a condition on a regular field.
		/// </summary>
		public override bool IsFieldTypeCondition(DBFieldInfo fieldInfo) {
			return false;
		}
	}
}
