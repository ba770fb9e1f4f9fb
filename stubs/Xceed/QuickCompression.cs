// Stand-in for the zip library's in-memory compression (Xceed.Compression.QuickCompression), handed on to
// System.IO.Compression's deflate.
using System.IO;
using System.IO.Compression;

namespace Xceed.Compression
{
    public static class QuickCompression
    {
        public static byte[] Compress(byte[] aBuffer)
        {
            var output = new MemoryStream();
            using (var deflate = new DeflateStream(output, System.IO.Compression.CompressionLevel.Optimal))
            {
                deflate.Write(aBuffer, 0, aBuffer.Length);
            }
            return output.ToArray();
        }

        public static byte[] Decompress(byte[] aBuffer)
        {
            var output = new MemoryStream();
            using (var deflate = new DeflateStream(new MemoryStream(aBuffer), CompressionMode.Decompress))
            {
                deflate.CopyTo(output);
            }
            return output.ToArray();
        }
    }
}
