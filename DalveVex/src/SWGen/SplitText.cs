/*
 * Recursive-descent parser that reads tokens from the notation text and appends Sign objects to a
 * caller-supplied list. SplitTextIntoSignList primes the first token and stores the list in a
 * static field used by the other methods. SignList calls SignOrBlock repeatedly, and SignOrBlock
 * recurses into SignList for each 【】 block and into itself after a vertical bar. The Token must
 * already hold the next unconsumed token on entry to each parse method. Codes are 0 to continue, 1
 * for a closing brace or end of input, and 2 for an unexpected token.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace DalveVex.SWGen
{
    /// <summary>
    /// SignWriting Easy の splittext.cpp の移植
    /// </summary>
    internal class SplitText
    {
        /// <summary>
        /// Each SplitTextIntoSignList call points this at the caller's list, so every Add here
        /// lands in that list. It keeps the latest list between calls.
        /// </summary>
        static List<Sign> _jjsSignList;

        /// <summary>
        /// 手話単語の記号列
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="nms"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        static int SignList (StreamReader reader, string nms, Token token) // 0 : 正常終了、 1 : 異常終了(ブロックを閉じる記号が来た)、 2 : タイプ異常
        {
            // Each list level, including each 【】 block, gets its own complement object.
            Sign complement = new ();
            int rc = 0;

            // Stops on the first nonzero code: 1 when a 】 closes this level or input ends, 2 on an
            // unexpected token.
            while (rc == 0) {
                rc = SignOrBlock (reader, nms, token, complement);
            }
            return rc;
        }

        /// <summary>
        /// 中割表の出力
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="complement"></param>
        /// <param name="sign"></param>
        static void PrintSign (StreamWriter writer, Sign complement, Sign sign)
        {
            //  分かち書き形式の出力
            string str;

            // The complement line has five tab-separated fields with no second handshape. The sign
            // line below has six.
            if (complement.gloss != null && complement.gloss != "") {
                str = complement.gloss + "\t";
                str = str + complement.handshape + "\t";
                str = str + complement.space + "\t";
                str = str + complement.mod + "\t";
                str += complement.nms;
                writer.WriteLine (str);
            }
            str = sign.gloss + "\t";
            str = str + sign.handshape + "\t";
            str = str + sign.dHandshape + "\t";
            str = str + sign.space + "\t";
            str = str + sign.mod + "\t";
            str += sign.nms;
            writer.WriteLine (str);
        }

        /// <summary>
        /// 符号リストに１単語追加
        /// </summary>
        /// <param name="complement"></param>
        /// <param name="sign"></param>
        static void AddSign (Sign complement, Sign sign)
        {
            // 補充符号がセットされていれば符号リストに追加
            if (complement.gloss != null && complement.gloss != "") {
                // The complement goes in before the sign, so a vertical-bar pair keeps its written
                // order in the list.
                complement.isComplement = true;
                _jjsSignList.Add (complement);
            }
            _jjsSignList.Add (sign);
        }

        /// <summary>
        /// 手話単語の要素
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="nms"></param>
        /// <param name="token"></param>
        /// <param name="complement"></param>
        /// <returns></returns>
        static int SignOrBlock (StreamReader reader, string nms, Token token, Sign complement) // 0 : 正常終了、 1 : 異常終了(ブロックを閉じる記号)、 2 : タイプ異常
        {
            Sign sign = new ();
            int rc = 0;

            // Running out of input ends the current level with 1, the same code a closing 】 gives.
            if (token.EndOfStream (reader)) {
                rc = 1;
                return rc;
            }
            switch (token.Id) {
            case TokenType.SEMICOLON:   // 文区切り
            case TokenType.COMMA:   // サイン区切り
            case TokenType.PERIOD:  // 文終止記号
            case TokenType.QUESTION:    // 疑問符
            case TokenType.EXCL:    // 感嘆符
                // A punctuation mark becomes a Sign whose gloss is the mark's own text.
                sign.gloss = token.Str;
                AddSign (complement, sign);
                token.GetToken (reader);
                break;

            case TokenType.TILDE:   // 手話間スペース
            case TokenType.HYPHEN:  // 手話間スペース
            case TokenType.SLASH:   // 片指文字
                // These produce no Sign. A slash right after a string has already set
                // isHalfOfHoncurren on that sign and is only skipped here.
                token.GetToken (reader);
                break;

            case TokenType.VERTBAR: // 左寄せ
                token.GetToken (reader);
                break;


            case TokenType.RBRACE:  // 】
                nms = "";
                // Returning 1 makes the enclosing SignList stop, closing the block that a 【
                // opened. The brace itself is consumed first.
                rc = 1;
                token.GetToken (reader);
                break;

            case TokenType.LBRACE:  // 【
                token.GetToken (reader);
                // The optional <...> header appends each entry's name and optional parenthesised
                // argument to nms, dropping the commas. For example, <a(b),c> appends the texts of
                // a, (, b, ) and c with no separator.
                if (token.Id == TokenType.LANGLE) { // <
                    do {
                        token.GetToken (reader);
                        if (token.Id == TokenType.STRING) {
                            nms += token.Str;
                            token.GetToken (reader);
                            if (token.Id == TokenType.LPAREN) { // (
                                nms += token.Str;
                                token.GetToken (reader);
                                if (token.Id == TokenType.STRING) {
                                    nms += token.Str;
                                    token.GetToken (reader);
                                }
                                if (token.Id == TokenType.RPAREN) { // )
                                    nms += token.Str;
                                    token.GetToken (reader);
                                }
                            }
                        }
                    } while (token.Id == TokenType.COMMA); // ,
                    if (token.Id == TokenType.RANGLE) { // >
                        token.GetToken (reader);
                    }
                }
                // The extended nms reaches only the signs inside this block, because the caller's
                // string is not changed. The block's return code is ignored, so this level returns
                // 0 and keeps reading after the 】.
                SignList (reader, nms, token);
                break;

            case TokenType.STRING:
                sign.gloss = token.Str;
                sign.nms = nms;
                token.GetToken (reader);

                // Accepts [h] or [h,d], with d stored as dHandshape. A missing ] is tolerated.
                if (token.Id == TokenType.LBRACKET) { // [
                    token.GetToken (reader);
                    if (token.Id == TokenType.STRING) {
                        sign.handshape = token.Str;
                        token.GetToken (reader);
                        if (token.Id == TokenType.COMMA) {  // []内の片手ずつの手型指定
                            token.GetToken (reader);
                            if (token.Id == TokenType.STRING) {
                                sign.dHandshape = token.Str;
                                token.GetToken (reader);
                            }
                        }
                    }
                    if (token.Id == TokenType.RBRACKET) { // ]
                        token.GetToken (reader);
                    }
                }

                // Accepts (s), (s→t) or (s-t), with an optional ;m stored as mod. The arrow or
                // hyphen is stored as →, so (A-B;M) gives space A→B and mod M.
                if (token.Id == TokenType.LPAREN) {
                    token.GetToken (reader);
                    if (token.Id == TokenType.STRING) {
                        sign.space = token.Str;
                        token.GetToken (reader);
                    }
                    if (token.Id == TokenType.ARROW || token.Id == TokenType.HYPHEN) {
                        sign.space += "→";
                        token.GetToken (reader);
                    }
                    if (token.Id == TokenType.STRING) {
                        sign.space += token.Str;
                        token.GetToken (reader);
                    }
                    if (token.Id == TokenType.SEMICOLON) { // ;
                        token.GetToken (reader);
                        if (token.Id == TokenType.STRING) {
                            sign.mod = token.Str;
                            token.GetToken (reader);
                        }
                    }
                    if (token.Id == TokenType.RPAREN) { // )
                        token.GetToken (reader);
                    }
                }
                // The slash and bar are only checked here. The slash is left for the next
                // SignOrBlock call to skip.
                if (token.Id == TokenType.SLASH) {
                    sign.isHalfOfHoncurren = true;
                }
                if (token.Id == TokenType.VERTBAR) {
                    sign.isSimultaneous = true;
                }
                // With a vertical bar the current sign becomes the complement of the next element,
                // so both are added together and the first is marked isComplement; nothing is
                // added if the next element is not a string. In a chain "a|b|c" the incoming
                // complement is added first.
                if (token.Id == TokenType.VERTBAR) { // 重
                    if (complement.gloss != "") {
                        complement.isComplement = true;
                        _jjsSignList.Add (complement);
                    }
                    token.GetToken (reader);
                    // The nested call's code is not kept, so this call still returns 0 and
                    // SignList keeps reading.
                    SignOrBlock (reader, nms, token, sign);
                } else {
                    AddSign (complement, sign);
                }
                break;
            default:
                // The token is not consumed, so the level above meets it again and the 2 reaches
                // SplitTextIntoSignList even from inside a block.
                rc = 2;
                break;
            }
            return rc;
        }

        /// <summary>
        /// 中割表ファイルを記号列へ分割
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="jjsSignList"></param>
        /// <returns></returns>
        public static int SplitTextIntoSignList (StreamReader reader, ref List<Sign> jjsSignList)
        {
            _jjsSignList = jjsSignList;
            Token token = new Token ();
            int rc;

            // SignOrBlock switches on token.Id before reading, so a token must be loaded first.
            token.GetToken (reader);
            string nms = "";
            while (!token.EndOfStream (reader)) {
                rc = SignList (reader, nms, token);
                // For a top-level 】, e.g. "a 】 b", a is kept and 1 is returned without parsing b.
                // A code seen at end of input is dropped, and 0 is returned.
                if (rc != 0 && !token.EndOfStream (reader)) {
                    return rc;
                }
            }
            return 0;
        }
    }
}
