using System.Linq;
using System.Collections.Generic;

using ZENMEREX.OneNote.AddIn.Utilities;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
	/// <summary>
	/// Holds the data for a Section
	/// </summary>
	public class Section : OneNoteObject
	{
		#region Public Properties

		public override bool IsActive
		{
			// A section with a null page list counts as inactive.
			get { return myPages != null && myPages.Any( p => p.IsActive); }
		}

		public List<Page> Pages
		{
			get { return myPages; }
			set { myPages = value; }
		}

		#endregion // Public Properties

		/////////////////////////////////////////////////////////////////////////////

		#region Public Methods

		public List<Page> GetAllPages()
		{
			// Returns the stored list itself, not a copy, and may be null.
			return myPages;
		}

		public Page GetPageByID( string aPageId )
		{
			// Returns null if the page list is null; the first page with a matching id is returned.
			return myPages == null ? null : myPages.FirstOrDefault( p => p.ID == aPageId );
		}

		#endregion // Public Methods

		/////////////////////////////////////////////////////////////////////////////

		#region Member Data

		List<Page> myPages;

		#endregion // Member Data
	}
}
