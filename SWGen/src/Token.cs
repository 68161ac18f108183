/*
 * Splits the input into tokens line by line: getToken reads lines from the stream as needed, and
 * setTokenIDandStr cuts the next token off the front of the current line. It picks a punctuation
 * token when one starts there; otherwise the token is a string that runs up to the nearest
 * punctuation or blank. The remaining text and position are static, so all Token objects share one
 * input position and a new Token resets it. A string token found in the alias map is replaced in
 * the line by its alias, and the line is tokenized again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace SWGen
{
    class Token
    {
        /// <summary>
        /// The current token type and text, read by the parser through getId and getStr.
        /// </summary>
        private TokenType _type = 0;
        private string _str = null;
        
        /// <summary>
        /// The unconsumed rest of the current line; getToken cuts it after each token.
        /// </summary>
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
        /// Static and filled by initAliasMap; keys are string tokens and values are the text put in
        /// their place.
        /// </summary>
        private static Dictionary<string, string> aliasMap = new Dictionary<string, string>();
        private static string ALIAS_FILE_NAME = "alias.txt";
        private const char ALIAS_DELIMITER = '.';
        private static char[] ALIAS_DELIMSEP = { ALIAS_DELIMITER };

        private class TokenTypeAndString
        {
            public TokenType type;
            public string[] strs;
            public TokenTypeAndString(TokenType ttype, string[] tokens)
            {
                type = ttype;
                strs = tokens;
            }
        }
     
        /// <summary>
        /// Each row lists the spellings of one token type; the first row with a spelling at the
        /// start of the text wins, and the SPACE row makes blanks end a string token.
        /// </summary>
        static TokenTypeAndString[] tokenTable =
                        {
                new TokenTypeAndString(TokenType.LBRACE, new string[]{"{", "｛"}),
                new TokenTypeAndString(TokenType.RBRACE, new string[]{"}", "｝"}),
                new TokenTypeAndString(TokenType.LANGLE, new string[]{"<", "＜"}),
                new TokenTypeAndString(TokenType.RANGLE, new string[]{">", "＞"}),
                new TokenTypeAndString(TokenType.LBRACKET, new string[]{"[", "［"}),
                new TokenTypeAndString(TokenType.RBRACKET, new string[]{"]", "］"}),
                new TokenTypeAndString(TokenType.LPAREN, new string[]{"(", "（"}),
                new TokenTypeAndString(TokenType.RPAREN, new string[]{")", "）"}),
                new TokenTypeAndString(TokenType.SEMICOLON, new string[]{";", "；"}),
                new TokenTypeAndString(TokenType.COMMA, new string[]{",", "，"}),
                new TokenTypeAndString(TokenType.PERIOD, new string[]{"。", ".", "．"}),
                new TokenTypeAndString(TokenType.QUESTION, new string[]{"?", "？"}),
                new TokenTypeAndString(TokenType.EXCL, new string[]{"!", "！"}),
                new TokenTypeAndString(TokenType.TILDE, new string[]{"~", "～"}),
                new TokenTypeAndString(TokenType.HYPHEN, new string[]{"-", "－"}),
                new TokenTypeAndString(TokenType.VERTBAR, new string[]{"|", "｜"}),
                new TokenTypeAndString(TokenType.SLASH, new string[]{"/", "／"}),
                new TokenTypeAndString(TokenType.ARROW, new string[]{"→"}),
                new TokenTypeAndString(TokenType.SPACE, new string[]{" ", "　", "\t", "\n"})
            };

        public TokenType getId() { return _type; }
        public string getStr() { return _str; }

        /// <summary>
        /// Reads lines of the form before.after, split at the first '.' with both sides trimmed, so
        /// AB.C.D maps AB to C.D. Lines with no '.', with '.' first, or whose first '.' is the last
        /// character are skipped, and a later line for the same key overwrites. A read error keeps
        /// the entries loaded so far, but failing to open the file is not caught here.
        /// </summary>
        public static void initAliasMap()
        {
            using (StreamReader reader = new StreamReader(ALIAS_FILE_NAME, Encoding.GetEncoding("Shift-JIS")))
            {
                try
                {
                    string strLine;
                    while ((strLine = reader.ReadLine()) != null)
                    {
                        if (strLine.Length <= 0) continue;

                        int p1st = strLine.IndexOf(ALIAS_DELIMITER);
                        int p2nd = p1st;
                        if (p1st <= 0 || p2nd >= strLine.Length - 1)
                            continue;

                        string[] pair = strLine.Split(ALIAS_DELIMSEP, 2);
                        string before = pair[0].Trim();
                        string after = pair[1].Trim();
                        aliasMap[before] = after;
                    }
                    reader.Close();
                }
                catch (System.Exception)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the index in str just past the token it sets. Leading blanks are skipped, and an
        /// all-blank str returns its length and leaves the token unchanged.
        /// </summary>
        public int setTokenIDandStr(string str)
        {
            string separator = " 　\t\n";
            int p = 0;
            for (; p < str.Length && separator.IndexOf(str[p]) >= 0; ++p)
            {
            }
            if (p >= str.Length)
                return p;

            string rstr = str.Substring(p);
            int pstr = int.MaxValue;
            int pos = int.MaxValue;
            {
                string temp;
                // Finds pstr, the earliest offset in rstr of any table spelling; the search stops
                // once a spelling is found at offset 0, and that spelling becomes the token.
                for (int j = 0; (j < tokenTable.Length) && (pstr > 0); j++)
                {
                    for (int h = 0; h < tokenTable[j].strs.Length; h++)
                    {
                        temp = tokenTable[j].strs[h];
                        if ((pos = rstr.IndexOf(temp)) >= 0)
                        {
                            if (pos < pstr)
                            {
                                pstr = pos;
                            }
                            if (pos == 0)
                            {
                                _type = tokenTable[j].type;
                                _str = temp;
                                p += temp.Length;
                                break;
                            }
                        }
                    }
                }
            }

            // With no table token at offset 0, the text up to pstr, or the whole rest when none
            // occurs, is a STRING: for abc(d the token is abc and the returned index points at (.
            if (pstr > 0)
            {
                _type = TokenType.STRING;
                if (pstr < int.MaxValue)
                {
                    _str = str.Substring(p, pstr);
                    p += pstr;
                }
                else
                {
                    _str = str.Substring(p);
                    p = str.Length;
                }

                // For an alias from AB to CD(E with line AB)x, the line becomes CD(E)x and
                // tokenizing again yields CD with index 2, so getToken leaves (E)x.
                if (aliasMap.ContainsKey(_str))
                {
                    string after = aliasMap[_str];
                    if (line.Length > p)
                        line = after + line.Substring(p);
                    else
                        line = after;
                    
                    if (p >= str.Length)
                        str = after;
                    else
                        str = after + str.Substring(p);
                    
                    p = after.Length;

                    p = setTokenIDandStr(str);
                }
            }

            return p;
        }

        /// <summary>
        /// True only once getToken has met end of input: the stream is exhausted, no text remains
        /// and the type is NONE. After the last token is read the type still holds that token, so
        /// one more getToken is needed before this returns true.
        /// </summary>
        public bool endOfStream(StreamReader reader)
        {
            if (reader.EndOfStream && line == "" && _type == TokenType.NONE)
                return true;
            return false;
        }

        /// <summary>
        /// Returns true only at end of input, setting the type to NONE. A new line is read only
        /// once the previous one is used up; blanks alone hold no token, so they count as used up.
        /// </summary>
        public bool getToken(StreamReader reader)
        {
            string strLine;
            bool eos = false;

            // Text that is only blanks counts as empty, so lines holding nothing but blanks are
            // skipped.
            while (!eos && line.Trim(' ', '　', '\t', '\n').Length == 0)
            {
                strLine = reader.ReadLine();
                if (strLine == null)
                {
                    eos = true;
                    // Cleared so that endOfStream sees an empty line even when the last line ended
                    // in blanks.
                    line = "";
                }
                else
                {
                    line = strLine;
                    pos = 0;
                }
            }

            if (false == eos)
            {
                // pos holds the index just past the token, and the line is cut there so the next
                // call starts after it.
                pos = setTokenIDandStr(line);
                line = line.Substring(pos);
            }
            else
            {
                _type = TokenType.NONE;
            }

            return eos;
        }
    }
}
