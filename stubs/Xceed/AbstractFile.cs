// Stand-in for the zip library's file abstraction (Xceed.FileSystem.AbstractFile): a file on disk
// (DiskFile) or in a zip archive (ZippedFile) that can be read, copied and given attributes.
using System.IO;

namespace Xceed.FileSystem
{
    public abstract class AbstractFile
    {
        public abstract FileAttributes Attributes { get; set; }

        public abstract string FullName { get; }

        public abstract Stream OpenRead();

        // Writes the file's whole content; an existing file is replaced only when anOverwrite is true.
        public Stream OpenWrite(bool anOverwrite)
        {
            if (Exists && !anOverwrite)
            {
                throw new IOException("The file already exists.");
            }
            return OpenWriteStream();
        }

        // Writes the file's whole content; the content is stored when the stream is disposed.
        protected internal abstract Stream OpenWriteStream();

        protected internal abstract bool Exists { get; }

        // Copies the content and the attributes to the target; an existing target is replaced only
        // when aReplaceExisting is true.
        public void CopyTo(AbstractFile aDestination, bool aReplaceExisting)
        {
            if (aDestination.Exists && !aReplaceExisting)
            {
                throw new IOException("The destination file already exists.");
            }
            using (var source = OpenRead())
            using (var target = aDestination.OpenWriteStream())
            {
                source.CopyTo(target);
            }
            aDestination.Attributes = Attributes;
        }
    }
}
