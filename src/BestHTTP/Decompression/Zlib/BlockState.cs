namespace BestHTTP.Decompression.Zlib
{
    internal enum BlockState
    {
        /// <summary>
        /// Members are ordered by progress, from NeedMore at 0 to FinishDone at 3.
        /// </summary>
        NeedMore,      // block not completed, need more input or more output
        BlockDone,     // block flush performed
        FinishStarted, // finish started, need only more output at next deflate
        FinishDone     // finish done, accept no more input or output
    }
}
