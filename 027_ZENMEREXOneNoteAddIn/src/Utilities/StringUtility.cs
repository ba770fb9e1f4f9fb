/*
 * Turns free text into a name usable for a file. It cuts the text to a length limit and replaces
 * every character found in INVALID_NAME_CHARACTERS with a tilde.
 */
using System;
using System.Text;

namespace ZENMEREX.OneNote.AddIn.Utilities
{
    public class StringUtility
    {
        #region Public Methods

        /// <summary>
        /// Keeps at most the first 256 characters, then swaps invalid characters one for one, so
        /// the result never exceeds the limit; for example "a/b:c" becomes "a~b~c".
        /// </summary>
        public static string GetValidName(string aName)
        {
            StringBuilder validName = new StringBuilder();

            string truncatedName = (aName.Length > MAX_NAME_LENGTH) ? aName.Substring(0, MAX_NAME_LENGTH) : aName;
            for (int i = 0; i < truncatedName.Length; i++)
            {
                char nameChar = truncatedName[i];
                validName.Append(StringUtility.INVALID_NAME_CHARACTERS.Contains("" + nameChar) ? StringUtility.REPLACEMENT_CHARACTER : nameChar);
            }

            return validName.ToString();
        }

        public static string GetValidExportName(string aName, string aDefaultPath)
        {
            StringBuilder validName = new StringBuilder();

            // The limit leaves room for the default path plus one separator within 250 characters.
            // A 99-character path allows names of up to 250 - 100 = 150 characters.
            string truncatedName = (aName.Length > (MAX_EXPORT_NAME_LENGTH - (aDefaultPath.Length + 1))) ? aName.Substring(0, MAX_EXPORT_NAME_LENGTH - (aDefaultPath.Length + 1)) : aName;
            for (int i = 0; i < truncatedName.Length; i++)
            {
                char nameChar = truncatedName[i];
                validName.Append(StringUtility.INVALID_NAME_CHARACTERS.Contains("" + nameChar) ? StringUtility.REPLACEMENT_CHARACTER : nameChar);
            }

            return validName.ToString();
        }
        #endregion

        #region Private

        private const string INVALID_NAME_CHARACTERS = "\\:/*?\"<>|\t\n\r";
        internal const char REPLACEMENT_CHARACTER = '~';
        internal const int MAX_NAME_LENGTH = 256;
        internal const int MAX_EXPORT_NAME_LENGTH = 250;

        #endregion
    }
}
