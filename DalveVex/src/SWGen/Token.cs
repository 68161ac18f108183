using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DalveVex.SWGen
{
	/// <summary>
	/// Morphological information for a single lexical entry used in parsing SWML documents
	/// </summary>
	public class Sign
	{
		/// <summary>
		/// Defualt constructor initializing the member variables to the deafult values
		/// </summary>
		public Sign()
		{
			isComplement = false;
			gloss = "";
			handshape = "";
			dHandshape = "";
			space = "";
			mod = "";
			nms = "";
			isSimultaneous = false;
			isHalfOfHoncurren = false;
		}
		/// <summary>
		/// Spelled out words or abbreviated class word, if any
		/// </summary>
		public string gloss;
		/// <summary>
		/// Descriptor for the static handshape expected to be used in conjunction with the corresponding classWord
		/// </summary>
		public string handshape;
		/// <summary>
		/// Descriptor for the dynamic handshape expected to be used in conjunction with the corresponding classWord
		/// </summary>
		public string dHandshape;
		/// <summary>
		/// Spatial morphology information
		/// </summary>
		public string space;
		/// <summary>
		/// Descriptor for the location modifier expected to be used in conjunction with the corresponding classWord
		/// </summary>
		public string mod;
		/// <summary>
		/// Nonmanual signals (face expressions, facial gestures, body movements, or head movements) the expected to be used in conjunction with the corresponding classWord
		/// </summary>
		public string nms;
		/// <summary>
		/// true if the word is a complement (corresponds to - or * in the JSL sign order)
		/// </summary>
		public bool isComplement;
		/// <summary>
		/// true if the sign is simultaneous with the previous sign (namely, the previous Sign object in the vector returned by Morph())
		/// </summary>
		public bool isSimultaneous;
		/// <summary>
		/// true if the sign is a compound that has two component signs and this one is former one.
		/// </summary>
		public bool isHalfOfHoncurren;		// for C dialect only
	}

	/// <summary>
	/// The current line and position are static, so all Token instances share one input. Only one
	/// stream can be tokenized at a time.
	/// </summary>
	class Token
	{
		/// <summary>
		/// Create a mapping table for character strings to TokenTypes
		/// </summary>
		private static TokenTypeAndString[] tokenTable = new TokenTypeAndString[]
		{
			new TokenTypeAndString(TokenType.LBRACE, new string[]{"{","｛"}),
			new TokenTypeAndString(TokenType.RBRACE, new string[]{"}","｝"}),
			new TokenTypeAndString(TokenType.LANGLE, new string[]{"<","＜"}),
			new TokenTypeAndString(TokenType.RANGLE, new string[]{">","＞"}),
			new TokenTypeAndString(TokenType.LBRACKET, new string[]{"[","［"}),
			new TokenTypeAndString(TokenType.RBRACKET, new string[]{"]","］"}),
			new TokenTypeAndString(TokenType.LPAREN, new string[]{"(","（"}),
			new TokenTypeAndString(TokenType.RPAREN, new string[]{")","）"}),
			new TokenTypeAndString(TokenType.SEMICOLON, new string[]{";","；"}),
			new TokenTypeAndString(TokenType.COMMA, new string[]{",","，", "、"}),
			new TokenTypeAndString(TokenType.PERIOD, new string[]{"。", ".", "．"}),
			new TokenTypeAndString(TokenType.QUESTION, new string[]{"?","？"}),
			new TokenTypeAndString(TokenType.EXCL, new string[]{"!","！"}),
			new TokenTypeAndString(TokenType.TILDE, new string[]{"~","～"}),
			new TokenTypeAndString(TokenType.HYPHEN, new string[]{"-","－" }),
			new TokenTypeAndString(TokenType.VERTBAR, new string[]{"|","｜"}),
			new TokenTypeAndString(TokenType.SLASH, new string[]{"/","／"}),
			new TokenTypeAndString(TokenType.ARROW, new string[]{ "→" }),
			new TokenTypeAndString(TokenType.SPACE, new string[]{" ","　", "\t", "\n"})
		};

		// Ideally I should use encapsulation, but ...
		private static string line = "";
		private static int pos = 0;

		/// <summary>
		/// A new tokenizer starts a new input, so no text left by an earlier stream is read.
		/// </summary>
		public Token()
		{
			line = "";
			pos = 0;
		}

		/// <summary>
		/// Reads and sets up the alias table from the file "alias.txt" in the
		/// application start folder. The actual format of this file is in Shift-JIS. 
		/// Each line is either
		/// a comment line starting with a semicolon
		/// or of the form key . value which is to be interpreted as indicating
		/// for tokens in an SW string the text "key" is to be considered as equivalent
		/// to the text "value".
		/// This mechanism allows the user to keep the earlier version (< 1.0.0.9) of
		/// depositing SW strings, which will be internally translated into the new
		/// style SW strings. Following will be a sample :
		/// @(ROBOT.@[#A1#01]-@[tP#01-]/NMS(限定：@ア目[A1376]-%あげて)). English translation follows:
		/// @(ROBOT.@[#A1#01]-@[tP#01-]/NMS(Limitation: @EYE[A1376]-%RAISED))
		/// The "alias" part is the text between the highest level parenthesis, namely,
		/// "ROBOT.@[#A1#01]-@[tP#01-]/NMS(限定：@ア目[A1376]-%あげて)", and is made an alias of "@",
		/// which is treated by the parseSWML() function as the root node of the sign morpheme tree. 
		/// </summary>
		public static void InitAliasMap()
		{
			// The file name is relative to the current directory. The reader is opened outside the
			// try, so a missing file throws to the caller.
			using (StreamReader reader = new StreamReader(ALIAS_FILE_NAME, System.Text.Encoding.GetEncoding("Shift-JIS")))
			{
				try
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.Length > 0)
						{
							// Despite its name, colon holds the index of the first '.'.
							int colon = line.IndexOf('.');
							int dot = colon;		// for historical reasons
							if ((colon > 0) && (dot < line.Length - 1))
							{		// "." cannot appear at or before the first char
									// or at or after the last char.

								string[] parts = line.Split(ALIAS_DELIMSEP, 2);
								string alias = parts[0].Trim();
								string value = parts[1].Trim();
								// When a key appears more than once, the later line wins.
								aliasMap[alias] = value;
							}
						}
					}
					reader.Close();
				}
				catch (System.Exception) { }
			}
		}

		/// <summary>
		/// Check whether the tokenizer has reached the end of the SW string
		/// </summary>
		/// <param name="reader">StreamReader for the input file</param>
		/// <returns>true if tokenizing is done</returns>
		public bool EndOfStream(StreamReader reader)
		{
			// Done only when the reader is exhausted, the buffered line is used up, and the last
			// GetToken call hit end of input.
			if (reader.EndOfStream && line == "" && _type == TokenType.NONE)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// aliasMap contains key (alias) to value mapping. It is initialized from the alias file.
		/// </summary>
		private static Dictionary<string, string> aliasMap = new Dictionary<string, string>();

		/// <summary>
		/// Scan the string for the presence of a token found in tokenTable, and if found 
		/// correctly set the private members _type and _str for that token. If the string 
		/// turned out to be a valid token, recursively scan for the rest of the string.
		/// If the token is parsed, and its token information turned out to be present in
		/// the aliasTable, substitute the token with its equivalent in the keyToValueMap.
		/// </summary>
		/// <param name="str">A character string to scan</param>
		/// <returns>Index in str just after the scanned token</returns>
		public int SetTokenIDandStr(string str)
		{
			// divide the line into tokens separated by space
			const string WHITE_SPACE = " \u3000\t\n";
			int i;
			// Skips leading whitespace. i stays an index into the original str, so the returned
			// position includes the skipped characters.
			for (i = 0; i < str.Length && WHITE_SPACE.IndexOf(str[i]) >= 0; i++)
			{
			}

			if (i < str.Length)
			{
				string line = str.Substring(i); // excess white spaces removed

				// test if line starts with anything found in tokenTable 
				int minpos = int.MaxValue;
				int index = int.MaxValue;
				int j;
				// Scanning stops as soon as some token string sits at index 0 (minpos 0). Table
				// order therefore decides which entry wins there.
				for (int k = 0; k < tokenTable.Length && minpos > 0; k++)
				{
					for (j = 0; j < tokenTable[k].strs.Length; j++)
					{
						string tokenStr = tokenTable[k].strs[j];
						if ((index = line.IndexOf(tokenStr)) >= 0)
						{
							if (index < minpos)
							{   // Some token str has been found, and has the minimum index... remember it
								minpos = index;
							}
							if (index == 0)
							{
								// found a well-known token
								_type = tokenTable[k].type;
								_str = tokenStr;
								i += tokenStr.Length; // Point to the next characters
								break;
							}
						}
					}
				}

				// When minpos > 0, the text up to the nearest table token becomes a STRING. For
				// "ab(c" with no leading space, _str is "ab" and i becomes 2.
				if (minpos > 0)
				{	// either some token was found completely or no token was found at all
					_type = TokenType.STRING;
					if (minpos < System.Int32.MaxValue)
					{
						// token found but the line does not start with it... skip to the next token
						_str = str.Substring(i, minpos);
						i += minpos;		// Point to the next characters
					}
					else
					{
						_str = str.Substring(i);  // no token found
						i = str.Length;
					}

					// If this string is in the aliasMap, override the str and parse it again.
					if (aliasMap.ContainsKey(_str))
					{
						string newStr = aliasMap[_str];
						// Token.line is the static buffer; the local variable named line above
						// shadows it.
						if(Token.line.Length > i)
						{
							Token.line = newStr + Token.line.Substring(i);
						}
						else
						{
							Token.line = newStr;
						}
						if (i >= str.Length)
						{
							str = newStr;
						}
						else
						{
							str = newStr + str.Substring(i);
						}
						i = SetTokenIDandStr(str);
					}
				}
			}
			return i;
		}

        /// <summary>
        /// String representation of the current token
        /// </summary>
        public string Str
		{
			get { return _str; }
		}

		/// <summary>
		/// Type (value of the TokenType enum) representation of the current token
		/// </summary>
		public TokenType Id
		{
			get { return _type; }
		}

		/// <summary>
		/// Get the next token from the current line, reading a new line from the input
		/// StreamReader when the current line is used up
		/// </summary>
		/// <param name="reader">StreamReader for the input file</param>
		/// <returns>true if tokenizing is done</returns>
		public bool GetToken(StreamReader reader)
		{
			string nextLine;
			bool retval = false;
			// A new input line is read only after the current one is fully consumed; blanks alone
			// hold no token, so they count as consumed.
			while (!retval && line.Trim(' ', '　', '\t', '\n') == "")
			{
				if ((nextLine = reader.ReadLine()) == null)
				{
					retval = true;
					line = "";
				}
				else
				{
					line = nextLine;
					pos = 0;
				}
			}
			if (!retval)    // if not EOF...
			{
				pos = SetTokenIDandStr(line);
				// Whatever follows the token stays buffered for the next call.
				line = line.Substring(pos);
				return false;
			}
			else
			{
				// NONE is what EndOfStream tests for, so it must be set when input runs out.
				_type = TokenType.NONE;

				return true;
			}
		}

		/// <summary>
		/// Pair of a token type and the strings that denote it
		/// </summary>
		private class TokenTypeAndString
		{
			/// <summary>
			/// Constructor initializing token and tokens with passed arguments
			/// </summary>
			/// <param name="ttype">TokenType value</param>
			/// <param name="tokens">Set of strings corresponding to the token type</param>
			public TokenTypeAndString(TokenType ttype, string[] tokens)
			{
				type = ttype;
				strs = tokens;
			}
			/// <summary>
			/// TokenType value corresponding to the set of strings of other member variables
			/// </summary>
			public TokenType type;
			/// <summary>
			/// Set of strings corresponding to the token type
			/// </summary>
			public string[] strs;
		}

		/// <summary>
		/// Type of the current token
		/// </summary>
		private TokenType _type;
		/// <summary>
		/// Member variable for storing the string of the current token.
		/// </summary>
		private string _str;
		/// <summary>
		/// Name of the alias file. This file is to be located at the application startup folder.
		/// </summary>
		private static string ALIAS_FILE_NAME = "alias.txt";
		/// <summary>
		/// Separators used to split an alias line into key and value
		/// </summary>
		private static char[] ALIAS_DELIMSEP = new char[] { ALIAS_DELIMITER };
		/// <summary>
		/// Delimiter between the key and the value in an alias line
		/// </summary>
		private const char ALIAS_DELIMITER = '.';
	}
}
