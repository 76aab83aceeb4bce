/*
 * A plain ListBox subclass that adds no members of its own.
 */
using System.Windows.Forms;

namespace Dradavex.View.Controls.Custom
{
	public class ListBoxEx : ListBox
	{
		public ListBoxEx()
		{
		}
	}
}
