namespace Ionic.Zlib
{
    /// <summary>
    /// Result of one deflate step, telling the caller whether more input, output or finishing is
    /// needed.
    /// </summary>
    internal enum BlockState
    {
        // block not completed, need more input or more output
        NeedMore = 0,

        // block flush performed
        BlockDone,

        // finish started, need only more output at next deflate
        FinishStarted,

        // finish done, accept no more input or output
        FinishDone
    }
}
