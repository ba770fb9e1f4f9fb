using System;
using Microsoft.Office.Interop.OneNote;

using ZENMEREX.OneNote.AddIn.Core;

using log4net;
using System.Xml.Linq;

namespace ZENMEREX.OneNote.AddIn
{
	/// <summary>
	/// Wrapper around OneNote Application interface
	/// </summary>
	public class OneNoteApplicationV14 : OneNoteApplicationBase
	{
		private const string PAGE_LEVEL_ATTRIBUTE = "pageLevel";

		/// <summary>
		/// Set once in the constructor and never replaced, so every call goes to the same OneNote
		/// application instance.
		/// </summary>
		private readonly Microsoft.Office.Interop.OneNote.IApplication myApplication = null;
		private ILog myLogger = null;
		/// <summary>
		/// Holds only what the last GetOneNoteHierarchyXml call saw; before that call it stays
		/// empty.
		/// </summary>
		private string myCurrentPageId = string.Empty;

		/////////////////////////////////////////////////////////////////////////////

		#region Construction

		public OneNoteApplicationV14( Microsoft.Office.Interop.OneNote.IApplication anApplication ) :
			base()
		{
			this.myApplication = anApplication;
		}

		#endregion // Construction

		/////////////////////////////////////////////////////////////////////////////

		#region Model Creation Methods

		/// <summary>
		/// Returns the full OneNote notebook hierarchy XML as a string
		/// </summary>
		/// <returns>The full OneNote notebook hierarchy XML as a string</returns>
		public override string GetOneNoteHierarchyXml()
		{
			// Get XML of whole onenote notebook
			string notebookXML;

			// Note - We only get the pages for the open notebooks, not all the notebooks
			//        else we get preformance drop in very large onenote content
			myApplication.GetHierarchy( string.Empty, HierarchyScope.hsPages, out notebookXML );

			// Store the current page so we can use it later
			if ( myApplication.Windows != null && myApplication.Windows.CurrentWindow != null )
			{
				// Captured here so CurrentPageId matches the hierarchy snapshot just taken rather
				// than whatever page is current later.
				this.myCurrentPageId = myApplication.Windows.CurrentWindow.CurrentPageId;
			}

			return notebookXML;
		}

		#endregion // Model Creation Methods

		/////////////////////////////////////////////////////////////////////////////

		#region Publishing

		/// <summary>
		/// Publishes a page to the given file path
		/// </summary>
		/// <param name="aPageId">Id of the page to publish</param>
		/// <param name="aFilePath">The location to publish the page</param>
		public override void PublishPage( string aPageId, string aFilePath )
		{
			// Check the parameters
			if ( string.IsNullOrEmpty( aPageId ) )
			{
				// Null and empty ids are rejected before the interop call is made.
				throw new ArgumentException( @"aPageId" );
			}
			if ( string.IsNullOrEmpty( aFilePath ) )
			{
				throw new ArgumentException( @"aFilePath" );
			}

			// Export the file
			myApplication.Publish( aPageId, aFilePath, PublishFormat.pfWord );
		}

		#endregion // Publishing

		/////////////////////////////////////////////////////////////////////////////

		public override string GetPageXml( string aPageId )
		{
			// Check the parameters
			if ( string.IsNullOrEmpty( aPageId ) )
			{
				throw new ArgumentException( @"aPageId" );
			}

			// Export the page XML
			string pageContent;
			// The page XML comes back as a string through the out parameter; the id must be one
			// OneNote recognises.
			myApplication.GetPageContent( aPageId, out pageContent );
			return pageContent;
		}


		protected override int GetPageLevel( XElement pg )
		{
			// Throws if the element has no pageLevel attribute or its value is not an integer, so
			// callers must pass page elements from the hierarchy XML.
			return int.Parse( pg.Attribute( PAGE_LEVEL_ATTRIBUTE ).Value );
		}

		#region Private Member Methods

		protected override ILog Logger
		{
			get
			{
				// The logger is created on first use and then reused.
				if ( myLogger == null )
				{
					myLogger = LogManager.GetLogger( typeof( OneNoteApplicationV14 ) );
				}
				return myLogger;
			}
		}

		#endregion // Private Member Methods

		public override ulong GetCurrentOneNoteWindowHandle()
		{
			// Assumes a current window exists; unlike GetOneNoteHierarchyXml, this does not check
			// for null.
			return myApplication.Windows.CurrentWindow.WindowHandle;
		}

		public override string CurrentPageId
		{
			get
			{
				// Empty until GetOneNoteHierarchyXml has run with a current window present.
				return myCurrentPageId;
			}
		}
	}
}
