namespace Ionic.Zlib
{
    /// <summary>
    /// Return codes follow zlib's: non-negative means progress, negative means error.
    /// </summary>
    internal static class ZlibConstants
    {
        public const int WindowBitsMax = 15;  // 32K LZ77 window
        public const int WindowBitsDefault = 15;
        public const int Z_OK = 0;
        public const int Z_STREAM_END = 1;
        public const int Z_NEED_DICT = 2;
        public const int Z_STREAM_ERROR = -2;
        public const int Z_DATA_ERROR = -3;
        public const int Z_BUF_ERROR = -5;
        /// <summary>
        /// Working buffers default to 16 KB and must not go below 1 KB.
        /// </summary>
        public const int WorkingBufferSizeDefault = 16384;
        public const int WorkingBufferSizeMin = 1024;
    }
}
