/*
 * An immutable key binding made of a key, whether Control is held and whether it is the default
 * binding. Flags not passed to a constructor stay false, and the bool's position decides which
 * flag it sets.
 */
using System.Windows.Forms;

namespace Dradavex.View.Controls.Generic.Actions.Objects
{
	public class HotKey
	{
		private readonly bool _isDefault;
		private readonly Keys _key;
		private readonly bool _control;

		public Keys Key { get { return _key; } }
		public bool Control { get { return _control; } }
		public bool IsDefault { get { return _isDefault; } }

		public HotKey(Keys key)
		{
			_key = key;
		}

		public HotKey(Keys key, bool control)
			: this(key)
		{
			_control = control;
		}

		public HotKey(bool isDefault, Keys key)
			: this(key)
		{
			_isDefault = isDefault;
		}

		public HotKey(bool isDefault, Keys key, bool control)
			: this(isDefault, key)
		{
			_control = control;
		}
	}
}
