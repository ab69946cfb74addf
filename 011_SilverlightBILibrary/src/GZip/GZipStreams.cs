using System.IO;
using System.IO.Compression;

namespace SilverlightBI.Library.GZip
{
    /// <summary>
    /// Reads the gzip data of the given stream as its uncompressed bytes; disposing it closes that
    /// stream.
    /// </summary>
    public class GZipInputStream : GZipStream
    {
        public GZipInputStream(Stream baseInputStream)
            : base(baseInputStream, CompressionMode.Decompress)
        {
        }
    }

    /// <summary>
    /// Writes gzip data (header, deflated bytes, CRC-32 and length) to the given stream; the trailer
    /// is written when it is disposed, which also closes that stream.
    /// </summary>
    public class GZipOutputStream : GZipStream
    {
        public GZipOutputStream(Stream baseOutputStream)
            : base(baseOutputStream, CompressionMode.Compress)
        {
        }
    }
}
