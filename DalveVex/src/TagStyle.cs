/*
 * Tag display styles: none, default, underline, at-mark, valued 0–3.
 */
using System.Data.SQLite;

namespace DalveVex
{
    public enum TagStyle
    {
        None = 0, Default = 1, Underline = 2, Atmark = 3
    };
}
