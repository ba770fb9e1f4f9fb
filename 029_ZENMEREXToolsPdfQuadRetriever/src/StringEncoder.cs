using System;
using System.Text;
using System.Globalization;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
	/// <summary>
	/// Encodes and decodes strings using a simple algorithm and vice versa.
	/// Uses a 'key' to encode each character using the formula
	/// character + key = encoded character.
	/// </summary>
	public class StringEncoder
	{
		/// <summary>
		/// Both encode and decode reject keys outside 0x003..0x7FF before touching the character.
		/// </summary>
		private const int MINIMUM_KEY_VALUE = 0x003;
		private const int MAXIMUM_KEY_VALUE = 0x7ff;
		private const int CHAR_VALUE_BEFORE_FIRST_INVALID_CHAR_RANGE = 0xd7ff;
		private const int CHAR_VALUE_AFTER_FIRST_INVALID_CHAR_RANGE = 0xe000;
		private const int LAST_VALID_CHAR_VALUE = 0xfffd;
		private const int MAXIMUM_CHAR_VALUE = 0xffff;
		private const int FIRST_CHAR_IN_SECOND_INVALID_CHAR_RANGE = 0xfffe;
		/// <summary>
		/// Equals the width of 0xD800..0xDFFF, so sums landing there move to 0xE000..0xE7FF, and
		/// decoding subtracts the same amount.
		/// </summary>
		private const int OFFSET_FIRST_INVALID_CHAR_RANGE = 0x800;

		/// <summary>
		/// Constructs a new instance of this class.
		/// </summary>
		private StringEncoder()
		{
			// disable construction of StringEncoder as all methods are
			// static
		}

		/// <summary>
		/// Encodes all characters in a string according to a defined 'key'.
		/// </summary>
		/// <param name="aString">A string containing all the characters to be encoded.</param>
		/// <param name="aKey">A 'key' which is used to determine the algorithm for encoding the string.</param>
		/// <returns>An encoded string.</returns>
		public static string Encode( string aString, int aKey )
		{
			// Null gives null and an empty string gives an empty string; the key is only checked
			// per character, so a bad key with empty input does not throw.
			if ( null == aString )
			{
				return null;
			}

			StringBuilder res = new StringBuilder();
			try
			{
				for ( int i = 0; i < aString.Length; i++ )
				{
					res.Append( EncodeCharacter( Convert.ToChar( aString.Substring( i, 1 ) ), aKey ) );
				}
			}
			catch (ArgumentOutOfRangeException)
			{
				// Sometimes a range exception is thrown. 
				// In this case, replace the data with '~' to avoid exception.
				char[] charArray = aString.ToCharArray();
				// Only surrogates are replaced; any other out-of-range character, or a bad key,
				// throws again from the second pass. Both halves of a pair become '~', so an emoji
				// encodes as two tildes and cannot be decoded back.
				for (int i = 0; i < charArray.Length; i++)
				{
					if (Char.GetUnicodeCategory(charArray[i]) == UnicodeCategory.Surrogate)
					{
						charArray[i] = '~';
					}
				}

				aString = new string(charArray);
				// Discard the partial output of the first pass before encoding again.
				res.Remove(0, res.Length);
				for (int i = 0; i < aString.Length; i++)
				{
					res.Append(EncodeCharacter(Convert.ToChar(aString.Substring(i, 1)), aKey));
				}
			}

			return res.ToString();
		}

		/// <summary>
		/// Encodes a single character according to the defined 'key'.
		/// </summary>
		/// <param name="aCharacter">The character to be encoded.</param>
		/// <param name="aKey">A integer containing a 'key' which is used to determine the algorithm for encoding the string.</param>
		/// <returns>An encoded character.</returns>
		public static char EncodeCharacter( char aCharacter, int aKey )
		{
			// although this algorithm can cover the range 0x0003-0xdfff, 0xe002-0xfffd,
			// our keys are just defined for the 0x0003-0x7ff range.
			if ( aKey < MINIMUM_KEY_VALUE || aKey > MAXIMUM_KEY_VALUE )
			{
				throw new ArgumentOutOfRangeException( "aKey", "Algorithm is designed to handle key values between 0x003 and 0x7FF" );
			}

			if ( !IsCharInValidCharRange( aCharacter ) )
			{
				throw new ArgumentOutOfRangeException( "aCharacter", "Algorithm is designed to encrypt characters from 0x000 to 0xD7FF and from 0xE000 to 0xFFFD" );
			}

			int c = aCharacter;
			// add the key in to the chatachter to encode it
			c += aKey;

			// Examples with key 3: 0xFFFD gives 0x10000, wrapped to 0x0000; 0xFFFB gives 0xFFFE,
			// mapped to 0x0001; 0xD7FE gives 0xD801, moved to 0xE001.
			if ( c > MAXIMUM_CHAR_VALUE )
			{
				// if the character is using all 16 bits and overflowed when we added the key
				// the value of the key us lower than 0x7FF. When we subtract 0x10000
				// (65536) it removes the overflow and leaves the key in place
				// as all our keys are less that 0x7ff we can safely assume we won't exceed 0x003
				c -= (MAXIMUM_CHAR_VALUE+1);
			}
			else if ( c >= FIRST_CHAR_IN_SECOND_INVALID_CHAR_RANGE && c <= MAXIMUM_CHAR_VALUE )
			{
				// Here, the character when we added the key was in the second range of invalid
				// values (0xfffe or 0xffff)
				// We handle it by subtract 0x10000 (65536) and add the key.
				c = c - MAXIMUM_CHAR_VALUE - 1 + aKey;
			}
			else if ( ( c > CHAR_VALUE_BEFORE_FIRST_INVALID_CHAR_RANGE ) && ( c < CHAR_VALUE_AFTER_FIRST_INVALID_CHAR_RANGE ) )
			{
				// Here, the character was between 0xd800 and 0xdfff, which UNICODE 4 defines as
				// invalid characters. We ignore them by adding 0x800 to its value.
				c += OFFSET_FIRST_INVALID_CHAR_RANGE;
			}

			// Every branch leaves c inside 0x0000..0xD7FF or 0xE000..0xFFFD, so the result always
			// passes the range check in DecodeCharacter.
			return ( char )c;
		}

		/// <summary>
		/// Decodes all the characaters in a string that have been encoded
		/// using the Encode method above.
		/// </summary>
		/// <param name="aString">The encoded string to be decoded.</param>
		/// <param name="aKey">A integer containing a 'key' which is used to determine how the string will be decoded.</param>
		/// <returns>An normal 'everyday' string.</returns>
		public static string Decode( string aString, int aKey )
		{
			if ( null == aString )
			{
				return null;
			}

			StringBuilder res = new StringBuilder();
			// Each character is decoded on its own with the same key, so output length equals
			// input length.
			for ( int i = 0; i < aString.Length; i++ )
			{
				res.Append( DecodeCharacter( Convert.ToChar( aString.Substring( i, 1 ) ), aKey ) );
			}

			return res.ToString();
		}

		/// <summary>
		/// Decodes a single character that has been encoded
		/// using the EncodeCharacter method above.
		/// </summary>
		/// <param name="aCharacter">The encoded character to be decoded.</param>
		/// <param name="aKey">A integer containing a 'key' which is used to determine how the character will be decoded.</param>
		/// <returns>The decoded character.</returns>
		public static char DecodeCharacter( char aCharacter, int aKey )
		{
			// although this algorithm can cover the range 0x0003-0xdfff, 0xe002-0xfffd,
			// our keys are just defined for the 0x0003-0x7ff range.
			if ( aKey < MINIMUM_KEY_VALUE || aKey > MAXIMUM_KEY_VALUE )
			{
				throw new ArgumentOutOfRangeException( "aKey", "Algorithm is designed to handle key values between 0x003 and 0x7FF" );
			}

			if ( !IsCharInValidCharRange( aCharacter ) )
			{
				throw new ArgumentOutOfRangeException( "aCharacter", "Algorithm is designed to decrypt characters from 0x000 to 0xD7FF and from 0xE000 to 0xFFFD" );
			}

			int c = aCharacter;

			// subtract the key from the character to decode it
			c -= aKey;
			// Undoes the wrap in EncodeCharacter: with key 3, 0x0000 gives -3, restored to 0xFFFD.
			if ( c < 0 )
			{
				// if the character is below the start of the valid character range after we
				// subtracted the key, we need to loop back into the valid range.
				// 0xFFFF + 1 (0x10000) to take us back into a valid 16-bit character range
				c += ( MAXIMUM_CHAR_VALUE + 1 );
			}

			// Undoes the 0xFFFE/0xFFFF mapping: with key 3, 0x0001 becomes 0xFFFE here, then
			// 0xFFFB; likewise 0xE001 becomes 0xDFFE, then 0xD7FE.
			if ( c >= FIRST_CHAR_IN_SECOND_INVALID_CHAR_RANGE && c <= MAXIMUM_CHAR_VALUE )
			{
				// Here, the character after we subtracted the key was in the second range of invalid
				// values (0xfffe or 0xffff)
				// We handle it by subtracting the key twice.
				c -= aKey;
			}
			else if ( c > CHAR_VALUE_BEFORE_FIRST_INVALID_CHAR_RANGE && c < CHAR_VALUE_AFTER_FIRST_INVALID_CHAR_RANGE )
			{
				// Here, the character was between 0xd800 and 0xdfff, which UNICODE 4 defines as
				// invalid characters. We ignore them by subtracting 0x800 from its value.
				c -= OFFSET_FIRST_INVALID_CHAR_RANGE;
			}

			return ( char )c;
		}

		/// <summary>
		/// This method is used to check whether a character is inside the allowed
		/// range for encoding/decoding. The valid range is 0x000-0xd7ff and 0xe000-0xfffd.
		/// The characters from 0xd800-0xdfff are invalid by the UNICODE 4 standard and
		/// the characters 0xfffe and 0xffff are not defined in UNICODE 4 and are 'reserved'
		/// values.
		/// </summary>
		/// <returns>True if the character is in the valid range, false otherwise.</returns>
		private static bool IsCharInValidCharRange( char aCharacter )
		{
			int charValue = aCharacter;
			// Excludes the surrogate block and 0xFFFE/0xFFFF; a char is unsigned, so the lower
			// bound check always holds.
			return ( ( ( charValue >= 0 && charValue <= CHAR_VALUE_BEFORE_FIRST_INVALID_CHAR_RANGE ) ||
				( charValue >= CHAR_VALUE_AFTER_FIRST_INVALID_CHAR_RANGE && charValue <= LAST_VALID_CHAR_VALUE ) ) );
		}
	}
}
