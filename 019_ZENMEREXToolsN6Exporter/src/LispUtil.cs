/*
 * Turns Lisp-style text into a queue of tokens and converts Lisp second counts into local dates.
 * TokeniseLine scans one line, pulling further lines from the reader only while a quoted string is
 * still open. Tokens are strings, longs, the chars '(' ')' '.', or null for NIL.
 */
namespace ZENMEREX.Tools.N6Exporter
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Text;

	public class LispUtil
	{
		public const char LISP_LIST_START = '(';
		public const char LISP_LIST_END = ')';
		public const char LISP_CONS_MARKER = '.';
		public const char LISP_STRING_MARKER = '"';
		public const char LISP_ESCAPE_MARKER = '\\';
		public const string LISP_NULL_VALUE = "NIL";
		public const char LISP_COLON = ':';

		private LispUtil()
		{
		}

		public static Queue TokeniseLine(StreamReader aSR, string aLine)
		{
			Queue aList = new Queue();
			string buffer = aLine;
			int count = -1;
			bool isEscaping = false;
			// count starts at -1 so the pre-increment visits index 0 first.
			while (++count < buffer.Length)
			{
				if (buffer[count] == LISP_STRING_MARKER)
				{
					//	If we're at the end of the buffer and it's a quote
					//	- read in a line from the file and try again
					StringBuilder subSB = new StringBuilder();
					// A quote at the end of the line opens a string that continues on the next
					// line. Blank or single-space lines are skipped, but each still adds a newline
					// to the text.
					if (count + 1 == buffer.Length)
					{
						//	May need to read more than one line
						do
						{
							subSB.AppendLine();
							buffer = aSR.ReadLine();
						}
						while (buffer.Length == 0 || (buffer.Length == 1 && buffer[0] == ' '));
						// Reset to -1 so the inner loop's pre-increment starts at the new line's
						// first character.
						count = -1;
					}
					// The loop stops at the closing quote; the continue that follows steps past
					// it.
					while (++count < buffer.Length && ((buffer[count] != LISP_STRING_MARKER) || isEscaping))
					{
						if (isEscaping)
						{
							isEscaping = false;
							subSB.Append(buffer[count]);
						}
						else if (buffer[count] == LISP_ESCAPE_MARKER)
						{
							isEscaping = true;
						}
						else
						{
							subSB.Append(buffer[count]);
						}
						if (count + 1 == buffer.Length)
						{
							do
							{
								subSB.AppendLine();
								buffer = aSR.ReadLine();
							}
							while (buffer.Length == 0 || (buffer.Length == 1 && buffer[0] == ' '));
							count = -1;
						}
					}
					aList.Enqueue(subSB.ToString());
					continue;
				}
				else if (Char.IsDigit(buffer[count]))
				{
					StringBuilder subSB = new StringBuilder();
					subSB.Append(buffer[count]);
					// Only digits are collected, so "3.5" yields 3, '.', 5 and a leading minus
					// sign throws.
					while (((count + 1) < buffer.Length) && (Char.IsDigit(buffer[count + 1])))
					{
						subSB.Append(buffer[++count]);
					}
					try
					{
						aList.Enqueue(Convert.ToInt64(subSB.ToString()));
					}
					catch (OverflowException)
					{
						throw new Exception("Line Tokeniser - Overflow");
					}
					continue;
				}
				else if ((buffer[count] == LISP_LIST_START) || (buffer[count] == LISP_LIST_END) || (buffer[count] == LISP_CONS_MARKER))
				{
					aList.Enqueue(buffer[count]);
					continue;
				}
				else if (Char.IsWhiteSpace(buffer[count]))
				{
					//	ignore it
					continue;
				}
				else if (buffer[count] == LISP_NULL_VALUE[0])
				{
					if (String.Equals(buffer.Substring(count, LISP_NULL_VALUE.Length), LISP_NULL_VALUE))
					{
						aList.Enqueue(null);
						// Moves past the remaining "IL"; the loop's increment then moves to the
						// next character.
						count += (LISP_NULL_VALUE.Length - 1);
					}
					else
					{
						throw new Exception("Line Tokeniser - invalid characters after N");
					}
				}
				else if (buffer[count] == LISP_COLON)
				{
					//	comment - ignore the line
					aList.Clear();
					count = buffer.Length;
				}
				else
				{
					throw new Exception("Line Tokeniser - invalid character");
				}
			}
			return aList;
		}

		public static DateTime ConvertLispUTC(long aUTC)
		{
			// The start date has unspecified kind, which ToLocalTime treats as UTC.
			DateTime aDT = new DateTime(1900, 1, 1, 0, 0, 0);
			// The Lisp seconds count from 1900 in UTC; the sum is shifted to local time with the
			// offset of the resulting date.
			aDT = aDT.AddSeconds(aUTC);
			aDT = aDT.ToLocalTime();
			return aDT;
		}

	}
}
