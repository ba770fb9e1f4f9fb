/*
 * Holds a linked file's name and location as two mutable strings that start empty rather than
 * null; the setters accept any value, null included.
 */
namespace ZENMEREX.OneNote.AddIn.OneNote
{
    /// <summary>
    /// This class represents a linked file.
    /// </summary>
    public class LinkedFile
    {
        private string myName = string.Empty;
        private string myFileLocation = string.Empty;

        public LinkedFile()
        {
        }

        public string Name
        {
            get
            {
                return myName;
            }
            set
            {
                myName = value;
            }
        }

        public string FileLocation
        {
            get
            {
                return myFileLocation;
            }
            set
            {
                myFileLocation = value;
            }
        }
    }
}
