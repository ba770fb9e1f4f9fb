/*
 * Converts a project kept as text files under a DATABASE folder beside the project file into one
 * XML document. It reads a Lisp-style document list (DOCSYS) and node index (INDEXSYS) through
 * LispUtil's tokeniser. Main builds one N6Exporter: Init reserves disk space with a padding file
 * and opens the XML writer, then Export runs a validation pass over both files that also gathers
 * the counts written as statistics. Only if that pass succeeds does it write, in this order,
 * properties, documents each followed by its memo, node memos, nodes with their coding ranges,
 * links and collected errors, because later steps look up IDs and text-unit offsets that earlier
 * steps store in shared hashtables. Project problems go into error elements inside the XML, while
 * the exit code only reflects the arguments and whether output could be written.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;

namespace ZENMEREX.Tools.N6Exporter
{
	/// <summary>
	/// Holds all export state for one run. Main builds it once, and its passes over INDEXSYS share
	/// the myNodeSR reader and the lookup tables filled by earlier passes, so the methods must run
	/// in the order Export calls them.
	/// </summary>
	public class N6Exporter
	{
		/// <summary>
		/// These paths are appended directly to mySourceFolder, which Path.GetDirectoryName returns
		/// without a trailing separator, hence the leading backslash.
		/// </summary>
		const string DOCSYS_FILE = @"\DATABASE\DOCSYS";
		const string INDEXSYS_FILE = @"\DATABASE\INDEXSYS";
		const string DOCFILES_FOLDER = @"\DATABASE\DOCFILES\";
		const string DOCFACTS_FOLDER = @"\DATABASE\DOCFACTS\";
		const string DOCMEMS_FOLDER = @"\DATABASE\DOCMEMS\";
		const string NODEMEMS_FOLDER = @"\DATABASE\NODEMEMS\";
		/// <summary>
		/// Compared with the whole joined description text of a document; an exact match means no
		/// description element is written.
		/// </summary>
		const string NUDIST_NO_DESCRIPTION = "* No Description";
		const string MEMO_NAME_FORMAT = "'{0}' Memo";
		const string DOC_MEMO_DESC_FORMAT = "Memo for Document: '{0}'";
		const string NODE_MEMO_DESC_FORMAT = "Memo for Node: '{0}'";
		/// <summary>
		/// Standard sortable date pattern, giving yyyy-MM-ddTHH:mm:ss text with no time zone.
		/// </summary>
		const string DATE_OUTPUT_STYLE = "s";
		const string TRUE_VALUE = "true";
		const string FALSE_VALUE = "false";
		const string ZERO_VALUE = "0";
		const string ERROR_MESSAGE_NO_PROJECT = "The specified project file was not found";
		const string ERROR_MESSAGE_PROJECT_INVALID = "The specified project could not be read";
		const string ERROR_MESSAGE_MISSING_DOCUMENT_CONTENT = "The content of Document '{0}' could not be read";
		const string ERROR_MESSAGE_UNKNOWN_CODE_DOCUMENT = "Unknown Document '{0}' coding node '{1}' ignored";
		const string ERROR_MESSAGE_EXTRA_SPECIAL_NODES = "Extra nodes in special node tree ignored";
		const string ERROR_MESSAGE_OUT_OF_DISK_SPACE = "Out of Disk Space";
		/// <summary>
		/// EncodeForXml compares with &gt;=, so this character itself is also written as a numeric
		/// reference, not just those above it.
		/// </summary>
		const int LAST_NORMAL_ASCII_CHAR = 127;
		const string DUMMY_FILE_EXTENSION = ".tmp";
		/// <summary>
		/// The padding file holds this many spaces (16384). It is written before output starts and
		/// deleted on completion or failure, so its space can be used to finish or replace the XML.
		/// </summary>
		const int DUMMY_FILE_SIZE = 0x4000;
		const string XML_TAG_PROJECT = "project";
		const string XML_TAG_NAME_SPACE = "http://exporter.example/NV2_N6_ExportSchema";
		const string XML_TAG_PROPERTIES = "properties";
		const string XML_TAG_DOCUMENT = "document";
		const string XML_TAG_DOC_ID = "docID";
		const string XML_TAG_IS_RTF = "isRTF";
		const string XML_TAG_IS_MEMO= "isMemo";
		const string XML_TAG_TITLE = "title";
		const string XML_TAG_DESCRIPTION = "description";
		const string XML_TAG_CREATION_DATE = "creationDate";
		const string XML_TAG_MODIFICATION_DATE = "modificationDate";
		const string XML_TAG_DOCUMENT_SOURCE = "sourceDocument";
		const string XML_TAG_CONTENTS = "contents";
		const string XML_TAG_COMPONENTS = "components";
		const string XML_TAG_STYLE = "style";
		const string XML_TAG_START = "start";
		const string XML_TAG_LENGTH = "length";
		const string XML_TAG_NODE = "node";
		const string XML_TAG_NODE_ID = "nodeID";
		const string XML_TAG_NODE_TYPE = "type";
		const string XML_TAG_CODING = "coding";
		const string XML_TAG_CODE = "code";
		const string XML_TAG_PARENT = "parent";
		const string XML_TAG_LINK = "link";
		const string XML_TAG_SOURCE_DOC = "sourceDoc";
		const string XML_TAG_SOURCE_NODE = "sourceNode";
		const string XML_TAG_DESTINATION_DOC = "destinationDoc";
		const string XML_TAG_STATISTICS = "statistics";
		const string XML_TAG_DOCUMENTS = "documents";
		const string XML_TAG_NODES = "nodes";
		const string XML_TAG_ATTRIBUTES = "attributes";
		const string XML_TAG_DOCUMENT_SETS = "documentSets";
		const string XML_TAG_NODE_SETS = "nodeSets";
		const string XML_TAG_LINKS = "links";
		const string XML_TAG_ERROR = "exportError";
		const string XML_TAG_ERROR_CODE="code";
		const string XML_TAG_ERROR_ITEM_1="item1";
		const string XML_TAG_ERROR_ITEM_2="item2";
		const string XML_TAG_ERROR_MESSAGE="message";
		const string XML_VALUE_HEADING1 = "Heading1";
		const string XML_VALUE_NORMAL = "Normal";
		const string XML_VALUE_TREE_NODE = "Tree";
		const string XML_VALUE_FREE_NODE = "Free";
		const string XML_VALUE_CASE_NODE = "Case";
		const string XML_VALUE_MATRIX_NODE = "Matrix";
		const string XML_VALUE_MATRIX_CHILD_NODE = "MatrixChild";
		/// <summary>
		/// Return codes are the process exit status and only describe the arguments and output
		/// writing; the ERROR_CODE values below go into exportError elements inside the XML
		/// instead.
		/// </summary>
		const int RETURN_CODE_SUCCESS = 0;
		const int RETURN_CODE_INVALID_ARGS = 1;
		const int RETURN_CODE_INVALID_OUTPUT_FILE = 2;
		const int ERROR_CODE_NO_PROJECT_FILE = 1;
		const int ERROR_CODE_PROJECT_INVALID = 3;
		const int ERROR_CODE_UNEXPECTED_EXCEPTION = 5;
		const int ERROR_CODE_OUT_OF_DISK_SPACE = 10;
		const int ERROR_CODE_MISSING_DOCUMENT_CONTENT=6;
		const int ERROR_CODE_UNKNOWN_CODE_DOCUMENT=9;
	
		[STAThread]
		public static int Main(string[] args)
		{
			//return value
			if (args.Length == 2)
			{
				// Expects exactly the project file path and then the output XML path; any other
				// argument count returns 1 without touching the disk.
				N6Exporter n6Exp = new N6Exporter(args[0], args[1]);
				
				// When Init fails no XML is written at all, so the caller only sees exit code 2.
				if (!n6Exp.Init())
				{
					return RETURN_CODE_INVALID_OUTPUT_FILE;
				}

				// Export returns 0 even when it has written a project error into the XML.
				return n6Exp.Export();
			}
			else
			{
				return RETURN_CODE_INVALID_ARGS;
			}
		}

		/// <summary>
		/// Directory containing the project file; stays null if the path could not be parsed, which
		/// Export reports as a missing project.
		/// </summary>
		string myProjectFilename = null;
		string mySourceFolder = null;
		string myOutputFilename = null;
		/// <summary>
		/// Set only while the padding file exists; DeleteDummyOutputFile clears it, so repeated
		/// deletes do nothing.
		/// </summary>
		string myDummyOutputFilename = null;
		XmlTextWriter myXmlTextWriter = null;
		/// <summary>
		/// Shared reader over INDEXSYS that each pass reopens. The recursive node methods take the
		/// next node line from it, so a method that reads too few or too many lines shifts every
		/// later node.
		/// </summary>
		StreamReader myNodeSR = null;
		/// <summary>
		/// Seeded from the second DOCSYS line and advanced by GetNewDocID for each memo document.
		/// </summary>
		int myNextDocNum = 1;
		int myNextNodeNum = 1;

		/// <summary>
		/// Filled only by the validation pass and written as statistics before any document is
		/// exported.
		/// </summary>
		int myDocumentCount = 0;
		int myMemoCount = 0;
		int myNodeCount = 0;

		/// <summary>
		/// Maps a lower-cased document name to an ArrayList of cumulative character offsets of its
		/// text units; only documents whose content was read get an entry.
		/// </summary>
		Hashtable myDocOffsets = new Hashtable();
		/// <summary>
		/// Maps a lower-cased document name to the project's own document ID, used to find memos
		/// and to resolve coding references case-insensitively.
		/// </summary>
		Hashtable myDocIDMap = new Hashtable();
		/// <summary>
		/// Maps a project document ID to the generated ID of its memo document; ExportLinks emits
		/// these as links.
		/// </summary>
		Hashtable myDocMemoLinks = new Hashtable();
		/// <summary>
		/// Distinct node memo IDs seen during validation, so a memo shared by several nodes counts
		/// only once as a document.
		/// </summary>
		ArrayList myNodeMemoIDList = new ArrayList();
		/// <summary>
		/// Maps a node memo file ID to its generated document ID. ExportNodeMemos fills it and
		/// ExportNode reads it, so memos must be exported first.
		/// </summary>
		Hashtable myNodeMemoToDocMap = new Hashtable();
		/// <summary>
		/// Maps a generated node ID to the document ID of that node's memo.
		/// </summary>
		Hashtable myNodeMemoLinks = new Hashtable();
		/// <summary>
		/// Each entry is an ArrayList of four items: error code, first item, second item or null,
		/// and message text.
		/// </summary>
		ArrayList myErrorMessages = new ArrayList();

		#region Constructor & Init
		private N6Exporter(string projectFilename,
			string outputFilename)
		{
			myProjectFilename = projectFilename;
			myOutputFilename = outputFilename;
			// GetDirectoryName throws on malformed paths; the exception is swallowed, and the null
			// folder makes Export write the no-project error.
			try
			{
				mySourceFolder = Path.GetDirectoryName(myProjectFilename);
			}
			catch{}
		}

		private bool Init()
		{
			try
			{
				// The padding file is created before the XML writer opens the output file, so
				// space is reserved from the start; any exception here counts as failure.
				if (!CreateDummyOutputFile())
				{
					return false;
				}

				if (!InitializeXmlTextWriter())
				{
					return false;
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		private bool InitializeXmlTextWriter()
		{
			try
			{
				// Creates or overwrites the output file; Export's error path calls this again to
				// replace partly written output.
				myXmlTextWriter = new XmlTextWriter(myOutputFilename, Encoding.Default);
				myXmlTextWriter.Formatting = Formatting.Indented;
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion
		
		private bool ValidateAndCountDocsys()
		{
			// The reader is opened outside the try, so this relies on Export having checked that
			// DOCSYS exists.
			using(StreamReader docSR = new StreamReader(mySourceFolder + DOCSYS_FILE, 
				Encoding.Default))
			{
				string currLine = null;
				string startDocNum = null;
				string line3 = null;

				try
				{
					currLine = docSR.ReadLine();
					// Line one must be empty, line two is the next free document number and line
					// three is read and ignored; every later line starts one document entry.
					if(currLine == null || currLine != string.Empty)
					{
						//illegal file version or printer escape for docsys
						throw new Exception("Invalid doc sys - missing initial blank line");
					}

					startDocNum = docSR.ReadLine();
					// A non-numeric value throws, which makes the whole project invalid.
					myNextDocNum = Convert.ToInt32(startDocNum);
					line3 = docSR.ReadLine();

					// The reader is passed along with the line and handed on to the tokeniser.
					while((currLine = docSR.ReadLine()) != null)
					{
						ValidateAndCountDocLine(docSR, currLine);
					}

					return true;
				}
				catch//file doesn't exist or is invalid
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Checks one DOCSYS entry token by token: '(' name type units, then null or a bracketed
		/// list of section numbers, then a '(' creation '.' last-saved ')' date pair, then the
		/// document ID string. Any mismatch throws, and so does running out of tokens, because
		/// Queue.Dequeue throws on an empty queue; the caller turns that into an invalid project.
		/// It also counts the document, plus a memo if one exists.
		/// </summary>
		private void ValidateAndCountDocLine(StreamReader aSR, string aLine)
		{
			Queue lispQueue = LispUtil.TokeniseLine(aSR, aLine);
			object pointer = null; 

			// Counted before the checks; a failing entry aborts the whole pass, so a count that
			// includes it is never written.
			myDocumentCount++;

//open bracket
			pointer = lispQueue.Dequeue();
			if(pointer.GetType() != typeof(char) || (char)pointer != '(')
			{
				throw new Exception("Invalid doc line - no open bracket");
			}

//document name
			pointer = lispQueue.Dequeue();
			if(pointer.GetType() != typeof(string))
			{
				throw new Exception("Invalid doc line - invalid doc name");
			}

//doc type
			pointer = lispQueue.Dequeue();
			try
			{
				Convert.ToInt32(pointer);
			}
			catch
			{
				throw new Exception("Invalid doc line - invalid doc type");
			}

//text units
			pointer = lispQueue.Dequeue();
			try
			{
				Convert.ToInt32(pointer);
			}
			catch
			{
				throw new Exception("Invalid doc line - invalid text units");
			}
			
//doc sections
			pointer = lispQueue.Dequeue();
			// A null token means the entry has no section list.
			if(pointer == null)
			{
			}
			else if(pointer.GetType() == typeof(char) && (char)pointer == '(')
			{
				pointer = lispQueue.Dequeue();
				// Numbers come from the tokeniser as long; the loop consumes them until the first
				// non-number, which must be the closing bracket.
				while(pointer.GetType() == typeof(long))
				{
					try
					{
						Convert.ToInt32(pointer);
					}
					catch
					{
						throw new Exception("Invalid doc line - invalid section number");
					}
				
					pointer = lispQueue.Dequeue();
				}

				//close of segments
				if(pointer.GetType() != typeof(char) ||  (char)pointer != ')')
				{
					throw new Exception("Invalid doc line - invalid section end");
				}
			}
			else
			{
				throw new Exception("Invalid doc line - invalid doc sections");
			}

//creation date
			pointer = lispQueue.Dequeue();
			if(pointer.GetType() != typeof(char) || (char)pointer != '(')
			{
				throw new Exception("Invalid doc line - invalid date open");
			}

			pointer = lispQueue.Dequeue();
			if(pointer.GetType() != typeof(long))
			{
				throw new Exception("Invalid doc line - invalid creation date");
			}

			// The converted value is discarded here; only an exception from the conversion would
			// affect validation.
			LispUtil.ConvertLispUTC((long)pointer);

			pointer = lispQueue.Dequeue();
			if(pointer.GetType() != typeof(char) || (char)pointer != '.')
			{
				throw new Exception("Invalid doc line - invalid date");
			}

			pointer = lispQueue.Dequeue();
			if(pointer.GetType() != typeof(long))
			{
				throw new Exception("Invalid doc line - invalid creation date");
			}

			LispUtil.ConvertLispUTC((long)pointer);

			pointer = lispQueue.Dequeue();
			if(pointer.GetType() != typeof(char) || (char)pointer != ')')
			{
				throw new Exception("Invalid doc line - invalid date close");
			}
			
//doc ID
			pointer = lispQueue.Dequeue();
			if(pointer.GetType() != typeof(string))
			{
				throw new Exception("Invalid doc line - invalid doc ID");
			}

			string docID = (string)pointer;
			
//doc memo id
			if(File.Exists(mySourceFolder + DOCMEMS_FOLDER + docID))
			{
				// A memo file under DOCMEMS named by the document ID is exported as its own
				// document with one link, so it adds to both counts.
				myDocumentCount++;
				myMemoCount++;
			}
		}

		/// <summary>
		/// Walks INDEXSYS in the same order as the export passes, but only checks syntax and counts
		/// nodes, node memos and their documents.
		/// </summary>
		private bool ValidateAndCountNodesys()
		{
			//need to count the nodes first
			using(StreamReader nodeSR = myNodeSR = 
				new StreamReader(mySourceFolder + INDEXSYS_FILE,Encoding.Default))
			{
				try
				{
					string firstLine = null;

//special coding node
					myNodeSR.ReadLine();
					
//working node
					if((firstLine = myNodeSR.ReadLine()) != null)
					{
						// The working node's child count includes the special-node root as its
						// last child, so the ordinary top-level trees number one fewer. For
						// example, a count of 5 gives 4 trees, and ValidateAndCountSpecialNodes
						// reads the rest.
						int numChildren = GetNumChildNodes(firstLine);

						for(int i = 0 ; i < numChildren-1 ; i++)
						{
							ValidateAndCountNode();
						}

						ValidateAndCountSpecialNodes();
					}
					else
					{
						throw new Exception("Invalid indexsys - EOF");
					}

					return true;
				}
				catch
				{
					return false;
				}
			}	
		}

		/// <summary>
		/// Validates one node line and then, recursively, its subtree, which follows in pre-order
		/// on the next lines of myNodeSR. Grammar: '(' integer, name string, description null or
		/// string, memo ID null or string, date pair, coding null or list of groups, then the child
		/// count.
		/// </summary>
		private void ValidateAndCountNode()
		{
			int numChildren = 0;
			string docID = String.Empty;
			string nextLine = myNodeSR.ReadLine();

			if(nextLine != null)
			{
				Queue lispQueue = LispUtil.TokeniseLine(myNodeSR, nextLine);
				object pointer = null; 

				// A line that yields no tokens is skipped without being counted and without
				// reading children, yet it still uses up one of the parent's child slots.
				if(lispQueue.Count == 0)
				{
					return;
				}

				myNodeCount++;

//open bracket
				pointer = lispQueue.Dequeue();
				if(pointer.GetType() != typeof(char) || (char)pointer != '(')
				{
					throw new Exception("Invalid doc line - no open bracket");
				}

//node type
				pointer = lispQueue.Dequeue();
				try
				{
					Convert.ToInt32(pointer);
				}
				catch
				{
					throw new Exception("Invalid doc line - invalid doc type");
				}

//node name
				pointer = lispQueue.Dequeue();
				if(pointer.GetType() != typeof(string))
				{
					throw new Exception("Invalid node line - invalid node name");
				}

//node description
				pointer = lispQueue.Dequeue();
				if(pointer != null)
				{
					if(pointer.GetType() != typeof(string))
					{
						throw new Exception("Invalid node line - invalid node desc");
					}
				}

//node memo
				pointer = lispQueue.Dequeue();

				if(pointer != null)
				{
					if(pointer.GetType() != typeof(string))
					{
						throw new Exception("Invalid node line - invalid node desc");
					}

					// Every node pointing at an existing memo adds one link, but the memo document
					// is counted only the first time its ID appears. Two nodes sharing memo M add
					// 2 to myMemoCount and 1 to myDocumentCount.
					docID = (string)pointer;
					if(File.Exists(mySourceFolder + NODEMEMS_FOLDER + docID))
					{
						myMemoCount++;
						if(!myNodeMemoIDList.Contains(docID))
						{
							myNodeMemoIDList.Add(docID);
							myDocumentCount++;
						}
					}
				}
			
//creation date
				pointer = lispQueue.Dequeue();
				if(pointer.GetType() != typeof(char) || (char)pointer != '(')
				{
					throw new Exception("Invalid node line - invalid date open");
				}

				pointer = lispQueue.Dequeue();
				if(pointer.GetType() != typeof(long))
				{
					throw new Exception("Invalid node line - invalid creation date");
				}

				LispUtil.ConvertLispUTC((long)pointer);

				pointer = lispQueue.Dequeue();
				if(pointer.GetType() != typeof(char) || (char)pointer != '.')
				{
					throw new Exception("Invalid node line - invalid date");
				}

				pointer = lispQueue.Dequeue();
				if(pointer.GetType() != typeof(long))
				{
					throw new Exception("Invalid node line - invalid creation date");
				}

				LispUtil.ConvertLispUTC((long)pointer);

				pointer = lispQueue.Dequeue();
				if(pointer.GetType() != typeof(char) || (char)pointer != ')')
				{
					throw new Exception("Invalid node line - invalid date close");
				}

//coding section
				pointer = lispQueue.Dequeue();
				// A null token here means the node codes no text; otherwise each inner group is
				// '(' docName followed by any number of '(' start '.' end ')' ranges and a closing
				// ')'.
				if(pointer != null)
				{
					if(pointer.GetType() != typeof(char) || (char)pointer != '(')
					{
						throw new Exception("Invalid coding section - no open bracket");
					}

					pointer = lispQueue.Dequeue();
					while(pointer.GetType() == typeof(char) &&
						(char)pointer == '(')
					{
						pointer = lispQueue.Dequeue();
						if(pointer.GetType() != typeof(string))
						{
							throw new Exception("Invalid code section - invalid doc name");
						}

						pointer = lispQueue.Dequeue();
						while(pointer.GetType() == typeof(char) &&
							(char)pointer == '(')
						{
							pointer = lispQueue.Dequeue();
							try
							{
								Convert.ToInt32(pointer);
							}
							catch
							{
								throw new Exception("Invalid reference section - invalid start unit");
							}

							pointer = lispQueue.Dequeue();
							if(pointer.GetType() != typeof(char) || 
								(char)pointer != '.')
							{
								throw new Exception("Invalid reference section - invalid range");
							}

							pointer = lispQueue.Dequeue();
							try
							{
								Convert.ToInt32(pointer);
							}
							catch
							{
								throw new Exception("Invalid reference section - invalid end unit");
							}

							pointer = lispQueue.Dequeue();
							if(pointer.GetType() != typeof(char) || 
								(char)pointer != ')')
							{
								throw new Exception("Invalid reference section - invalid range close");
							}

							pointer = lispQueue.Dequeue();
						}

						if(pointer.GetType() != typeof(char) ||
							(char)pointer != ')')
						{
							throw new Exception("Invalid code section - invalid code close");
						}

						pointer = lispQueue.Dequeue();
					}

					if(pointer.GetType() != typeof(char) || 
						(char)pointer != ')')
					{
						throw new Exception("Invalid coding section - invalid code close");
					}
				}

//children
				pointer = lispQueue.Dequeue();
				try
				{
					// The last token is the number of child entries; each is validated by
					// recursion before the caller moves on to this node's next sibling.
					numChildren = Convert.ToInt32(pointer);
				}
				catch
				{
					throw new Exception("Invalid node line - invalid child number");
				}

				for(int i = 0 ; i < numChildren ; i++)
				{
					ValidateAndCountNode();
				}
			}
			else
			{
				throw new Exception("Invalid node line - EOF");
			}
		}

		/// <summary>
		/// Handles the special-node root, which must have at least four children: a tree subtree, a
		/// free-node root line whose children are validated directly, a case subtree and a matrix
		/// subtree. Children past the fourth are never read.
		/// </summary>
		private void ValidateAndCountSpecialNodes()
		{
			string nextLine = null;
			int numChildren = 0;

//first special node 
			if((nextLine = myNodeSR.ReadLine()) != null)
			{
				numChildren = GetNumChildNodes(nextLine);
				//this one contains trees, free nodes, case nodes and matricies
				if(numChildren < 4)
				{
					throw new Exception("Invalid indexsys - special node tree invalid");
				}

				//trees
				ValidateAndCountNode();

//second special node 
				if((nextLine = myNodeSR.ReadLine()) != null)
				{
					numChildren = GetNumChildNodes(nextLine);
					//free nodes
					for(int i = 0 ; i < numChildren ; i++)
					{
						ValidateAndCountNode();
					}
				}
				else
				{
					throw new Exception("Invalid indexsys - missing 'Free Nodes' node");
				}

				//case nodes
				ValidateAndCountNode();
				//matricies
				ValidateAndCountNode();
			}
			else
			{
				throw new Exception("Invalid indexsys - missing '!Working Node!' node");
			}
		}

		/// <summary>
		/// Reads the child count from a root line that is itself not exported as a node. The line
		/// must tokenise to exactly 13 tokens; the count is the twelfth token, just before the
		/// last. A wrong token count or a non-numeric value throws.
		/// </summary>
		private int GetNumChildNodes(string aLine)
		{
			Queue lispQueue = LispUtil.TokeniseLine(myNodeSR, aLine);
			object pointer = null;
			int numChildren = 0;

//a special node should have 13 tokens
			if(lispQueue.Count != 13)
			{
				throw new Exception("Invalid indexsys - invalid special root item");
			}

//skip first 12
			for(int i = 0 ; i < 12 ; i++)
			{
				pointer = lispQueue.Dequeue();
			}

			try
			{
				numChildren = Convert.ToInt32(pointer);
			}
			catch
			{
				throw new Exception("Invalid indexsys - invalid special root item children");
			}

			return numChildren;
		}

		private int Export()
		{
			int returnVal = RETURN_CODE_SUCCESS;

			try
			{
				myXmlTextWriter.WriteStartDocument();
				myXmlTextWriter.WriteStartElement(XML_TAG_PROJECT, XML_TAG_NAME_SPACE);

				// A null folder comes from an unparsable path in the constructor. In the next
				// branch && binds tighter than ||, so each index file is validated only if it
				// exists, with DOCSYS first. A missing file is treated as empty rather than
				// invalid. Validation has to run here because it fills the counts and
				// myNextDocNum.
				if(mySourceFolder == null || !File.Exists(myProjectFilename))
				{
					//no project file specified or exists
					myXmlTextWriter.WriteStartElement(XML_TAG_ERROR);
					myXmlTextWriter.WriteElementString(XML_TAG_ERROR_CODE, 
						ERROR_CODE_NO_PROJECT_FILE.ToString());
					myXmlTextWriter.WriteElementString(XML_TAG_ERROR_MESSAGE,
						ERROR_MESSAGE_NO_PROJECT);
					myXmlTextWriter.WriteEndElement();
				}
				else if(File.Exists(mySourceFolder + DOCSYS_FILE) && 
					!ValidateAndCountDocsys() || 
					File.Exists(mySourceFolder + INDEXSYS_FILE) && 
					!ValidateAndCountNodesys())
				{
					myXmlTextWriter.WriteStartElement(XML_TAG_ERROR);
					myXmlTextWriter.WriteElementString(XML_TAG_ERROR_CODE, 
						ERROR_CODE_PROJECT_INVALID.ToString());
					myXmlTextWriter.WriteElementString(XML_TAG_ERROR_MESSAGE,
						ERROR_MESSAGE_PROJECT_INVALID);
					myXmlTextWriter.WriteEndElement();
				}
				else
				{
					// The title is the project folder's own name, and the folder's last access
					// time is written as the modification date.
					string projectName = Path.GetFileName(mySourceFolder);
					DateTime projectCreationDate = Directory.GetCreationTime(mySourceFolder);
					DateTime projectLastAccessed = Directory.GetLastAccessTime(mySourceFolder);

					// Statistics come first because their counts were already gathered during
					// validation.
					ExportStatistics();

					myXmlTextWriter.WriteStartElement(XML_TAG_PROPERTIES);
					myXmlTextWriter.WriteStartElement(XML_TAG_TITLE);
					myXmlTextWriter.WriteRaw(EncodeForXml(projectName));
					myXmlTextWriter.WriteEndElement();
					myXmlTextWriter.WriteElementString(XML_TAG_CREATION_DATE, 
						projectCreationDate.ToString(DATE_OUTPUT_STYLE));
					myXmlTextWriter.WriteElementString(XML_TAG_MODIFICATION_DATE, 
						projectLastAccessed.ToString(DATE_OUTPUT_STYLE));
					myXmlTextWriter.WriteEndElement();

					// Order matters: ExportNode reads document IDs and offsets stored by
					// ExportDocuments and memo IDs stored by ExportNodeMemos, and ExportLinks
					// emits links that both memo steps recorded.
					ExportDocuments();
					ExportNodeMemos();
					ExportNodes();
					ExportLinks();

					ArrayList errorMsg = null;

					// Errors collected during the passes are written after the links; item2 is
					// present only for coding errors, which name the node.
					for(int i = 0 ; i < myErrorMessages.Count ; i++)
					{
						errorMsg = (ArrayList)myErrorMessages[i];
						myXmlTextWriter.WriteStartElement(XML_TAG_ERROR);
						myXmlTextWriter.WriteElementString(XML_TAG_ERROR_CODE, 
							errorMsg[0].ToString());
						myXmlTextWriter.WriteStartElement(XML_TAG_ERROR_ITEM_1);
						myXmlTextWriter.WriteRaw(EncodeForXml(errorMsg[1].ToString()));
						myXmlTextWriter.WriteEndElement();
						
						if(errorMsg[2] != null)
						{
							myXmlTextWriter.WriteStartElement(XML_TAG_ERROR_ITEM_2);
							myXmlTextWriter.WriteRaw(EncodeForXml(errorMsg[2].ToString()));
							myXmlTextWriter.WriteEndElement();
						}

						myXmlTextWriter.WriteStartElement(XML_TAG_ERROR_MESSAGE);
						myXmlTextWriter.WriteRaw(EncodeForXml(errorMsg[3].ToString()));
						myXmlTextWriter.WriteEndElement();
						myXmlTextWriter.WriteEndElement();
					}
				}

				myXmlTextWriter.WriteEndElement();
				myXmlTextWriter.WriteEndDocument();
			}
			catch(Exception ex)
			{
				// Any exception discards the partial XML. The padding file is deleted to free
				// space, then the output is reopened, overwritten and given a document holding a
				// single error.
				try
				{
					bool outOfSpace = false;
					// Free space can only be checked for paths that start with a drive letter and
					// colon; other paths are never reported as out of space.
					if(myOutputFilename.Length > 2 && myOutputFilename[1] == ':')
					{
						DriveInfo di = new DriveInfo(
							myOutputFilename.Substring(0,1));

						// With less than 16384 free bytes, the failure is reported as out of disk
						// space instead of with the exception's message.
						if(di.AvailableFreeSpace < DUMMY_FILE_SIZE)
						{
							outOfSpace = true;
						}
					}

					DeleteDummyOutputFile();
					myXmlTextWriter.Close();	
					InitializeXmlTextWriter();
					
					myXmlTextWriter.WriteStartDocument();
					myXmlTextWriter.WriteStartElement(XML_TAG_PROJECT, XML_TAG_NAME_SPACE);
					myXmlTextWriter.WriteStartElement(XML_TAG_ERROR);
					
					if(outOfSpace)
					{
						myXmlTextWriter.WriteElementString(XML_TAG_ERROR_CODE, 
							ERROR_CODE_OUT_OF_DISK_SPACE.ToString());
						myXmlTextWriter.WriteElementString(XML_TAG_ERROR_MESSAGE, 
							ERROR_MESSAGE_OUT_OF_DISK_SPACE);
					}
					else
					{
						myXmlTextWriter.WriteElementString(XML_TAG_ERROR_CODE, 
							ERROR_CODE_UNEXPECTED_EXCEPTION.ToString());
						myXmlTextWriter.WriteStartElement(XML_TAG_ERROR_MESSAGE);
						myXmlTextWriter.WriteRaw(EncodeForXml(ex.Message));
						myXmlTextWriter.WriteEndElement();
					}

					myXmlTextWriter.WriteEndElement();
					myXmlTextWriter.WriteEndElement();
					myXmlTextWriter.WriteEndDocument();
				}
				catch
				{
					//out of disk space
					//the outer finally will delete the dummy file
					//free and close the stream
					GC.SuppressFinalize(myXmlTextWriter.BaseStream);
					// Exit code 2 tells the caller the output file could not be written, not even
					// as an error document.
					returnVal = RETURN_CODE_INVALID_OUTPUT_FILE;
				}
			}
			finally
			{
				//delete dummy file when error occurs and clear reserve
				DeleteDummyOutputFile();
				// The writer is closed whenever the run did not end with exit code 2, whether the
				// XML holds project data or an error.
				if(returnVal == RETURN_CODE_SUCCESS && myXmlTextWriter != null)
				{
					myXmlTextWriter.Close();
				}
			}

			return returnVal;
		}

		/// <summary>
		/// Attributes, document sets and node sets are always written as 0, and the memo count is
		/// reported as the number of links.
		/// </summary>
		private void ExportStatistics()
		{
			myXmlTextWriter.WriteStartElement(XML_TAG_STATISTICS);
			myXmlTextWriter.WriteElementString(XML_TAG_ATTRIBUTES, ZERO_VALUE);
			myXmlTextWriter.WriteElementString(XML_TAG_DOCUMENTS, myDocumentCount.ToString());
			myXmlTextWriter.WriteElementString(XML_TAG_DOCUMENT_SETS, ZERO_VALUE);
			myXmlTextWriter.WriteElementString(XML_TAG_NODES, myNodeCount.ToString());
			myXmlTextWriter.WriteElementString(XML_TAG_NODE_SETS, ZERO_VALUE);
			myXmlTextWriter.WriteElementString(XML_TAG_LINKS, myMemoCount.ToString());
			myXmlTextWriter.WriteEndElement();
		}

		#region Exporting Project Docs
		/// <summary>
		/// Second read of DOCSYS. Tokens are taken without checks because Export only gets here
		/// after validation succeeded.
		/// </summary>
		private void ExportDocuments()
		{
			if(File.Exists(mySourceFolder + DOCSYS_FILE))
			{
				using(StreamReader docSR = new StreamReader(mySourceFolder + DOCSYS_FILE, 
					Encoding.Default))
				{
					string currLine = null;

					docSR.ReadLine();//blank line;
					// Resets the counter to the value validation already read, so memo IDs start
					// from the project's next document number.
					myNextDocNum = int.Parse(docSR.ReadLine());
					docSR.ReadLine();//other guess

					while((currLine = docSR.ReadLine()) != null)
					{
						ExportDocument(docSR, currLine);
					}
				}
			}
		}

		/// <summary>
		/// Writes one project document and then its memo. Text comes from DOCFILES using line
		/// counts from DOCFACTS: the first count covers description lines and each later count one
		/// text unit. The cumulative end offsets of the units are stored so codings can turn unit
		/// ranges into character positions. If either file is missing or unreadable, an error is
		/// recorded and the document is still written with empty contents.
		/// </summary>
		private void ExportDocument(StreamReader aSR, string aLine)
		{
			string docName = null;
			int docType = 0;
			int numUnits = 0;
			
			ArrayList docSections = new ArrayList();
			ArrayList docOffsets = null;
			ArrayList paraUnitOffsets = new ArrayList();

			DateTime creationTime = DateTime.Now;
			DateTime lastSavedTime = DateTime.Now;
			string docID = null;

			StringBuilder docContents = new StringBuilder();
			string docDescription = string.Empty;

			Queue lispQueue = LispUtil.TokeniseLine(aSR, aLine);
			object pointer = null; 
			
//open bracket
			pointer = lispQueue.Dequeue();
			
//docName
			pointer = lispQueue.Dequeue();
			docName = (string)pointer;

//doctype
			pointer = lispQueue.Dequeue();
			docType = Convert.ToInt32(pointer);

//numUnits
			pointer = lispQueue.Dequeue();
			numUnits = Convert.ToInt32(pointer);

//doc sections
			pointer = lispQueue.Dequeue();
			if(pointer == null)
			{
			}
			else
			{
				pointer = lispQueue.Dequeue(); //open bracket
				
				while(pointer.GetType() == typeof(long))
				{
					docSections.Add(Convert.ToInt32(pointer)-1);
					pointer = lispQueue.Dequeue();
				}
			}

//creation date
			pointer = lispQueue.Dequeue();
			// Skips '(' and reads the creation time, then skips '.' and reads the last-saved time,
			// then skips ')'.
			pointer = lispQueue.Dequeue();
			creationTime = LispUtil.ConvertLispUTC((long)pointer);
			pointer = lispQueue.Dequeue();
			pointer = lispQueue.Dequeue();
			lastSavedTime = LispUtil.ConvertLispUTC((long)pointer);
			pointer = lispQueue.Dequeue();
			
//doc ID
			pointer = lispQueue.Dequeue();
			docID = (string)pointer;
			
			// Keys are lower-cased so coding references match regardless of case. Hashtable.Add
			// throws on a second document with the same name, which sends Export into its error
			// path.
			myDocIDMap.Add(docName.ToLower(), docID);
			string docFile = mySourceFolder + DOCFILES_FOLDER + docID;
			string docFactsFile = mySourceFolder + DOCFACTS_FOLDER + docID;

			if(File.Exists(docFile) && File.Exists(docFactsFile) && 
				(docOffsets = ReadDocFacts(docFactsFile)) != null)
			{
				using(StreamReader docSR = new StreamReader(docFile, Encoding.Default))
				{
					//first line is description
					for(int i = 0 ; i < (int)docOffsets[0] ; i++)
					{
						// docOffsets[0] is the number of description lines; they are joined with
						// newlines, with no trailing newline.
						docDescription = docDescription + (i > 0 ? Environment.NewLine : string.Empty) + 
							docSR.ReadLine();
					}

					int currOffset = 0;

					//Insert the start
					paraUnitOffsets.Add(currOffset);

					// Entry i of docOffsets gives the number of lines in text unit i.
					for(int i = 1 ; i < docOffsets.Count ; i++)
					{
						StringBuilder sb = new StringBuilder();

						for(int j = 0 ; j < (int)docOffsets[i] ; j++)
						{
							string line = docSR.ReadLine();
							// Non-empty lines in a unit are joined with no separator, an empty
							// line becomes a newline, and one more newline ends the unit.
							if(line != string.Empty)
							{
								sb.Append(line);
							}
							else
							{
								sb.Append(Environment.NewLine);
							}
						}

						sb.Append(Environment.NewLine);

						// paraUnitOffsets holds 0 and then the end offset of each unit, so unit k
						// spans offsets k-1 to k. With a two-character newline, a unit of lines
						// 'ab' and '' becomes 'ab' plus two newlines (length 6), giving [0, 6]; a
						// following one-line unit 'cd' adds 4, giving [0, 6, 10].
						currOffset += sb.Length;
						paraUnitOffsets.Add(currOffset);

						docContents.Append(sb.ToString());
					}

					// For type 0 documents, one placeholder line 'Text Unit i' is added for each
					// text unit counted in DOCSYS, each with its own offset, so codings can still
					// address those units.
					if(docType == 0)
					{
						for(int i = 1 ; i <= numUnits ; i++)
						{
							StringBuilder sb = new StringBuilder();

							sb.AppendFormat("Text Unit {0}", i);
							sb.Append(Environment.NewLine);

							currOffset += sb.Length;
							docContents.Append(sb.ToString());
							paraUnitOffsets.Add(currOffset);
						}
					}

					// Registered only when content was read; without an entry, any coding of this
					// document is reported as unknown and skipped.
					myDocOffsets.Add(docName.ToLower(), paraUnitOffsets);
				}
			}
			else
			{
				// Error entry with no second item, written after the links.
				ArrayList errorMessage = new ArrayList();

				errorMessage.Add(ERROR_CODE_MISSING_DOCUMENT_CONTENT);
				errorMessage.Add(docName);
				errorMessage.Add(null);
				errorMessage.Add(string.Format(ERROR_MESSAGE_MISSING_DOCUMENT_CONTENT, 
					docName));
				myErrorMessages.Add(errorMessage);
			}

			myXmlTextWriter.WriteStartElement(XML_TAG_DOCUMENT);
			myXmlTextWriter.WriteAttributeString(XML_TAG_DOC_ID, docID);
			myXmlTextWriter.WriteAttributeString(XML_TAG_IS_RTF, FALSE_VALUE);
			myXmlTextWriter.WriteAttributeString(XML_TAG_IS_MEMO, FALSE_VALUE);
			myXmlTextWriter.WriteStartElement(XML_TAG_TITLE);
			myXmlTextWriter.WriteRaw(EncodeForXml(docName));
			myXmlTextWriter.WriteEndElement();

			// Description lines are joined by newlines, so a one-line "* No Description" marker
			// matches and no description is exported.
			if(docDescription != NUDIST_NO_DESCRIPTION)
			{
				myXmlTextWriter.WriteStartElement(XML_TAG_DESCRIPTION);
				myXmlTextWriter.WriteRaw(EncodeForXml(docDescription));
				myXmlTextWriter.WriteFullEndElement();
			}

			myXmlTextWriter.WriteElementString(XML_TAG_CREATION_DATE, 
				creationTime.ToString(DATE_OUTPUT_STYLE));
			myXmlTextWriter.WriteElementString(XML_TAG_MODIFICATION_DATE, 
				lastSavedTime.ToString(DATE_OUTPUT_STYLE));
			
			// Type 0 documents also get a sourceDocument element holding a single space.
			if(docType == 0)
			{
				myXmlTextWriter.WriteElementString(XML_TAG_DOCUMENT_SOURCE, " ");
			}

			//Write document contents
			myXmlTextWriter.WriteStartElement(XML_TAG_CONTENTS);
			// WriteRaw bypasses the writer's own escaping, so all text goes through EncodeForXml
			// first.
			myXmlTextWriter.WriteRaw(EncodeForXml(docContents.ToString()));
			myXmlTextWriter.WriteFullEndElement();
			
			//Write components - lists
			myXmlTextWriter.WriteStartElement(XML_TAG_COMPONENTS);
			myXmlTextWriter.WriteFullEndElement();

			myXmlTextWriter.WriteEndElement();
			
			// Called after this document's element is closed, so a memo document directly follows
			// its document.
			ExportDocMemo(docName);
		}

		/// <summary>
		/// If DOCMEMS holds a file named by the document's project ID, writes it as a separate memo
		/// document with a new D-prefixed ID and records a link from the project ID to it. Its
		/// creation and modification dates are the export time, and each memo line is kept followed
		/// by a newline.
		/// </summary>
		private void ExportDocMemo(string aDocName)
		{
			string aDocID = (string)myDocIDMap[aDocName.ToLower()];
			string docMemoLine = null;
			string docMemoFilename = mySourceFolder + DOCMEMS_FOLDER + aDocID;

			if(File.Exists(docMemoFilename))
			{
				StringBuilder docMemoContents = new StringBuilder();
				ArrayList docMemoOffsets = new ArrayList();
				string newDocID = GetNewDocID();
				myDocMemoLinks.Add(aDocID, newDocID);

				using(StreamReader memoSR = new StreamReader(docMemoFilename, 
					Encoding.Default))
				{
					int currOffset = 0;
					docMemoOffsets.Add(currOffset);

					while((docMemoLine = memoSR.ReadLine()) != null)
					{
						currOffset += docMemoLine.Length + Environment.NewLine.Length;
						docMemoOffsets.Add(currOffset);
						docMemoContents.Append(docMemoLine);
						docMemoContents.Append(Environment.NewLine);
					}
				}

				myXmlTextWriter.WriteStartElement(XML_TAG_DOCUMENT);
				myXmlTextWriter.WriteAttributeString(XML_TAG_DOC_ID, newDocID);
				myXmlTextWriter.WriteAttributeString(XML_TAG_IS_RTF, FALSE_VALUE);
				myXmlTextWriter.WriteAttributeString(XML_TAG_IS_MEMO, TRUE_VALUE);
				myXmlTextWriter.WriteStartElement(XML_TAG_TITLE);
				myXmlTextWriter.WriteRaw(EncodeForXml(string.Format(MEMO_NAME_FORMAT, aDocName)));
				myXmlTextWriter.WriteEndElement();
				myXmlTextWriter.WriteStartElement(XML_TAG_DESCRIPTION);
				myXmlTextWriter.WriteRaw(EncodeForXml(string.Format(DOC_MEMO_DESC_FORMAT, aDocName)));
				myXmlTextWriter.WriteEndElement();
				myXmlTextWriter.WriteElementString(XML_TAG_CREATION_DATE, 
					DateTime.Now.ToString(DATE_OUTPUT_STYLE));
				myXmlTextWriter.WriteElementString(XML_TAG_MODIFICATION_DATE, 
					DateTime.Now.ToString(DATE_OUTPUT_STYLE));
				//Write document contents
				myXmlTextWriter.WriteStartElement(XML_TAG_CONTENTS);
				myXmlTextWriter.WriteRaw(EncodeForXml(docMemoContents.ToString()));
				myXmlTextWriter.WriteFullEndElement();
				//Write components - lists
				myXmlTextWriter.WriteStartElement(XML_TAG_COMPONENTS);
				myXmlTextWriter.WriteFullEndElement();
				myXmlTextWriter.WriteEndElement();
			}
		}

		/// <summary>
		/// Parses a DOCFACTS file. The first line is skipped, and the second must tokenise to '('
		/// followed by groups of '(' long '.' integer ')' and then the closing ')'. The second
		/// number of each group is collected and the first is only type-checked; '((5 . 1) (20 .
		/// 3))' yields [1, 3], meaning one description line and then a three-line text unit. Any
		/// exception returns null.
		/// </summary>
		private ArrayList ReadDocFacts(string aFilename)
		{
			ArrayList docFacts = new ArrayList();

			try
			{
				using(StreamReader docSR = new StreamReader(aFilename, 
					Encoding.Default))
				{
					docSR.ReadLine();//DOCSEGMENTS version number
					Queue lispQueue = LispUtil.TokeniseLine(docSR, docSR.ReadLine());
					object pointer = null;

					pointer = lispQueue.Dequeue();
					if(pointer.GetType() != typeof(char) || (char)pointer != '(')
					{
						throw new Exception("Invalid docfacts - no initial open bracket");
					}

					pointer = lispQueue.Dequeue();
					while(pointer.GetType() == typeof(char) &&
						(char)pointer != ')')
					{
						if(pointer.GetType() != typeof(char) || (char)pointer != '(')
						{
							throw new Exception("Invalid docfacts - no group open bracket");
						}

						pointer = lispQueue.Dequeue();
						if(pointer.GetType() != typeof(long))
						{
							throw new Exception("Invalid docfacts - char count");
						}

						pointer = lispQueue.Dequeue();
						if(pointer.GetType() != typeof(char) || (char)pointer != '.')
						{
							throw new Exception("Invalid docfacts - cons expected");
						}

						pointer = lispQueue.Dequeue();
						try
						{
							docFacts.Add(Convert.ToInt32(pointer));
						}
						catch
						{
							throw new Exception("Invalid docfacts - char count");
						}

						pointer = lispQueue.Dequeue();
						if(pointer.GetType() != typeof(char) || (char)pointer != ')')
						{
							throw new Exception("Invalid docfacts - no group close bracket");
						}

						pointer = lispQueue.Dequeue();
					}
				}
			}//readdocsegments - return nothing
			catch
			{
				docFacts = null;
			}
			

			return docFacts;
		}
		#endregion

		#region Exporting Project Memos
		/// <summary>
		/// Third pass over INDEXSYS, walking the same tree shape as validation but writing only
		/// node memo documents; it must run before ExportNodes, which needs myNodeMemoToDocMap.
		/// </summary>
		private void ExportNodeMemos()
		{
			if(File.Exists(mySourceFolder + INDEXSYS_FILE))
			{
				using(StreamReader nodeSR = myNodeSR = 
					new StreamReader(mySourceFolder + INDEXSYS_FILE, Encoding.Default))
				{
					string firstLine = null;

//special coding node
					myNodeSR.ReadLine();
					
//working node
					firstLine = myNodeSR.ReadLine();
					int numChildren = GetNumChildNodes(firstLine);

					for(int i = 0 ; i < numChildren-1 ; i++)
					{
						ExportNodeMemo();
					}

					ExportSpecialNodeMemos();
				}	
			}
		}

		/// <summary>
		/// Reads one node line and writes its memo document if it has one. It then skips the
		/// remaining tokens so it can read the child count and recurse into the children in file
		/// order.
		/// </summary>
		private void ExportNodeMemo()
		{
			int numChildren = 0;
			string nodeName = null;
			string nodeDescription = null;
			string nextLine = myNodeSR.ReadLine();
			Queue lispQueue = LispUtil.TokeniseLine(myNodeSR, nextLine);
			object pointer = null; 

			if(lispQueue.Count == 0)
			{
				return;
			}

			pointer = lispQueue.Dequeue();
			// The second token is parsed into numChildren only to consume it; the real child count
			// overwrites it at the end.
			pointer = lispQueue.Dequeue();
			numChildren = Convert.ToInt32(pointer);

			pointer = lispQueue.Dequeue();
			nodeName = (string)pointer;

			pointer = lispQueue.Dequeue();
			if(pointer != null)
			{
				nodeDescription = (string)pointer;
			}

			pointer = lispQueue.Dequeue();
			if(pointer != null && pointer.GetType() == typeof(string))
			{
				string memoDocID = (string)pointer;
				string docMemoFilename = mySourceFolder + NODEMEMS_FOLDER + memoDocID;

				if(File.Exists(docMemoFilename))
				{
					StringBuilder docMemoContents = new StringBuilder();
					ArrayList docMemoOffsets = new ArrayList();
					string newDocID = GetNewDocID();

					// A memo shared by several nodes is written only once; later nodes reuse the
					// mapped ID in ExportNode.
					if(!myNodeMemoToDocMap.ContainsKey(memoDocID))
					{
						myNodeMemoToDocMap.Add(memoDocID, newDocID);

						using(StreamReader memoSR = new StreamReader(docMemoFilename, 
							Encoding.Default))
						{
							while((nextLine = memoSR.ReadLine()) != null)
							{
								docMemoOffsets.Add(nextLine.Length + Environment.NewLine.Length);
								docMemoContents.Append(nextLine);
								docMemoContents.Append(Environment.NewLine);
							}
						}

						myXmlTextWriter.WriteStartElement(XML_TAG_DOCUMENT);
						myXmlTextWriter.WriteAttributeString(XML_TAG_DOC_ID, newDocID);
						myXmlTextWriter.WriteAttributeString(XML_TAG_IS_RTF, FALSE_VALUE);
						myXmlTextWriter.WriteAttributeString(XML_TAG_IS_MEMO, TRUE_VALUE);
						myXmlTextWriter.WriteStartElement(XML_TAG_TITLE);
						myXmlTextWriter.WriteRaw(EncodeForXml(
							string.Format(MEMO_NAME_FORMAT, nodeName)));
						myXmlTextWriter.WriteEndElement();
						myXmlTextWriter.WriteStartElement(XML_TAG_DESCRIPTION);
						myXmlTextWriter.WriteRaw(EncodeForXml(
							string.Format(NODE_MEMO_DESC_FORMAT, nodeName)));
						myXmlTextWriter.WriteEndElement();
						myXmlTextWriter.WriteElementString(XML_TAG_CREATION_DATE, 
							DateTime.Now.ToString(DATE_OUTPUT_STYLE));
						myXmlTextWriter.WriteElementString(XML_TAG_MODIFICATION_DATE, 
							DateTime.Now.ToString(DATE_OUTPUT_STYLE));
						//Write document contents
						myXmlTextWriter.WriteStartElement(XML_TAG_CONTENTS);
						myXmlTextWriter.WriteRaw(EncodeForXml(docMemoContents.ToString()));
						myXmlTextWriter.WriteFullEndElement();
						//Write components - lists
						myXmlTextWriter.WriteStartElement(XML_TAG_COMPONENTS);
						myXmlTextWriter.WriteFullEndElement();
						myXmlTextWriter.WriteEndElement();
					}
				}
			}

			// Skips the five date tokens and reads the coding token; null means no coding follows.
			pointer = lispQueue.Dequeue();
			pointer = lispQueue.Dequeue();
			pointer = lispQueue.Dequeue();
			pointer = lispQueue.Dequeue();
			pointer = lispQueue.Dequeue();
			pointer = lispQueue.Dequeue();
			
			if(pointer != null)
			{
				pointer = lispQueue.Dequeue();

				while(pointer.GetType() == typeof(char) && (char)pointer == '(')
				{
					pointer = lispQueue.Dequeue();

					pointer = lispQueue.Dequeue();

					while(pointer.GetType() == typeof(char) &&
						(char)pointer == '(')
					{
						// Each range is '(' start '.' end ')'. These five dequeues consume the
						// range body and the next token, which is either another '(' or the
						// group's ')'.
						pointer = lispQueue.Dequeue();
						pointer = lispQueue.Dequeue();
						pointer = lispQueue.Dequeue();
						pointer = lispQueue.Dequeue();
						pointer = lispQueue.Dequeue();
					}

					pointer = lispQueue.Dequeue();
				}
			}

			// After the coding list, the last token is the child count.
			pointer = lispQueue.Dequeue();
			numChildren = Convert.ToInt32(pointer);

			for(int i = 0 ; i < numChildren ; i++)
			{
				ExportNodeMemo();
			}
		}

		/// <summary>
		/// Mirrors ValidateAndCountSpecialNodes and relies on validation to have checked the child
		/// counts; the root lines' counts only decide how many free nodes to read.
		/// </summary>
		private void ExportSpecialNodeMemos()
		{
			string nextLine = null;
			int numChildren = 0;

//first special node 
			if((nextLine = myNodeSR.ReadLine()) != null)
			{
				numChildren = GetNumChildNodes(nextLine);//should be 4
				//set operations, aspects, cases, matricies
				ExportNodeMemo();
		
//second special node
				if((nextLine = myNodeSR.ReadLine()) != null)
				{
					numChildren = GetNumChildNodes(nextLine);//any
					//free nodes
					for(int i = 0 ; i < numChildren ; i++)
					{
						ExportNodeMemo();
					}
				}

				//cases
				ExportNodeMemo();
				//matricies
				ExportNodeMemo();
			}
		}
		#endregion

		#region Exporting Project Nodes
		/// <summary>
		/// Fourth pass over INDEXSYS, writing node elements; top-level working trees get type Tree
		/// and no parent.
		/// </summary>
		private void ExportNodes()
		{
			if(File.Exists(mySourceFolder + INDEXSYS_FILE))
			{
				using(StreamReader nodeSR = myNodeSR = 
					new StreamReader(mySourceFolder + INDEXSYS_FILE, Encoding.Default))
				{
					string firstLine = null;

//special coding node
					myNodeSR.ReadLine();
					
//working node
					firstLine = myNodeSR.ReadLine();
					int numChildren = GetNumChildNodes(firstLine);

					for(int i = 0 ; i < numChildren-1 ; i++)
					{
						ExportNode(XML_VALUE_TREE_NODE, null);
					}

					ExportSpecialNodes();
				}	
			}
		}

		/// <summary>
		/// Writes one node and then its subtree in pre-order, each child typed like its parent and
		/// given this node's ID as parent. Memos are linked through the ID map filled earlier, and
		/// each coding range becomes a start offset and length within the coded document.
		/// </summary>
		private void ExportNode(string aType, string aParentID)
		{
			int numChildren = 0;
			string nodeName = null;
			string nodeDescription = null;
			string nodeID = null;
			string memoDocID = null;
			DateTime creationTime = DateTime.Now;
			DateTime lastSavedTime = DateTime.Now;
			int codingRange = 0;

			string nextLine = myNodeSR.ReadLine();
			Queue lispQueue = LispUtil.TokeniseLine(myNodeSR, nextLine);
			object pointer = null; 

			if(lispQueue.Count == 0)
			{
				return;
			}

			// IDs N1, N2 and so on are assigned in pre-order, and only to lines that have tokens.
			nodeID = GetNewNodeID();

			pointer = lispQueue.Dequeue();
			pointer = lispQueue.Dequeue();
			numChildren = Convert.ToInt32(pointer);

			pointer = lispQueue.Dequeue();
			nodeName = (string)pointer;

			pointer = lispQueue.Dequeue();
			if(pointer != null)
			{
				nodeDescription = (string)pointer;
			}

			pointer = lispQueue.Dequeue();
			if(pointer != null && pointer.GetType() == typeof(string))
			{
				// The token is the node memo file ID; it maps to a document only if
				// ExportNodeMemos found the file.
				memoDocID = (string)myNodeMemoToDocMap[(string)pointer];
				if(memoDocID != null)
				{
					myNodeMemoLinks.Add(nodeID, memoDocID);
				}
			}

			pointer = lispQueue.Dequeue();
			pointer = lispQueue.Dequeue();
			creationTime = LispUtil.ConvertLispUTC((long)pointer);
			pointer = lispQueue.Dequeue();
			pointer = lispQueue.Dequeue();
			lastSavedTime = LispUtil.ConvertLispUTC((long)pointer);
			pointer = lispQueue.Dequeue();
			
			//create this node
			myXmlTextWriter.WriteStartElement(XML_TAG_NODE);
			myXmlTextWriter.WriteAttributeString(XML_TAG_NODE_ID, nodeID);
			myXmlTextWriter.WriteAttributeString(XML_TAG_NODE_TYPE, aType);
			myXmlTextWriter.WriteStartElement(XML_TAG_TITLE);
			myXmlTextWriter.WriteRaw(EncodeForXml(nodeName));
			myXmlTextWriter.WriteEndElement();
			
			if(nodeDescription != null && nodeDescription != String.Empty)
			{
				myXmlTextWriter.WriteStartElement(XML_TAG_DESCRIPTION);
				myXmlTextWriter.WriteRaw(EncodeForXml(nodeDescription));
				myXmlTextWriter.WriteEndElement();
			}

			myXmlTextWriter.WriteElementString(XML_TAG_CREATION_DATE, 
				creationTime.ToString(DATE_OUTPUT_STYLE));
			myXmlTextWriter.WriteElementString(XML_TAG_MODIFICATION_DATE, 
				lastSavedTime.ToString(DATE_OUTPUT_STYLE));
			
			pointer = lispQueue.Dequeue();
			if(pointer != null)
			{
				string docName = null;
				string docID = null;
				int startUnit = 0;
				int endUnit = 0;
				myXmlTextWriter.WriteStartElement(XML_TAG_CODING);
			
				pointer = lispQueue.Dequeue();
				while(pointer.GetType() == typeof(char) && (char)pointer == '(')
				{
					pointer = lispQueue.Dequeue();
					docName = (string)pointer;
					docID = (string)myDocIDMap[docName.ToLower()];
					ArrayList paraUnitOffsets = (ArrayList)myDocOffsets[docName.ToLower()];

					// A document that is unknown or whose content was not read is reported with
					// the node name as the second item; its ranges are still consumed, but no code
					// is written.
					if(docID == null || paraUnitOffsets == null)
					{
						ArrayList errorMessage = new ArrayList();

						errorMessage.Add(ERROR_CODE_UNKNOWN_CODE_DOCUMENT);
						errorMessage.Add(docName);
						errorMessage.Add(nodeName);
						errorMessage.Add(
							string.Format(ERROR_MESSAGE_UNKNOWN_CODE_DOCUMENT, 
							docName, 
							nodeName));
						myErrorMessages.Add(errorMessage);
					}

					pointer = lispQueue.Dequeue();
					
					while(pointer.GetType() == typeof(char) && (char)pointer == '(')
					{
						pointer = lispQueue.Dequeue();//open range bracket
						startUnit = Convert.ToInt32(pointer);
						pointer = lispQueue.Dequeue();//2nd open
						pointer = lispQueue.Dequeue();//cons dot
						endUnit = Convert.ToInt32(pointer);
						pointer = lispQueue.Dequeue();

						// The 1-based unit range is clamped to the stored offsets. With offsets
						// [0, 6, 10], units 1 and 2 exist: range (1 . 2) gives start 0 and length
						// 10, and (2 . 5) becomes (2 . 2), giving start 6 and length 4.
						if(docID != null && paraUnitOffsets != null)
						{
							//Check range
							if(startUnit < 1)
							{
								startUnit = 1;
							}
							
							if(endUnit >= paraUnitOffsets.Count)
							{
								endUnit = paraUnitOffsets.Count - 1;
							}

							if(startUnit > endUnit)
							{
								startUnit = endUnit;
							}

							myXmlTextWriter.WriteStartElement(XML_TAG_CODE);
							myXmlTextWriter.WriteElementString(XML_TAG_DOCUMENT, docID);
							int start = (int)paraUnitOffsets[startUnit-1];
							int length = ((int)paraUnitOffsets[endUnit]) - start;
							myXmlTextWriter.WriteElementString(XML_TAG_START, start.ToString());
							myXmlTextWriter.WriteElementString(XML_TAG_LENGTH, length.ToString());
							myXmlTextWriter.WriteEndElement();
						}

						pointer = lispQueue.Dequeue();
					}

					pointer = lispQueue.Dequeue();
				}
				//close coding
				myXmlTextWriter.WriteFullEndElement();
			}

			// Only child nodes carry a parent element.
			if(aParentID != null)
			{
				myXmlTextWriter.WriteElementString(XML_TAG_PARENT, aParentID);
			}

			myXmlTextWriter.WriteEndElement();

			pointer = lispQueue.Dequeue();
			numChildren = Convert.ToInt32(pointer);

			for(int i = 0 ; i < numChildren ; i++)
			{
				ExportNode(aType, nodeID);
			}
			
		}

		/// <summary>
		/// The first special child subtree, the case subtree and the matrix subtree are written as
		/// Tree nodes. Children of the free-node root are written as Free nodes with no parent, and
		/// their descendants inherit that type. The special root lines are read only for their
		/// child counts and are not written.
		/// </summary>
		private void ExportSpecialNodes()
		{
			string nextLine = null;
			int numChildren = 0;

//first special node 
			if((nextLine = myNodeSR.ReadLine()) != null)
			{
				numChildren = GetNumChildNodes(nextLine);//should be 4
				//set operations, aspects, cases, matricies
				ExportNode(XML_VALUE_TREE_NODE, null);
		
//second special node
				if((nextLine = myNodeSR.ReadLine()) != null)
				{
					numChildren = GetNumChildNodes(nextLine);//any
					//free nodes
					for(int i = 0 ; i < numChildren ; i++)
					{
						ExportNode(XML_VALUE_FREE_NODE, null);
					}
				}

				//cases
				ExportNode(XML_VALUE_TREE_NODE, null);
				//matricies
				ExportNode(XML_VALUE_TREE_NODE, null);
			}
		}
		#endregion

		#region Exporting Project Links
		/// <summary>
		/// This method is called after all documents and node memos are 
		/// exported. Assuming that there is a Document/Memo for every 
		/// hyperlink, the hyperlinks will then be created
		/// </summary>
		private void ExportLinks()
		{
			// Hashtable enumeration order is unrelated to insertion order, so link elements do not
			// follow the order in which documents and nodes were written.
			foreach(DictionaryEntry currLink in myDocMemoLinks)
			{
				myXmlTextWriter.WriteStartElement(XML_TAG_LINK);
				myXmlTextWriter.WriteElementString(XML_TAG_SOURCE_DOC, (string)currLink.Key);
				myXmlTextWriter.WriteElementString(XML_TAG_DESTINATION_DOC, (string)currLink.Value);
				myXmlTextWriter.WriteEndElement();
			}

			foreach(DictionaryEntry currLink in myNodeMemoLinks)
			{
				myXmlTextWriter.WriteStartElement(XML_TAG_LINK);
				myXmlTextWriter.WriteElementString(XML_TAG_SOURCE_NODE, (string)currLink.Key);
				myXmlTextWriter.WriteElementString(XML_TAG_DESTINATION_DOC, (string)currLink.Value);
				myXmlTextWriter.WriteEndElement();
			}
		}
		#endregion


		private string GetNewDocID()
		{
			// Post-increment: with myNextDocNum at 40 this returns 'D40' and leaves 41.
			return string.Format("D{0}", myNextDocNum++);
		}

		private string GetNewNodeID()
		{
			// Node IDs start again at N1 on every run.
			return string.Format("N{0}", myNextNodeNum++);
		}

		/// <summary>
		/// Escapes text for WriteRaw. Characters from 127 up become decimal character references,
		/// so 'é' (233) becomes '&amp;#233;' and the result is plain ASCII whatever the writer's
		/// encoding. The five XML special characters become entities, tab, carriage return and line
		/// feed pass through, and other control characters below space are dropped.
		/// </summary>
		private string EncodeForXml(string aLine)
		{
			StringBuilder sb = new StringBuilder();

			for(int i = 0 ; i < aLine.Length ; i++)
			{
				if(aLine[i] >= LAST_NORMAL_ASCII_CHAR)
				{
					//Convert to XmlChar
					sb.AppendFormat("&#{0};", (int)aLine[i]);
				}
				else
				{
					switch(aLine[i])
					{
						case '&':
							sb.Append("&amp;");
							break;
						case '\'':
							sb.Append("&apos;");
							break;
						case '\"':
							sb.Append("&quot;");
							break;
						case '<':
							sb.Append("&lt;");
							break;
						case '>':
							sb.Append("&gt;");
							break;
						case '\t':
							sb.Append(aLine[i]);
							break;
						case '\r':
							sb.Append(aLine[i]);
							break;
						case '\n':
							sb.Append(aLine[i]);
							break;
						default :
							if(aLine[i] >= ' ')//space
							{
								sb.Append(aLine[i]);
							}
							break;
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Reserves space by writing DUMMY_FILE_SIZE spaces to the output name plus .tmp. On a
		/// drive-letter path it first checks free space and returns false if there is less than
		/// that size, which makes Init fail; other paths skip the check.
		/// </summary>
		private bool CreateDummyOutputFile()
		{
			//Prevent out of space error
			if(myOutputFilename.Length > 2 && myOutputFilename[1] == ':')
			{
				DriveInfo di = new DriveInfo(
					myOutputFilename.Substring(0,1));

				if(di.AvailableFreeSpace < DUMMY_FILE_SIZE)
				{
					//not enough space
					return false;
				}
			}

			myDummyOutputFilename = myOutputFilename + DUMMY_FILE_EXTENSION;
			StreamWriter sw = new StreamWriter(myDummyOutputFilename);
			for(int i = 0 ; i < DUMMY_FILE_SIZE ; i++)
			{
				sw.Write(" ");
			}
			sw.Close();

			return true;
		}

		/// <summary>
		/// Clearing the name after deletion makes later calls, such as the one in Export's finally
		/// block, do nothing.
		/// </summary>
		private void DeleteDummyOutputFile()
		{
			if(myDummyOutputFilename != null)
			{
				File.Delete(myDummyOutputFilename);
				myDummyOutputFilename = null;
			}
		}
	}
}
