namespace Dradavex.Common.Objects
{
    /// <summary>
    /// Creates the value a Cache keeps for its key(s).
    /// </summary>
    public delegate V CVEventHandler<K, V>(K key);

    public delegate V CVEventHandler<P1, P2, V>(P1 p1, P2 p2);
}
