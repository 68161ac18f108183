/*
 * A recursive-descent parser over the token stream that appends Sign items to the caller's list as
 * it reads them. splitText stores that list in a static field, so addSign writes straight into it,
 * and one Token object carries the current lookahead through every call. signOrBlock handles one
 * item and returns 0 to go on, 1 at end of input or on a closing brace, and 2 on a token no rule
 * accepts; signList repeats it until the result is non-zero. A brace opens a nested list whose nms
 * prefix is added to every sign inside it.
 */
using System.IO;
using System.Collections.Generic;

namespace SWGen
{
    class SplitText
    {
        /// <summary>
        /// Set on each splitText call; addSign appends to whichever list was set last.
        /// </summary>
        static List<Sign> _jjsSignList;

        // <sign_list>	::=	{@blank}+
        //				{{'<'{<id>['('<string>')']{','<id>['('<string>')']}*}'>'}? {‘｛’|‘{’}<sign_list> {‘}’|’｝’}? {<sign_list>|<empty>}
        private static int signList(StreamReader reader, string nms, Token token)
        {
            // Stays with an empty gloss at this level, so addSign skips it; a non-empty complement
            // only arrives through the recursive call after '|'.
            Sign complement = new Sign();
            int result = 0;
            // Any non-zero value ends the list and is passed up: 1 for end of input or '}', 2 for
            // an unexpected token.
            while (0 == result)
            {
                result = signOrBlock(reader, nms, token, complement);
            }
            return result;
        }

        /// <summary>
        /// Writes tab-separated lines: a five-field line for a complement that has a gloss, then a
        /// six-field line for the sign, which also carries dHandshape.
        /// </summary>
        private static void printSign(StreamWriter writer, Sign complement, Sign sign)
        {
            string printStr;
            if (complement.gloss != null && complement.gloss != "")
            {
                printStr = complement.gloss + "\t";
                printStr += complement.handshape + "\t";
                printStr += complement.space + "\t";
                printStr += complement.mod + "\t";
                printStr += complement.nms;
                writer.WriteLine(printStr);
            }
            printStr = sign.gloss + "\t";
            printStr += sign.handshape + "\t";
            printStr += sign.dHandshape + "\t";
            printStr += sign.space + "\t";
            printStr += sign.mod + "\t";
            printStr += sign.nms;
            writer.WriteLine(printStr);
        }

        /// <summary>
        /// The complement goes in before the sign and is flagged, so a pair from a|b appears as a
        /// then b.
        /// </summary>
        private static void addSign(Sign complement, Sign sign)
        {
            if (complement.gloss != null && complement.gloss != "")
            {
                complement.isComplement = true;
                _jjsSignList.Add(complement);
            }
            _jjsSignList.Add(sign);
        }

