using System;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
	/// <summary>
	/// Represents a range of characters in a flow of text.
	/// </summary>
	[Serializable()]
	public class TextRange
	{
		/// <summary>
		/// Serializable stores these fields by name, so renaming them breaks data serialized
		/// earlier; being internal, they can be set without going through the properties.
		/// </summary>
		internal int myStartPosition = 0;
		internal int myLength = 0;

		/// <summary>
		/// Generic constructor.
		/// </summary>
		public TextRange()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aStartPosition">Text flow start position.</param>
		/// <param name="aLength">Text flow length.</param>
		public TextRange( int aStartPosition, int aLength )
		{
			myStartPosition = aStartPosition;
			myLength = aLength;
		}

		/// <summary>
		/// Returns/sets the starting position of this Range.
		/// </summary>
		public int StartPosition
		{
			get
			{
				return myStartPosition; 
			}
			set
			{
				myStartPosition = value; 
			}
		}

		/// <summary>
		/// Returns/sets the length of this Range.
		/// </summary>
		public int Length
		{
			get
			{
				return myLength;
			}
			set
			{
				myLength = value; 
			}
		}

		/// <summary>
		/// Returns the end position of this range.
		/// </summary>
		public int EndPosition
		{
			get
			{
				// Exclusive end: start 5 and length 3 give 8, one past the last character at 7.
				return myStartPosition + myLength;
			}
		}
	}
}
