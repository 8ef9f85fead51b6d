namespace Ionic.Zlib
{
    /// <summary>
    /// Deflate strategy chosen per compression level: stored only, fast matching, or lazy matching.
    /// </summary>
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }
}
