namespace Ionic.Zlib
{
    /// <summary>
    /// Describes how to flush the current block and the data pending to be
    /// compressed.
    /// </summary>
    /// <remarks>
    /// This enumeration can be used when calling the
    /// <see cref="ZlibCodec.Deflate(FlushType)">ZlibCodec.Deflate(FlushType)</see>
    /// method.  Please refer to the zlib documentation for the semantics of
    /// the FlushType values.
    /// </remarks>
    internal enum FlushType
    {
        /// <summary>
        /// No flush at all.
        /// </summary>
        None = 0,

        /// <summary>
        /// Closes the current block, but doesn't flush it to
        /// the output.
        /// </summary>
        Partial,

        /// <summary>
        ///
        /// Use this during compression to specify that all pending output should be
        /// flushed to the output buffer and the output should be aligned on a byte
        /// boundary.  You might use this in a streaming communication scenario, so that
        /// the decompressor can get all input data available so far. When using this
        /// with a CompressionStream, be sure to use FlushType.Sync, rather than
        /// FlushType.Finish, to flush the compression stream. Flushing frequently may
        /// degrade the compression ratio, so it should be used only when necessary.
        ///
        /// </summary>
        Sync,

        /// <summary>
        ///
        /// Use this to flush the input and output buffers, and reset the output
        /// state, so that upon reading of the zipped data, the decompressor will be
        /// in the same state as it was in after compression. If you plan to allow
        /// random access to compressed blocks, this could be used to allow that.
        ///
        /// </summary>
        Full,

        /// <summary>
        /// Signals the end of the compression/decompression stream.
        /// </summary>
        Finish,
    }
}
