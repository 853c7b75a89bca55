namespace Core
{
    /// <summary>
    /// The set of protocol features an RDP client uses: all of them, those of a thin client, or all with small caches.
    /// </summary>
    public enum ClientSpec
    {
        FullMode = 0,
        ThinClientMode = 1,
        SmallCacheMode = 2
    }
}
