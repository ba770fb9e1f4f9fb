using System.Linq;
using System.Collections.Generic;

using ZENMEREX.OneNote.AddIn.Utilities;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
	/// <summary>
	/// Holds the data for a Notebook
	/// </summary>
	public class Notebook : OneNoteObject
	{
		#region Public Properties

		public override bool IsActive
		{
			get
			{
				// A notebook counts as active if any section or any nested section group holds an
				// active page.
				bool notebookActive = mySections != null && mySections.Any( s => s.IsActive );
				notebookActive = notebookActive || ( mySectionGroups != null && mySectionGroups.Any( sg => sg.IsActive ) );

				return notebookActive;
			}
		}

		public List<SectionGroup> SectionGroups
		{
			get { return mySectionGroups; }
			set { mySectionGroups = value; }
		}

		public List<Section> Sections
		{
			get { return mySections; }
			set { mySections = value; }
		}
	
		#endregion // Public Properties

		/////////////////////////////////////////////////////////////////////////////

		#region Public Methods

		/// <summary>
		/// Creates a List of all Pages
		/// </summary>
		/// <returns>List of all Pages</returns>
		public List<Page> GetAllPages()
		{
			// Pages from direct sections come first, then pages from section groups, and that
			// order is kept in the result.
			List<Page> result = new List<Page>(); ;
			// First get Pages from sections
			if ( mySections != null )
			{
				foreach ( Section s in mySections )
				{
					List<Page> pages = s.GetAllPages();
					// Null or empty section page lists are skipped, so the result is never null.
					if ( pages != null && pages.Any() )
					{
						result.AddRange( pages );
					}
				}
			}
			// Now get Pages from sectiongroups
			if ( mySectionGroups != null )
			{
				foreach ( SectionGroup sg in mySectionGroups )
				{
					List<Page> pages = sg.GetAllPages();
					if ( pages != null && pages.Any() )
					{
						result.AddRange( pages );
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Finds the page with the given ID
		/// </summary>
		/// <param name="aPageId">The page ID to search for</param>
		/// <returns>The Page or null if no page found</returns>
		public Page GetPageByID( string aPageId )
		{
			// Search is depth first, with direct sections checked before section groups, and the
			// first match wins.
			Page result = null;

			// First search the sections
			if ( mySections != null )
			{
				foreach ( Section s in mySections )
				{
					result = s.GetPageByID( aPageId );
					if ( result != null )
					{
						return result;
					}
				}
			}

			{
				if ( mySectionGroups != null )
				{
					foreach ( SectionGroup sg in mySectionGroups )
					{
						result = sg.GetPageByID( aPageId );
						if ( result != null )
						{
							return result;
						}
					}
				}
			}

			// Null is returned when no section or group holds the id.
			return null;
		}

		#endregion // Public Methods

		/////////////////////////////////////////////////////////////////////////////

		#region Member Data

		List<SectionGroup> mySectionGroups;
		List<Section> mySections;

		#endregion // Member Data
	}
}
