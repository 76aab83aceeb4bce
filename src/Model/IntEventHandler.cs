/*
 * Void callback delegate that receives a single int argument.
 */
namespace Dradavex.Model
{
	public delegate void IntEventHandler(int i);
}
