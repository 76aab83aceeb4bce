/*
 * Generic parameterless delegate that returns a value of type T.
 */
namespace Dradavex.Model
{
	public delegate T ReturnTEventHandler<T>();
}
