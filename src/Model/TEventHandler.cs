/*
 * Generic void callback delegate that receives one argument of type T.
 */
namespace Dradavex.Model
{
    public delegate void TEventHandler<T>(T o);
}
