/*
 * Generic void delegate that takes two arguments of caller-chosen types T and S.
 */
namespace Dradavex.Model
{
    public delegate void GenericEventHandler<T, S>(T t, S s);
}
