/*
 * Holds a page's author and linked files; both start non-null, as an empty string and an empty
 * list, though the setters accept null.
 */
using System.Collections.Generic;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
    /// <summary>
    /// Model representing the details of a page <see cref="Page"/>.
    /// </summary>
    public class PageDetail
    {

        private string myAuthor = string.Empty;
        /// <summary>
        /// The getter hands out this same list, so items callers add change the detail itself.
        /// </summary>
        private List<LinkedFile> myLinkedFiles = new List<LinkedFile>();

        public string Author
        {
          get { 
            return myAuthor;
          }
          set
          {
            myAuthor = value;
          }
        }

        public List<LinkedFile> LinkedFiles
        {
          get
          {
            return myLinkedFiles;
          }
          set 
          { 
            myLinkedFiles = value;
          }
        }
    }
}
