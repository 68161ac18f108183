/*
 * Width and height of one symbol, returned by Database.GetSymbolSize.
 */
using System.Data.SQLite;

namespace DalveVex.SWGen
{
    struct SymbolSize
    {
        public int width;
        public int height;
    }
}
