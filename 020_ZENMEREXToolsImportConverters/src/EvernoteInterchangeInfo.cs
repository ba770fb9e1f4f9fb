/*
 * Holds the exchange data for one entry: source location, title, author, dates, URL, node names, a
 * PDF conversion flag, a resource hash, and links to other entries of the same type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZENMEREX.Tools.ImportConverters
{
    public class EvernoteInterchangeInfo
    {
        //folder name
        public string SourceType { get; set; }
        //Sources relative to exchange file, uses "\\" separator
        public string SourcePath { get; set; }
        //note title
        public string Title { get; set; }
        //Author
        public string Author { get; set; }
        public string Name { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime UpdatedDate { get; set; }

        public string SourceUrl { get; set; }

        public List<string> Nodes { get; set; }
        public bool PdfConversionWarning { get; set; }
        /// <summary>
        /// Keyed by System.Drawing.Point, and each value is another instance of this class.
        /// </summary>
        public Dictionary<Point, EvernoteInterchangeInfo> SeeAlsoLinks { get; set; }

        public string ResourceHash { get; set; }
    }
}
