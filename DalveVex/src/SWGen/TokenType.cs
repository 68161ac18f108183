/*
 * Token kinds: bracket pairs, punctuation marks, arrow, space, string, and NONE.
 */
namespace DalveVex.SWGen
{
    enum TokenType
    {
        LBRACE, RBRACE, LANGLE, RANGLE, LBRACKET, RBRACKET, LPAREN, RPAREN,
        SEMICOLON, COMMA, PERIOD, QUESTION, EXCL, TILDE, HYPHEN, VERTBAR,
        SLASH, ARROW, SPACE, STRING, NONE
    };
}
