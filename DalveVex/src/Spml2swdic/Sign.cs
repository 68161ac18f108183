/*
 * Builds a sign from a list of terms and a comment text. The id, the first term and a SQLite
 * command are passed to Symbol.Spelling to load the symbols, and the remaining terms supply the
 * gloss and translations. The constructor stores the bounding box of those symbols. Centering then
 * shifts every symbol so the box sits in the middle of a sign box, clamped so it never starts
 * above or left of zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace DalveVex.Spml2swdic
{
    class Sign
    {
        public int SignID;
        public string Gloss;
        public string Yomi;
        public int LeftMost;
        public int TopMost;
        public int Width;
        public int Height;
        public string Comment;
        public List<string> Translations;
        public List<Symbol> Spelling;

        public Sign(int id, List<string> terms, string text, SQLiteCommand command)
        {
            // With fewer than two terms every field keeps its default and Spelling stays null, so
            // a later Centering call throws. An empty spelling leaves Gloss, Translations and
            // Comment null.
            if (terms.Count < 2)
            {
                return;
            }
            this.SignID = id;
            this.Spelling = Symbol.Spelling(id, terms[0], command);
            if (this.Spelling.Count > 0)
            {
                // Example: symbols at (10,20) sized 30×40 and at (50,5) sized 10×10 give LeftMost
                // 10, right edge 60, Width 50, TopMost 5, bottom edge 60 and Height 55.
                this.LeftMost = 1000;
                this.TopMost = 1000;
                int rightMost = -1000;
                int bottomMost = -1000;

                foreach (var sym in this.Spelling)
                {
                    if (sym.Pos_x < this.LeftMost)
                    {
                        this.LeftMost = sym.Pos_x;
                    }
                    if (sym.Pos_x + sym.W > rightMost)
                    {
                        rightMost = sym.Pos_x + sym.W;
                    }
                    if (sym.Pos_y < this.TopMost)
                    {
                        this.TopMost = sym.Pos_y;
                    }
                    if (sym.Pos_y + sym.H > bottomMost)
                    {
                        bottomMost = sym.Pos_y + sym.H;
                    }
                }

                this.Width = rightMost - this.LeftMost;
                this.Height = bottomMost - this.TopMost;

                this.Gloss = terms[1];
                this.Yomi = this.Gloss;
                this.Translations = new List<string>();
                // Starts at index 1, so the gloss is also the first translation.
                for (int t = 1; t < terms.Count; t++)
                {
                    this.Translations.Add(terms[t]);
                }
                this.Comment = text;
            }

        }

        public void Centering(int signboxWidth, int signboxHeight)
        {
            // Example: box width 200, Width 50, LeftMost 10 gives deltaX 65, putting the left edge
            // at 75. With Width 250 the result is -35, which would put the edge at -25, so it is
            // clamped to -10 and the edge lands at 0.
            int deltaX = (signboxWidth - this.Width) / 2 - LeftMost;
            int deltaY = (signboxHeight - this.Height) / 2 - TopMost;

            if (LeftMost + deltaX < 0)
            {
                deltaX = -LeftMost;
            }
            if (TopMost + deltaY < 0)
            {
                deltaY = -TopMost;
            }

            foreach (var sym in this.Spelling)
            {
                sym.Pos_x += deltaX;
                sym.Pos_y += deltaY;
            }
        }
    }
}
