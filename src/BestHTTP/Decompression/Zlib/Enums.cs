namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Describes how to flush the current deflate operation.
    /// </summary>
    /// <remarks>
    /// The different FlushType values are useful when using a Deflate in a streaming application.
    /// </remarks>
    public enum FlushType
    {
        /// <summary> No flush at all.</summary>
        None = 0,

        /// <summary>Closes the current block, but doesn't flush it to
        /// the output. Used internally only in hypothetical
        /// scenarios.  This was supposed to be removed by Zlib, but it is
        /// still in use in some edge cases.
        /// </summary>
        Partial,

        /// <summary>
        /// Use this during compression to specify that all pending output should be
        /// flushed to the output buffer and the output should be aligned on a byte
        /// boundary.  You might use this in a streaming communication scenario, so that
        /// the decompressor can get all input data available so far.  When using this
        /// with a ZlibCodec, <c>AvailableBytesIn</c> will be zero after the call if
        /// enough output space has been provided before the call.  Flushing will
        /// degrade compression and so it should be used only when necessary.
        /// </summary>
        Sync,

        /// <summary>
        /// Use this during compression to specify that all output should be flushed, as
        /// with <c>FlushType.Sync</c>, but also, the compression state should be reset
        /// so that decompression can restart from this point if previous compressed
        /// data has been damaged or if random access is desired.  Using
        /// <c>FlushType.Full</c> too often can significantly degrade the compression.
        /// </summary>
        Full,

        /// <summary>Signals the end of the compression/decompression stream.</summary>
        Finish,
    }


    /// <summary>
    /// The compression strategy to be used when using a DeflateStream.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is a tuning parameter.
    /// </para>
    ///
    /// <para>
    /// Filtered data consists mostly of small values with a somewhat
    /// random distribution.  In this case, the compression algorithm is
    /// tuned to compress them better.  The effect of Filtered is to force
    /// more Huffman coding and less string matching; it is a half-step
    /// between Default and HuffmanOnly.
    /// </para>
    /// </remarks>
    public enum CompressionStrategy
    {
        /// <summary>The default strategy is probably the best for normal data.</summary>
        Default = 0,

        /// <summary>Use the filter strategy for data produced by a filter (or predictor). The
        /// filter strategy tends to  produce a greater number of short-run strings.
        /// </summary>
        Filtered,

        /// <summary>Huffman coding only, no string matching.</summary>
        HuffmanOnly,
    }

    /// <summary>
    /// An enum to specify the direction of transcoding - whether to compress or
    /// decompress.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>Used to specify that the stream should compress the data.</summary>
        Compress = 0,

        /// <summary>Used to specify that the stream should decompress the data.</summary>
        Decompress = 1,
    }

    /// <summary>
    /// Status of a deflate step, numbered 0 to 3 in declaration order. The first two concern the
    /// current block and the last two the end of the stream.
    /// </summary>
    internal enum BlockState
    {
        /// <summary>
        /// Continue looking for more data.
        /// </summary>
        NeedMore,

        /// <summary>
        /// current block is done.
        /// </summary>
        BlockDone,

        /// <summary>
        /// finish is started.
        /// </summary>
        FinishStarted,

        /// <summary>
        /// finish done.
        /// </summary>
        FinishDone,
    }

    /// <summary>
    /// The three deflate modes: stored without compression, fast matching, and slower, more
    /// thorough matching.
    /// </summary>
    internal enum DeflateFlavor
    {
        /// <summary>
        /// Store emits data uncompressed.
        /// </summary>
        Store,
        /// <summary>
        /// Fast trades compression ratio for speed.
        /// </summary>
        Fast,
        /// <summary>
        /// Slow searches harder for matches and compresses better.
        /// </summary>
        Slow,
    }

    /// <summary>
    /// Explicit values 1950, 1951 and 1952 identify the three formats. Code that stores or compares
    /// the raw numbers depends on them staying fixed.
    /// </summary>
    internal enum ZlibStreamFlavor
    {
        /// <summary>
        /// Describes the ZLIB stream format.
        /// </summary>
        ZLIB = 1950,

        /// <summary>
        /// Describes the DEFLATE stream format.
        /// </summary>
        DEFLATE = 1951,

        /// <summary>
        /// Describes the GZIP filestream format.
        /// </summary>
        GZIP = 1952,
    }
}
