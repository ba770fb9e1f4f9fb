/*
 * Wraps the Xceed libraries: the constructor sets the Zip license key, and the other methods
 * encode or decode strings and compress or decompress byte arrays.
 */
using System;
using Xceed.Compression;
using Xceed.Zip;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
    class EncodeDecodeHandler
    {
        private const string XCEED_LICENSE_KEY = "XCEED-LICENSE-KEY-PLACEHOLDER";

        internal EncodeDecodeHandler ()
	    {
            // Sets a static license property, so every instance writes the same key.
            Xceed.Zip.Licenser.LicenseKey = XCEED_LICENSE_KEY;
	    }

        internal String Decode(string aString)
        {
            // Encode and Decode pass the same constant, 887, to StringEncoder.
            int aHash = 887;
            return StringEncoder.Decode(aString, aHash);
        }

        public string Encode(string aString)
        {
            int aHash = 887;
            return StringEncoder.Encode(aString, aHash);
        }

        internal byte[] DecompressSourceContents(byte[] aBytes)
        {
            return QuickCompression.Decompress(aBytes);
            
        }

        internal byte[] CompressSourceContents(byte[] aBytes)
        {
            return QuickCompression.Compress(aBytes);
        }
    }
}
