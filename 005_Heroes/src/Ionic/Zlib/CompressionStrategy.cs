namespace Ionic.Zlib
{
    /// <summary>
    /// Describes the strategy used by the compressor.
    /// </summary>
    /// <remarks>
    /// This enumeration can be used when setting the <see
    /// cref="ZlibCodec.Strategy"/> property.  Please refer to the zlib
    /// documentation for the semantics of the CompressionStrategy values.
    /// <para>
    /// Setting this property on a ZlibCodec appropriately sets the compression
    /// strategy to use for all future compression operations with the
    /// codec. You must call <see cref="ZlibCodec.ResetDeflate"/> for the value
    /// of this to take effect on a codec used for compression.
    /// </para>
    /// </remarks>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The default strategy is probably the best for normal data.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The <c>Filtered</c> strategy is intended to be used most effectively with
        /// data produced by a filter or predictor.  By this definition, filtered
        /// data consists mostly of small values with a somewhat random
        /// distribution. In this case, the compression algorithm is tuned to
        /// compress them better.
        /// </summary>
        Filtered = 1,

        /// <summary>
        /// Using <c>HuffmanOnly</c> will force the compressor to do Huffman encoding only, with no
        /// string matching.
        /// </summary>
        HuffmanOnly = 2,
    }
}
