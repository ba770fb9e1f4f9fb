// Stand-in for the zip library's file inside a zip archive (Xceed.Zip.ZippedFile), handed on to
// System.IO.Compression. The archive is a DiskFile; names match with either slash, in any case.
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xceed.FileSystem;

namespace Xceed.Zip
{
    public class ZippedFile : AbstractFile
    {
        private readonly DiskFile myZipFile;

        public ZippedFile(AbstractFile aZipFile, string aName)
        {
            myZipFile = (DiskFile)aZipFile;
            FullName = aName.Replace('\\', '/').TrimStart('/');
        }

        public override string FullName { get; }

        // How the content is compressed when it is stored.
        internal CompressionLevel Level { get; set; } = CompressionLevel.Optimal;

        internal ZipArchiveEntry FindEntry(System.IO.Compression.ZipArchive anArchive)
        {
            return anArchive.Entries.FirstOrDefault(e => string.Equals(e.FullName.Replace('\\', '/'), FullName, System.StringComparison.OrdinalIgnoreCase));
        }

        private System.IO.Compression.ZipArchive Open(ZipArchiveMode aMode)
        {
            return ZipFile.Open(myZipFile.FullName, aMode);
        }

        private ZipArchiveEntry GetEntry(System.IO.Compression.ZipArchive anArchive)
        {
            var entry = FindEntry(anArchive);
            if (entry == null)
            {
                throw new FileNotFoundException("The zip archive holds no " + FullName, FullName);
            }
            return entry;
        }

        protected internal override bool Exists
        {
            get
            {
                if (!File.Exists(myZipFile.FullName))
                {
                    return false;
                }
                using (var archive = Open(ZipArchiveMode.Read))
                {
                    return FindEntry(archive) != null;
                }
            }
        }

        // The DOS attributes kept in the entry's external attributes; Normal when none.
        public override FileAttributes Attributes
        {
            get
            {
                using (var archive = Open(ZipArchiveMode.Read))
                {
                    var attributes = (FileAttributes)(GetEntry(archive).ExternalAttributes & 0xFF);
                    return attributes == 0 ? FileAttributes.Normal : attributes;
                }
            }
            set
            {
                using (var archive = Open(ZipArchiveMode.Update))
                {
                    var entry = GetEntry(archive);
                    entry.ExternalAttributes = (entry.ExternalAttributes & ~0xFF) | ((int)value & 0xFF);
                }
            }
        }

        // The entry's content, read whole so the archive is closed again at once.
        public override Stream OpenRead()
        {
            using (var archive = Open(ZipArchiveMode.Read))
            using (var stream = GetEntry(archive).Open())
            {
                var memory = new MemoryStream();
                stream.CopyTo(memory);
                memory.Position = 0;
                return memory;
            }
        }

        protected internal override Stream OpenWriteStream()
        {
            return new EntryWriter(this);
        }

        private void Store(byte[] aContent)
        {
            bool exists = File.Exists(myZipFile.FullName);
            using (var archive = Open(exists ? ZipArchiveMode.Update : ZipArchiveMode.Create))
            {
                if (exists)
                {
                    FindEntry(archive)?.Delete();
                }
                using (var stream = archive.CreateEntry(FullName, Level).Open())
                {
                    stream.Write(aContent, 0, aContent.Length);
                }
            }
        }

        private class EntryWriter : MemoryStream
        {
            private readonly ZippedFile myFile;
            private bool myStored;

            public EntryWriter(ZippedFile aFile)
            {
                myFile = aFile;
            }

            protected override void Dispose(bool aDisposing)
            {
                if (aDisposing && !myStored)
                {
                    myStored = true;
                    myFile.Store(ToArray());
                }
                base.Dispose(aDisposing);
            }
        }
    }
}
