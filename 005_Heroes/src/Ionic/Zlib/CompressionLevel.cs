namespace Ionic.Zlib
{
    /// <summary>
    /// The compression level to be used when compressing data.
    /// </summary>
    public enum CompressionLevel
    {
        /// <summary>
        /// None means that the data will be simply stored, with no compression.
        /// </summary>
        None            = 0,

        /// <summary>
        /// Same as <see cref="None"/>.
        /// </summary>
        Level0 = 0,

        /// <summary>
        /// The fastest compression method.
        /// </summary>
        BestSpeed      = 1,

        ///<summary>
        /// A compression mode with lower compression (than Level9) and faster speed.
        ///</summary>
        Level1 = 1,

        ///<summary>
        /// A compression mode with lower compression (than Level9) and faster speed.
        ///</summary>
        Level2 = 2,

        ///<summary>
        /// A compression mode with lower compression (than Level9) and faster speed.
        ///</summary>
        Level3 = 3,

        ///<summary>
        /// A compression mode with lower compression (than Level9) and faster speed.
        ///</summary>
        Level4 = 4,

        ///<summary>
        /// A compression mode with lower compression (than Level9) and faster speed,
        /// but not as fast as <see cref="Level4"/>.
        ///</summary>
        Level5 = 5,

        ///<summary>
        /// A good default compression level, providing decent compression at
        /// good speed.
        ///</summary>
        Default = 6,

        ///<summary>
        /// Pretty good compression!
        ///</summary>
        Level6 = 6,

        ///<summary>
        /// Better compression than Level6, but still at a decent speed.
        ///</summary>
        Level7 = 7,

        ///<summary>
        ///Better compression than Level7!
        /// </summary>
        Level8 = 8,

        /// <summary>
        /// The "best" compression, where best means greatest reduction in
        /// size of the input data stream. This is also the slowest compression.
        /// </summary>
        BestCompression = 9,

        /// <summary>
        /// The same as <see cref="BestCompression"/>. 
        /// </summary>
        Level9 = 9,
    }
}
