namespace ZENMEREX.Tools.PdfQuadRetriever
{
	/// <summary>
	/// Represents a paragraph in a flow of text.
	/// </summary>
	public class TextParagraph
	{
		private int myStartPosition;
		private int myLength;
		/// <summary>
		/// Starts empty so a paragraph made with the parameterless constructor serializes an empty
		/// Style; the other constructor and the setter can replace it with null.
		/// </summary>
		private string myTextStyleName = string.Empty;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TextParagraph()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aStartPosition">Paragraph start position.</param>
		/// <param name="aLength">Paragraph length.</param>
		/// <param name="aTextStyleName">Paragraph text style name.</param>
		public TextParagraph( int aStartPosition, int aLength, string aTextStyleName )
		{
			// Values are stored as given, with no range check; XmlHandler writes them out as Pos
			// and Len.
			this.myStartPosition = aStartPosition;
			this.myLength = aLength;
			this.myTextStyleName = aTextStyleName;
		}


		/// <summary>
		/// Return/set Paragraph start position.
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
		/// Return/set paragraph length.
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
		/// Return/set paragraph text style.
		/// </summary>
		public string TextStyleName
		{
			get
			{
				return myTextStyleName;
			}
			set
			{
				myTextStyleName = value;
			}
		}
	}
}
