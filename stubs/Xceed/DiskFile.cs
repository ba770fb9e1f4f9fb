// Stand-in for the zip library's disk file (Xceed.FileSystem.DiskFile), handed on to System.IO.
using System.IO;

namespace Xceed.FileSystem
{
    public class DiskFile : AbstractFile
    {
        public DiskFile(string aFullName)
        {
            FullName = Path.GetFullPath(aFullName);
        }

        public override string FullName { get; }

        public void Delete()
        {
            File.Delete(FullName);
        }

        public override FileAttributes Attributes
        {
            get { return File.GetAttributes(FullName); }
            set { File.SetAttributes(FullName, value); }
        }

        protected internal override bool Exists
        {
            get { return File.Exists(FullName); }
        }

        public override Stream OpenRead()
        {
            return new FileStream(FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        // Makes the folder if need be.
        protected internal override Stream OpenWriteStream()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FullName));
            return new FileStream(FullName, FileMode.Create, FileAccess.Write);
        }
    }
}
