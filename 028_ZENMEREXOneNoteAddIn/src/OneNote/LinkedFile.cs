namespace ZENMEREX.OneNote.AddIn.OneNote
{
	/// <summary>
	/// Represents a linked file in a OneNote collection object.
	///
	/// A LinkedFile is represented in a OneNote XML collection as an Attachment.
	/// </summary>
	/// <remarks>
	/// Notes:
	///
	///		- For a list of files to package, we consider a file to be unique when no other file shares the same name.
	///
	///			This is because the filelist.xml currently does not distunguish between different file paths, and so
	///			two files with different paths but same file name, will cause errors on the NVIVO side once the fileset is unpackaged.
	///
	///		- For the filelist.xml file, the FileLocation attribute here refers to name attribute in our FileList file.
	///
	///			Ie here, the FileLocation may be "file.txt", but in the filelist.xml manifest file, a node in the list will
	///			have this structure:
	///
	///			<File>
	///				<Src>GUID.extension</Src>
	///				<Name>file.txt</Name>
	///			</File>
	///
	///			In essence, LinkedFile.FileLocation == the contents of the "Name" element.
	/// </remarks>
	public class LinkedFile
	{
		/// <summary>
		/// Display name of the attachment, kept apart from FileLocation.
		/// </summary>
		public string Name
		{
			get { return myName; }
			set { myName = value; }
		}
		string myName = string.Empty;

		/// <summary>
		/// Only the file name is compared when deciding uniqueness, so two different paths with the
		/// same name count as duplicates.
		/// </summary>
		public string FileLocation
		{
			get { return myFileLocation; }
			set { myFileLocation = value; }
		}
		/// <summary>
		/// Starts as an empty string rather than null, so callers may read it without a null check.
		/// </summary>
		string myFileLocation = string.Empty;

	}
}
