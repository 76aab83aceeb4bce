/*
 * Void callback delegate that takes two strings, s and t.
 */
namespace Dradavex.Model
{
	public delegate void DoubleStringEventHandler(string s, string t);
}
