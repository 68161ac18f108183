/*
 * Lists token kinds, mostly punctuation marks, numbered upward from LBRACE at zero.
 */
namespace SWGen {
	enum TokenType {LBRACE=0, RBRACE, LANGLE, RANGLE, LBRACKET, RBRACKET, LPAREN, RPAREN, SEMICOLON, COMMA, PERIOD, QUESTION, EXCL, TILDE, HYPHEN, VERTBAR, SLASH, ARROW, SPACE, STRING, NONE};
}