        /// <summary>
        /// Parses one item at the current token and leaves the token on whatever follows it; the
        /// default case does not advance, so the offending token stays current.
        /// </summary>
        private static int signOrBlock(StreamReader reader, string nms, Token token, Sign complement)
        {
            Sign sign = new Sign();
            int result = 0;

            // Checked first, so an exhausted stream ends the list with 1 rather than falling to
            // the default case.
            if (token.endOfStream(reader))
            {
                result = 1;
                return result;
            }

            switch (token.getId())
            {
                //<symbol><末尾symbol>
                case TokenType.SEMICOLON: //symbol ;
                case TokenType.COMMA:
                case TokenType.PERIOD:
                case TokenType.QUESTION:
                case TokenType.EXCL:
                    // Punctuation becomes a sign of its own whose gloss is the punctuation text
                    // itself, for example 。.
                    sign.gloss = token.getStr();
                    addSign(complement, sign);
                    token.getToken(reader);
                    break;

                //<区切ｓymbol>::= {‘〜’|‘?’|‘/’}
                case TokenType.TILDE: //symbol ?
                // Separators are consumed without producing a sign; a '/' right after a gloss has
                // already set isHalfOfHoncurren on that sign.
                case TokenType.HYPHEN: // ～ and －
                case TokenType.SLASH:
                    token.getToken(reader);
                    break;

                //<区切symbol>::= ‘|’
                case TokenType.VERTBAR: //symbol |
                    token.getToken(reader);
                    break;

                //<nms_block>	::=	’｝’<sign_list>
                case TokenType.RBRACE:
                    // Returning 1 ends the enclosing signList, which closes the block opened by
                    // the matching '{'.
                    nms = "";
                    result = 1;
                    token.getToken(reader);
                    break;

                //<nms_block>	::=	{‘｛’|‘{’}{‘<’<nms>{','<nms>}*‘>’}?<sign_list>
                //<nms_block>	::=	{‘｛’|‘{’}
                case TokenType.LBRACE:
                    token.getToken(reader);
                    // An optional <...> list right after the brace is appended to nms with no
                    // separator and with parentheses kept as read: {<A(x),B> ...} extends nms by
                    // A(x)B.
                    if (token.getId() == TokenType.LANGLE)
                    {
                        do
                        {
                            token.getToken(reader);
                            if (token.getId() == TokenType.STRING)
                            {
                                nms += token.getStr();
                                token.getToken(reader);
                                if (token.getId() == TokenType.LPAREN)
                                {
                                    nms += token.getStr();
                                    token.getToken(reader);
                                    if (token.getId() == TokenType.STRING)
                                    {
                                        nms += token.getStr();
                                        token.getToken(reader);
                                    }
                                    if (token.getId() == TokenType.RPAREN)
                                    {
                                        nms += token.getStr();
                                        token.getToken(reader);
                                    }
                                }
                            }
                        } while (token.getId() == TokenType.COMMA);
                        if (token.getId() == TokenType.RANGLE)
                        {
                            token.getToken(reader);
                        }
                    }

                    // The nested list gets the extended nms by value, so signs after the block go
                    // back to the outer one. Its result is ignored: on 2 the bad token is still
                    // current, so the enclosing loop meets it and returns 2 as well, and at end of
                    // input the next call returns 1.
                    signList(reader, nms, token);
                    break;

                //<sign>	::=	<gloss><symbol³情報>{'|'<sign>}?
                case TokenType.STRING:
                    // A sign takes the nms that is active at its position.
                    sign.gloss = token.getStr();
                    sign.nms = nms;
                    token.getToken(reader);
                    // An optional [H] or [H,D] sets handshape and, with a comma, dHandshape.
                    if (token.getId() == TokenType.LBRACKET)
                    {
                        token.getToken(reader);
                        if (token.getId() == TokenType.STRING)
                        {
                            sign.handshape = token.getStr();
                            token.getToken(reader);
                            if (token.getId() == TokenType.COMMA)
                            {
                                token.getToken(reader);
                                if (token.getId() == TokenType.STRING)
                                {
                                    sign.dHandshape = token.getStr();
                                    token.getToken(reader);
                                }
                            }
                        }
                        if (token.getId() == TokenType.RBRACKET)
                        {
                            token.getToken(reader);
                        }
                    }
                    // An optional (space→space;mod) follows; a '-' is stored as '→' too, so
                    // (A-B;m) gives space A→B and mod m.
                    if (token.getId() == TokenType.LPAREN)
                    {
                        token.getToken(reader);
                        if (token.getId() == TokenType.STRING)
                        {
                            sign.space = token.getStr();
                            token.getToken(reader);
                        }
                        if (token.getId() == TokenType.ARROW || token.getId() == TokenType.HYPHEN)
                        {
                            sign.space += "→";
                            token.getToken(reader);
                        }
                        if (token.getId() == TokenType.STRING)
                        {
                            sign.space += token.getStr();
                            token.getToken(reader);
                        }
                        if (token.getId() == TokenType.SEMICOLON)
                        {
                            token.getToken(reader);
                            if (token.getId() == TokenType.STRING)
                            {
                                sign.mod = token.getStr();
                                token.getToken(reader);
                            }
                        }
                        if (token.getId() == TokenType.RPAREN)
                        {
                            token.getToken(reader);
                        }
                    }
                    // The '/' is only looked at here, not consumed; the next signOrBlock call
                    // skips it as a separator.
                    if (token.getId() == TokenType.SLASH)
                    {
                        sign.isHalfOfHoncurren = true;
                    }
                    if (token.getId() == TokenType.VERTBAR)
                    {
                        sign.isSimultaneous = true;
                    }
                    // After "|" the current sign is passed in as the complement of the next one,
                    // so the pair is added together; in a chain "a|b|c" the incoming complement is
                    // added first.
                    if (token.getId() == TokenType.VERTBAR)
                    {
                        if (complement.gloss != "")
                        {
                            complement.isComplement = true;
                            _jjsSignList.Add(complement);
                        }
                        token.getToken(reader);
                        // The recursive result is not returned, so result stays 0 whatever the
                        // next item gives.
                        signOrBlock(reader, nms, token, sign);
                    }
                    else
                    {
                        addSign(complement, sign);
                    }
                    break;

                default:
                    // Any other token, such as a stray ']' or ')', stops parsing with 2.
                    result = 2;
                    break;
            }

            return result;
        }

        /// <summary>
        /// JJSファイルを読んで、Sign構造体のリストを作る
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="jjsSignList"></param>
        /// <returns></returns>
        public static int splitText(StreamReader reader, ref List<Sign> jjsSignList)
        {
            // The caller's list object itself is stored, so items appear in it as they are parsed.
            _jjsSignList = jjsSignList;
            // Creating the Token clears the static line buffer, and the first getToken loads the
            // lookahead that every parse function expects.
            Token token = new Token();
            token.getToken(reader);
            string nms = "";
            int rtn = 0;
            // signList only ever returns a non-zero value, so the first call decides the result.
            while (!token.endOfStream(reader))
            {
                rtn = signList(reader, nms, token);
                if (rtn != 0)
                {
                    break;
                }
            }
            // Input that simply ends is a normal end.
            return token.endOfStream(reader) ? 0 : rtn;
        }

    }
}
