namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// The values are fixed at 0, 1 and 2, so they keep their numbers if members are reordered.
    /// Casting any other integer gives a value that names no strategy, and Default is what an unset
    /// field holds.
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The default strategy is probably the best for normal data.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The <c>Filtered</c> strategy is intended to be used for data produced by a filter (or
        /// predictor). Filtered data consists mostly of small values with a somewhat random
        /// distribution. In this case, the compression algorithm is tuned to compress them better.
        /// </summary>
        Filtered = 1,

        /// <summary>
        /// Using <c>HuffmanOnly</c> will force the compressor to do Huffman encoding only, with no
        /// string matching.
        /// </summary>
        HuffmanOnly = 2,
    }

    /// <summary>
    /// An enum to specify the deflate flavor used by DeflateStream and GZipStream.
    /// </summary>
    internal enum DeflateFlavor
    {
        /// <summary>
        /// Store encoded on blocks
        /// </summary>
        Store,

        /// <summary>
        /// Fast encoded on blocks
        /// </summary>
        Fast,

        /// <summary>
        /// Slow encoding on blocks
        /// </summary>
        Slow
    }
}
