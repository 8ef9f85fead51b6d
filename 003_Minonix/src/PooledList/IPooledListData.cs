namespace PooledList
{
    /// <summary>
    /// Interface for data that can be inserted into IPooledList
    /// </summary>
    public interface IPooledListData
    {
        /// <summary>
        /// The key is typed object, so compare keys with Equals, not ==, or boxed values will not
        /// match.
        /// </summary>
        object Key { get; }
    }
}
