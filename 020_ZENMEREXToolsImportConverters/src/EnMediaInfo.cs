/*
 * Carries one media item's raw content, hash, type and attribute map between converter steps; each
 * property reads and writes its backing field with no checks or conversion.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ZENMEREX.Tools.ImportConverters
{
    public class EnMediaInfo
    {
        private string myRawContent;
        public string RawContent
        {
            get { return myRawContent; }
            set { myRawContent = value; }
        }
        private string myHash;
        public string Hash
        {
            get { return myHash; }
            set { myHash = value; }
        }
        private string myType;
        public string Type
        {
            get { return myType; }
            set { myType = value; }
        }
        /// <summary>
        /// No instance is created here, so this stays null until a caller assigns a dictionary.
        /// </summary>
        private Dictionary<string, string> myEnMediaAttributes;
        public Dictionary<string, string> EnMediaAttributes
        {
            get { return myEnMediaAttributes; }
            set { myEnMediaAttributes = value; }
        }
    }
}
