/*
 * Holds a page's author and linked files; both start non-null, as an empty string and an empty
 * list.
 */
using System.Collections.Generic;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
	public class PageDetail
	{
		public string Author
		{
			get { return myAuthor; }
			set { myAuthor = value; }
		}
		string myAuthor = string.Empty;

		public List<LinkedFile> LinkedFiles
		{
			get { return myLinkedFiles; }
			set { myLinkedFiles= value; }
		}
		List<LinkedFile> myLinkedFiles = new List<LinkedFile>();

	}
}
