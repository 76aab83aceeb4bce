/*
 * Void callback delegate that receives one string argument named s.
 */
namespace Dradavex.Model
{
	public delegate void StringEventHandler(string s);
}
