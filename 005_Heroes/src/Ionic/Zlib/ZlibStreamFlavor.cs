namespace Ionic.Zlib
{
    /// <summary>
    /// Describes the mode of a Zlib compression/decompression operation.
    /// </summary>
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
}
