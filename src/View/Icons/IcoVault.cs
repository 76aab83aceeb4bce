/*
 * Holds a fixed set of Icon objects, each loaded once by passing a dotted resource name to
 * ReflectionHelper.GetIcon and shared through a static readonly field.
 */
using System.Drawing;
using Dradavex.Common;

namespace Dradavex.View.Icons
{
	public class IcoVault
	{
		/// <summary>
		/// These fields initialize in declaration order on first use of the class, and if any
		/// GetIcon call throws, the whole class fails with a TypeInitializationException.
		/// </summary>
		public static readonly Icon Edit_16x16 = ReflectionHelper.GetIcon("Dradavex.View.Icons.ico.edit.ico");
		public static readonly Icon List_16x16 = ReflectionHelper.GetIcon("Dradavex.View.Icons.ico.list.ico");
		public static readonly Icon SelectionList_16x16 = ReflectionHelper.GetIcon("Dradavex.View.Icons.ico.selectionlist.ico");
		public static readonly Icon New_16x16 = ReflectionHelper.GetIcon("Dradavex.View.Icons.ico.new.ico");
		public static readonly Icon RecycleBin_16x16 = ReflectionHelper.GetIcon("Dradavex.View.Icons.ico.recyclebin.ico");
		public static readonly Icon Filter_16x16 = ReflectionHelper.GetIcon("Dradavex.View.Icons.ico.filter.ico");
		public static readonly Icon View_16x16 = ReflectionHelper.GetIcon("Dradavex.View.Icons.ico.view.ico");
		public static readonly Icon Altavex_16x16 = ReflectionHelper.GetIcon("Dradavex.View.Icons.ico.altavex.ico");
	}
}
