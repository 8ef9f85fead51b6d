/*
 * Compression contract working on streams or file paths in both directions; one overload
 * decompresses a byte array straight into a string.
 */
using System.IO;

namespace HeroesOfPuzzleStone {
    public interface ICompressor {
        void Compress( Stream input, Stream output );
        void Compress( string inputFile, string outputFile );
        void Decompress( Stream input, Stream output );
        void Decompress( string inputFile, string outputFile );
        string Decompress( byte[] bytes );
    }
}
