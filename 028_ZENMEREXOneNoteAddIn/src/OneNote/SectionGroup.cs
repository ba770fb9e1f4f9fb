using System.Linq;
using System.Collections.Generic;

using ZENMEREX.OneNote.AddIn.Utilities;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
	/// <summary>
	/// Holds the data for a Section Group
	/// </summary>
	public class SectionGroup : OneNoteObject
	{
		#region Public Properties

		public override bool IsActive
		{
			get
			{
				// Active when any section or nested group holds an active page, using the same
				// rule as Notebook.
				bool sectionGroupActive = mySections != null && mySections.Any( s => s.IsActive );
				sectionGroupActive = sectionGroupActive || ( mySectionGroups != null && mySectionGroups.Any( sg => sg.IsActive ) );

				return sectionGroupActive;
			}
		}

		public List<Section> Sections
		{
			get { return mySections; }
			set { mySections = value; }
		}

		public List<SectionGroup> SectionGroups
		{
			get { return mySectionGroups; }
			set { mySectionGroups = value; }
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
			// Always a new list, unlike Section.GetAllPages, and collected from the whole subtree
			// in depth-first order.
			List<Page> result = new List<Page>();

			// First get Pages from sections
			if ( mySections != null )
			{
				foreach ( Section s in mySections )
				{
					List<Page> pages = s.GetAllPages();
					// Null or empty section page lists are skipped here.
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
			// Direct sections are searched before nested groups, and the first match is returned.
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

			return null;
		}

		#endregion // Public Methods

		/////////////////////////////////////////////////////////////////////////////

		#region Member Data

		List<Section> mySections;
		List<SectionGroup> mySectionGroups;

		#endregion // Member Data
	}
}
