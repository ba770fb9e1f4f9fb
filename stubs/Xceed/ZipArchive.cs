// Stand-in for the zip library's archive (Xceed.Zip.ZipArchive) over a DiskFile: the files it creates
// are ZippedFiles, written into the zip file at once through System.IO.Compression.
using System.IO;
using Xceed.Compression;
using Xceed.FileSystem;

namespace Xceed.Zip
{
    public class ZipArchive
    {
        public ZipArchive(AbstractFile aZipFile)
        {
            ZipFile = (DiskFile)aZipFile;
        }

        public DiskFile ZipFile { get; }

        public CompressionLevel DefaultCompressionLevel { get; set; } = CompressionLevel.Normal;

        // Every change is written to the zip file when it is made, so a batch of updates has nothing
        // left to write at its end.
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        // Creates the file empty; an existing one is replaced only when anOverwrite is true.
        public AbstractFile CreateFile(string aName, bool anOverwrite)
        {
            var file = new ZippedFile(ZipFile, aName)
            {
                Level = DefaultCompressionLevel == CompressionLevel.None
                    ? System.IO.Compression.CompressionLevel.NoCompression
                    : System.IO.Compression.CompressionLevel.Optimal
            };
            using (file.OpenWrite(anOverwrite))
            {
            }
            return file;
        }
    }
}
