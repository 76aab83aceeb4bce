/*
 * Delegate that maps one string argument to a returned string.
 */
namespace Dradavex.Model
{
	public delegate string ReturnStringEventHandler(string s);
}
