/*
 * Page node that adds creation and modification times, a level, an optional parent page for
 * subpages, and detail loaded on demand. Its path name differs from other nodes because a
 * subpage's name is prefixed by its parent pages' names. Detail is fetched through the expander
 * only when it is first read while still empty.
 */
using System;
using System.IO;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
	/// <summary>
	/// Holds the data for a Page
	/// </summary>
	public class Page : OneNoteObject
	{
		#region Public Properties

		public override bool IsActive
		{
			get { return myPageActive; }
		}

		public bool PageActive
		{
			set { this.myPageActive = value; }
		}

		public DateTime Created
		{
			get { return myCreated; }
			set { myCreated = value; }
		}

		public DateTime LastModified
		{
			get { return myLastModified; }
			set { myLastModified = value; }
		}

		public int Level
		{
			get { return myLevel; }
			set { myLevel = value; }
		}

		// This is used for when the page is a subpage. In this way, we can use the 
		// ParentPage.Name combined with this .Name to get the total page name.
		public Page ParentPage
		{
			set { myParentPage = value; }
		}

		public PageDetail Detail
		{
			get
			{
				// Expansion is tried only while no detail is held and an expander is set. The
				// value returned is whatever detail is present once ExpandPage returns, so it can
				// still be null.
				if ( myDetail == null && myPageExpander != null )
				{
					myPageExpander.ExpandPage( this );
				}
				return myDetail;
			}
			set
			{
				myDetail = value;
			}
		}

		public IPageExpander PageExpander
		{
			set { myPageExpander = value; }
		}

		/// <summary>
		/// Same shape as the base version but uses PageName, so a subpage's path carries its parent
		/// page prefix, e.g. Work\Notes\Plan - Week 1.
		/// </summary>
		public override string HierarchicalName
		{
			get
			{
				return Parent == null
					? PageName
					: Path.Combine(Parent.HierarchicalName, PageName);
			}
		}

        public string FullName
		{
			get
			{
				return Path.Combine(Parent.HierarchicalName, Name);
			}
		}

		private string PageName
		{
			get
			{
				// Chains through parent pages: a parent named "Plan" and this name "Week 1" give
				// "Plan - Week 1", each part cleaned by GetValidName first.
				return myParentPage == null
					 ? ZENMEREX.OneNote.AddIn.Utilities.StringUtility.GetValidName( Name )
					: myParentPage.PageName + SUBPAGE_NAME_SEPARATOR + ZENMEREX.OneNote.AddIn.Utilities.StringUtility.GetValidName( Name ); 
			}
		}

		#endregion // Public Properties

		/////////////////////////////////////////////////////////////////////////////

		#region Member Data

		internal PageDetail myDetail;
		bool myPageActive;
		DateTime myCreated;
		DateTime myLastModified;
		int myLevel;
		Page myParentPage;
		IPageExpander myPageExpander;

		#endregion // Member Data

		/////////////////////////////////////////////////////////////////////////////

		#region Constants

		private const string SUBPAGE_NAME_SEPARATOR = " - ";

		#endregion // Constants
	}
}
