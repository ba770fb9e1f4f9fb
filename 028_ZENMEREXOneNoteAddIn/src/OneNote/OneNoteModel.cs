using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using ZENMEREX.OneNote.AddIn.Properties;
using ZENMEREX.OneNote.AddIn.Utilities;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
	public class OneNoteModel
	{
		/// <summary>
		/// Defaults to a folder under the user's Documents folder; the name comes from resources.
		/// </summary>
		private string myDefaultPackageLocation = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Personal ), Resources.OneNoteModel_DefaultPackageFolderName );

		/// <summary>
		/// The default package locaiton used by the export dialog.
		/// </summary>
		public string DefaultPackageLocation
		{
			get { return myDefaultPackageLocation; }
			set { myDefaultPackageLocation = value; }
		}

		#region Public Properties

		public List<Notebook> Notebooks
		{
			get { return myNotebooks; }
			set { myNotebooks = value; }
		}

		public List<Section> OpenSections
		{
			get { return myOpenSections; }
			set { myOpenSections = value; }
		}

		public Section UnfiledNotes
		{
			get { return myUnfiledNotes; }
			set { myUnfiledNotes = value; }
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
			List<Page> result = new List<Page>();
			// Notebooks, then open sections, then unfiled notes; any of the three may be null and
			// is skipped.
			if ( myNotebooks != null )
			{
				foreach ( Notebook n in myNotebooks )
				{
					result.AddRange( n.GetAllPages() );
				}
			}
			if ( myOpenSections != null )
			{
				foreach ( Section s in myOpenSections )
				{
					// Section.GetAllPages can return null, and AddRange throws on null, so a
					// section with no page list stops this call.
					result.AddRange( s.GetAllPages() );
				}
			}
			if ( myUnfiledNotes != null )
			{
				result.AddRange( myUnfiledNotes.GetAllPages() );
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
			Page result = null;
			// Same search order as GetAllPages, so a page found in a notebook wins over one found
			// in an open section.
			if ( myNotebooks != null )
			{
				foreach ( Notebook n in myNotebooks )
				{
					result = n.GetPageByID( aPageId );
					if ( result != null )
					{
						return result;
					}
				}
			}
			if ( myOpenSections != null )
			{
				foreach ( Section s in myOpenSections )
				{
					result = s.GetPageByID( aPageId );
					if ( result != null )
					{
						return result;
					}
				}
			}
			if ( myUnfiledNotes != null )
			{
				result = myUnfiledNotes.GetPageByID( aPageId );
				if ( result != null )
				{
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Attempts to retrieve a suitable package name, based on the logic used within OneNote's "Merge into one file" functionality.
		/// </summary>
		/// <param name="aSelectedPageList">The list of selected pages.</param>
		/// <returns>The suggested export file name.</returns>
		public string GetPackageNameBasedOnSelection( List<Page> aSelectedPageList )
		{
			List<Page> selection = aSelectedPageList;

			// Base our package name on the name of the first page if there is only one
			if ( selection.Count == 1 )
			{
				return StringUtility.GetValidExportName( selection[ 0 ].Name, myDefaultPackageLocation );
			}
			else
			{
				// Do our notebooks contain all the selected pages?
				if ( myNotebooks != null )
				{
					// The first notebook holding every selected page wins, so later notebooks are
					// never checked.
					foreach ( Notebook n in myNotebooks )
					{
						if ( DoesOneNoteObjectContainAllSelectedPages( n.GetAllPages(), aSelectedPageList ) )
						{
							return StringUtility.GetValidExportName( GetLowestLevelParent( aSelectedPageList, n ), myDefaultPackageLocation );
						}
					}
				}

				// Do our open sections contain all the selected pages?
				if ( myOpenSections != null )
				{
					foreach ( Section s in myOpenSections )
					{
						if ( DoesOneNoteObjectContainAllSelectedPages( s.GetAllPages(), aSelectedPageList ) )
						{
							return StringUtility.GetValidExportName( GetLowestLevelParent( aSelectedPageList, s ), myDefaultPackageLocation );
						}
					}
				}

				// Do the unfiled notes contain all the selected pages?
				if ( myUnfiledNotes != null && DoesOneNoteObjectContainAllSelectedPages( myUnfiledNotes.GetAllPages(), aSelectedPageList ) )
				{
					return StringUtility.GetValidExportName( GetLowestLevelParent( aSelectedPageList, myUnfiledNotes ), myDefaultPackageLocation );
				}
			}

			// Otherwise go with a default string.
			return Resources.ExportDialog_DefaultPackageName;
		}

		/// <summary>
		/// Helper function for GetPackageNameBasedOnSelection. Runs the lowest common parent
		/// up the tree of the passed in selected pages.
		/// </summary>
		/// <param name="aSelectedPageList">The selected page list.</param>
		/// <param name="anObject">The current object to evaluate.</param>
		/// <returns>The name of the lowest level common parent.</returns>
		private string GetLowestLevelParent( List<Page> aSelectedPageList, OneNoteObject anObject )
		{
			string lowestLevelParentName = string.Empty;

			Notebook n = anObject as Notebook;
			SectionGroup sg = anObject as SectionGroup;
			Section s = anObject as Section;

			// The containment test is repeated here so that child containers not holding every
			// selected page give back an empty name.
			if ( n != null && DoesOneNoteObjectContainAllSelectedPages( n.GetAllPages(), aSelectedPageList ) )
			{
				// The empty string passed in is only a starting value, which the helper overwrites
				// when a child matches.
				lowestLevelParentName = GetLowestLevelParentForNotebook( aSelectedPageList, n, lowestLevelParentName );
			}
			else if ( sg != null && DoesOneNoteObjectContainAllSelectedPages( sg.GetAllPages(), aSelectedPageList ) )
			{
				lowestLevelParentName = GetLowestLevelParentForSectionGroup( aSelectedPageList, sg, lowestLevelParentName );
			}
			else if ( s != null && DoesOneNoteObjectContainAllSelectedPages( s.GetAllPages(), aSelectedPageList ) )
			{
				string newLowestLevelParentName = s.Name;
				// A section with an empty name gives back an empty string, which makes the caller
				// fall back to its own name.
				if ( !string.IsNullOrEmpty( newLowestLevelParentName ) )
				{
					lowestLevelParentName = newLowestLevelParentName;
				}
			}

			return lowestLevelParentName;
		}

		/// <summary>
		/// Helper function for GetLowestLevelParent. Runs through all of a notebook's sections
		/// and section groups. 
		/// </summary>
		/// <param name="aSelectedPageList">The selected page list.</param>
		/// <param name="aNotebook">The notebook to test.</param>
		/// <param name="aLowestLevelParentName">The name of the lowest common parent.</param>
		/// <returns>The name of the lowest common parent.</returns>
		private string GetLowestLevelParentForNotebook( List<Page> aSelectedPageList, Notebook aNotebook, string aLowestLevelParentName )
		{
			// Iterate through our section groups
			if ( aNotebook.SectionGroups != null )
			{
				foreach ( SectionGroup subSectionGroup in aNotebook.SectionGroups )
				{
					// Each matching child overwrites the earlier one, so when several children
					// hold every selected page the last one visited wins, and sections are visited
					// after groups.
					string newLowestLevelParentName = GetLowestLevelParent( aSelectedPageList, subSectionGroup );
					if ( !string.IsNullOrEmpty( newLowestLevelParentName ) )
					{
						aLowestLevelParentName = newLowestLevelParentName;
					}
				}
			}

			// Now check our sections
			if ( aNotebook.Sections != null )
			{
				foreach ( Section containedSection in aNotebook.Sections )
				{
					string newLowestLevelParentName = GetLowestLevelParent( aSelectedPageList, containedSection );
					if ( !string.IsNullOrEmpty( newLowestLevelParentName ) )
					{
						aLowestLevelParentName = newLowestLevelParentName;
					}
				}
			}

			// If no section or sectiongroup level parent was found, we'll use the notebook
			if ( string.IsNullOrEmpty( aLowestLevelParentName ) )
			{
				// The notebook itself is the lowest common parent when no child holds every
				// selected page.
				return aNotebook.Name;
			}
			else
			{
				return aLowestLevelParentName;
			}
		}

		/// <summary>
		/// Helper function for GetLowestLevelParent. Runs through all of a section group's sections
		/// and child sections. 
		/// </summary>
		/// <param name="aSelectedPageList">The selected page list.</param>
		/// <param name="aSectionGroup">The section group to test.</param>
		/// <param name="aLowestLevelParentName">The name of the lowest common parent.</param>
		/// <returns>The name of the lowest common parent.</returns>
		private string GetLowestLevelParentForSectionGroup( List<Page> aSelectedPageList, SectionGroup aSectionGroup, string aLowestLevelParentName )
		{
			// Iterate through our section groups
			if ( aSectionGroup.SectionGroups != null )
			{
				foreach ( SectionGroup subSectionGroup in aSectionGroup.SectionGroups )
				{
					// The search goes down into nested groups, so the deepest container holding
					// every selected page is found; for example pages all in section "B" inside
					// group "G" give "B".
					string newLowestLevelParentName = GetLowestLevelParent( aSelectedPageList, subSectionGroup );
					if ( !string.IsNullOrEmpty( newLowestLevelParentName ) )
					{
						aLowestLevelParentName = newLowestLevelParentName;
					}
				}
			}

			// Now check our sections
			if ( aSectionGroup.Sections != null )
			{
				foreach ( Section containedSection in aSectionGroup.Sections )
				{
					string newLowestLevelParentName = GetLowestLevelParent( aSelectedPageList, containedSection );
					if ( !string.IsNullOrEmpty( newLowestLevelParentName ) )
					{
						aLowestLevelParentName = newLowestLevelParentName;
					}
				}
			}

			// If no section level parent was found, we'll use the section group
			if ( string.IsNullOrEmpty( aLowestLevelParentName ) )
			{
				// The group's own name is used when none of its children holds the whole
				// selection.
				return aSectionGroup.Name;
			}
			else
			{
				return aLowestLevelParentName;
			}
		}

		/// <summary>
		/// Helper function - determines if the passed in array of pages are a proper subset of the passed in pages.
		/// Meaning, if the passed in page array contains ALL the pages within aPageList.
		/// </summary>
		/// <param name="aPageList">The currently selected "parent" contaninig the page list.</param>
		/// <param name="aSelectedPageList">The list of currently selected pages to compare up.</param>
		/// <returns>TRUE if the passed in page array contains ALL the pages within aPageList.</returns>
		private bool DoesOneNoteObjectContainAllSelectedPages( List<Page> aPageList, List<Page> aSelectedPageList )
		{
			// Returns true only when every selected page is in aPageList; an empty selection
			// always gives true. Contains uses reference equality because Page does not override
			// Equals, so the pages must be the same model instances.
			foreach ( Page selectedPage in aSelectedPageList )
			{
				// Throws if aPageList is null, which Section.GetAllPages can return.
				if ( !aPageList.Contains( selectedPage ) )
				{
					return false;
				}
			}
			return true;
		}

		#endregion // Public Methods

		/////////////////////////////////////////////////////////////////////////////

		#region Member Data

		List<Notebook> myNotebooks;
		List<Section> myOpenSections;
		Section myUnfiledNotes;

		#endregion // Member Data
	}
}
