/*
 * Zlib stream flavors with explicit codes 1950–1952, plus compression direction and flush levels.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }

    public enum CompressionMode
    {
        Compress,
        Decompress
    }

    public enum FlushType
    {
        None,
        Partial,
        Sync,
        Full,
        Finish
    }
}
