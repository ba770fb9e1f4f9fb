/*
 * Shared base for the OneNote hierarchy nodes. It holds an id, name, color and a parent link, and
 * each subclass must report whether it is active. HierarchicalName walks the parent chain upward,
 * so a node's path only includes its ancestors when the parent links have been set.
 */
using System.IO;

using ZENMEREX.OneNote.AddIn.Utilities;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
	/// <summary>
	/// Base class for Page, Section, SectionGroup and Notebook classes
	/// </summary>
	public abstract class OneNoteObject
	{
		#region Types

		public enum OneNoteObjectType
		{
			Page,
			Section,
			SectionGroup,
			Notebook,
		}

		#endregion // Types

		/////////////////////////////////////////////////////////////////////////////

		#region Public Properties

		public string ID
		{
			get { return myId; }
			set { myId = value; }
		}

		public string Name
		{
			get { return myName; }
			set { myName = value; }
		}

		public string Color
		{
			get { return myColor; }
			set { myColor = value; }
		}

		public OneNoteObject Parent
		{
			get { return myParent; }
			set { myParent = value; }
		}

		/// <summary>
		/// Recursive: a root yields only its cleaned name, and otherwise the parent's path is
		/// joined with this cleaned name. For example, notebook "Work" over section "Notes" gives
		/// Work\Notes on Windows.
		/// </summary>
		public virtual string HierarchicalName
		{
			get
			{
				return myParent == null ? 
					StringUtility.GetValidName( myName ) :
					Path.Combine(myParent.HierarchicalName, StringUtility.GetValidName(myName)); 
			}
		}

		#endregion // Public Properties

		/////////////////////////////////////////////////////////////////////////////
		
		#region Construction

		protected OneNoteObject()
		{
		}

		#endregion // Construction

		/////////////////////////////////////////////////////////////////////////////

		#region Member Data

		string myId;
		string myName;
		string myColor;
		OneNoteObject myParent;

		#endregion // Member Data

		public abstract bool IsActive { get; }
	}
}
