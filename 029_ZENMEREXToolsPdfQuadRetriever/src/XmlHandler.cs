using System.Linq;
using System.Text;
using System.Xml;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
	/// <summary>
	/// Reads and writes the XML metadata stored within PDF documents.
	/// </summary>
	internal class XmlHandler	
	{
		// XML related constants
		private const string XML_NAMESPACE = "http://zenmerex.example/XMLSchema.xsd";

		// Meta data related.
		private const string XML_ELEMENT_TAG_PARAGRAPHS = "Paragraphs";
		private const string XML_ELEMENT_TAG_PARAGRAPH = "Para";
		private const string XML_ELEMENT_TAG_PDFPAGE = "PdfPage";
		private const string XML_ELEMENT_TAG_PDFPAGES = "PdfPages";
		private const string XML_ATTRIBUTE_TAG_START_POSITION = "Pos";
		private const string XML_ATTRIBUTE_TAG_LENGTH = "Len";
		private const string XML_ATTRIBUTE_TAG_TEXT_STYLE = "Style";
		private const string XML_ATTRIBUTE_TAG_PDF_PAGE_OFFSET = "PageOffset";
		private const string XML_ATTRIBUTE_TAG_PDF_PAGE_LENGTH = "PageLength";
		private const string XML_ATTRIBUTE_TAG_PDF_PAGE_WIDTH = "PageWidth";
		private const string XML_ATTRIBUTE_TAG_PDF_PAGE_HEIGHT = "PageHeight";
		private const string XML_ELEMENT_TAG_PROPERTY = "Property";
		private const string XML_ATTRIBUTE_TAG_KEY = "Key";
		private const string XML_ATTRIBUTE_TAG_VALUE = "Value";
		/// <summary>
		/// Matched with ==, so the key comparison is ordinal and case-sensitive.
		/// </summary>
		private const string KEY_PDF_PASSWORD = "PDFPassword";

		/// <summary>
		/// Encode meta data that needs to be persisted within a PDF document.
		/// </summary>
		/// <param name="aPdf">PDF document being worked on.</param>
		/// <returns>Metadata as a string</returns>
		internal string SerializePdfMetaData(PdfDocument aPdf)
		{
			// We're not using an existing XmlDocument structure
			// We process and write the information out immediately.
			System.Text.StringBuilder str = new System.Text.StringBuilder();

			// First we output the paragraphs to a fragment
			XmlWriterSettings settings = new XmlWriterSettings();
			// Two top-level elements, Paragraphs and PdfPages, are written; document conformance
			// would reject the second root.
			settings.ConformanceLevel = ConformanceLevel.Fragment;

			XmlWriter writer = XmlWriter.Create( str, settings );
			writer.WriteStartElement( XML_ELEMENT_TAG_PARAGRAPHS, XML_NAMESPACE );

			// Paragraph information
			if ( null != aPdf.ParagraphList )
			{
				// When ParagraphList is null this loop is skipped, leaving an empty Paragraphs
				// element; Pages is handled the same way, so both sections are always present.
				foreach ( TextParagraph para in aPdf.ParagraphList )
				{
					// Create the Para element
					writer.WriteStartElement( XML_ELEMENT_TAG_PARAGRAPH, XML_NAMESPACE );

					// Now create the attributes
					writer.WriteAttributeString( XML_ATTRIBUTE_TAG_START_POSITION,
						para.StartPosition.ToString() );
					writer.WriteAttributeString( XML_ATTRIBUTE_TAG_LENGTH,
						para.Length.ToString() );
					writer.WriteAttributeString( XML_ATTRIBUTE_TAG_TEXT_STYLE,
						para.TextStyleName );

					// Close the element
					writer.WriteEndElement();
				}
			}

			// End the paragraph record set
			writer.WriteEndElement();

			// Now PDF page information
			writer.WriteStartElement( XML_ELEMENT_TAG_PDFPAGES, XML_NAMESPACE );

			if ( null != aPdf.Pages )
			{
				foreach ( PdfPage page in aPdf.Pages )
				{
					writer.WriteStartElement( XML_ELEMENT_TAG_PDFPAGE, XML_NAMESPACE );

					// Now create the attributes
					writer.WriteAttributeString( XML_ATTRIBUTE_TAG_PDF_PAGE_LENGTH,
						page.Length.ToString() );
					writer.WriteAttributeString( XML_ATTRIBUTE_TAG_PDF_PAGE_OFFSET,
						page.TotalOffset.ToString() );
					writer.WriteAttributeString( XML_ATTRIBUTE_TAG_PDF_PAGE_WIDTH,
						page.Width.ToString() );
					writer.WriteAttributeString( XML_ATTRIBUTE_TAG_PDF_PAGE_HEIGHT,
						page.Height.ToString() );

					// End the element
					writer.WriteEndElement();
				}
			}
				
			// End PDF page section
			writer.WriteEndElement();

			// Close the writer object
			writer.Close();

			// Read the builder only after Close, which flushes anything the writer still buffers.
			return str.ToString();
		}

		/// <summary>
		/// Retrieve properties from a PDF properties custom setting.
		/// </summary>
		/// <param name="anXml">PDF XML custom property from PDF document.</param>
		/// <returns>Decoded password.</returns>
		internal string GetDecodedEncodedPdfPassword(string anXml)
		{
			string retval = string.Empty;

			// read the properties as a fragment
			XmlReaderSettings settings = new XmlReaderSettings();
			// Fragment mode accepts several top-level Property elements in one string.
			settings.ConformanceLevel = ConformanceLevel.Fragment;

			// Create the XML reader
			using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(anXml), settings))
			{
				// A null anXml has already failed in the StringReader constructor; malformed XML
				// throws XmlException here.
				while (reader.Read())
				{
					// Compares the qualified name, so the namespace is ignored and a prefixed
					// Property element does not match.
					if (reader.NodeType == XmlNodeType.Element && reader.Name == XML_ELEMENT_TAG_PROPERTY)
					{
						// Read the key
						string key = reader.GetAttribute(XML_ATTRIBUTE_TAG_KEY);
						string encodedValue = reader.GetAttribute(XML_ATTRIBUTE_TAG_VALUE);

						// Is this the PDF password key?
						if (key == KEY_PDF_PASSWORD)
						{
							// A missing or empty Value stops the scan and returns the empty
							// string, even if a later Property repeats the key; only the first
							// PDFPassword entry counts.
							if (string.IsNullOrEmpty(encodedValue))
							{
								// No password set
								break;
							}

							// Decode password
							EncodeDecodeHandler encodeDecode = new EncodeDecodeHandler();
							retval = encodeDecode.Decode(encodedValue);
							return retval;
						}
					}
				}
			}

			// Empty when no PDFPassword property exists or its value is empty.
			return retval;
		}
	}
}
