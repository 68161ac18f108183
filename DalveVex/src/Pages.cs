/*
 * Holds the first and last line numbers of one page.
 */
namespace DalveVex
{
    class Pages
    {
        // 1ページの始まりの文字列の番号
        public int startLine;

        // 1ページの終わりの文字列の番号
        public int endLine;
    }
}
