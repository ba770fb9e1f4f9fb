// Stand-in for the zip library's compression levels (Xceed.Compression.CompressionLevel).
namespace Xceed.Compression
{
    public enum CompressionLevel
    {
        None,
        Normal
    }
}
