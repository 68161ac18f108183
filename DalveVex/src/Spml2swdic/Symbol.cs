/*
 * Turns a spelling string into a list of positioned symbols, taking each symbol's SSS code and
 * size from a SQLite database. Spelling walks the string token by token and, for each S token,
 * decodes the base code, fill, rotation and coordinates, then calls Code2SSS. Code2SSS runs three
 * queries on the caller's command, so that command's CommandText and Parameters are overwritten on
 * every call. A malformed token shows a message box with the entry id and the remaining text, and
 * ends the walk; database errors are shown by Code2SSS, which still returns a code.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace DalveVex.Spml2swdic
{
    /// <summary>
    /// One symbol of a parsed spelling, with its ISWA-derived SSS code, position and size.
    /// </summary>
    class Symbol
    {
        /// <summary>
        /// SignID is the entry id given to Spelling; SubID numbers that entry's symbols from 1 in
        /// the order they are read.
        /// </summary>
        public int SignID;
        public int SubID;
        public string SSS;
        public int Pos_x;
        public int Pos_y;
        /// <summary>
        /// Spelling always passes 0 here.
        /// </summary>
        public int Hand;
        /// <summary>
        /// W and H stay 0 when the symbol table has no row for the code, fill and rotation.
        /// </summary>
        public int W;
        public int H;

        /// <summary>
        /// Note the argument order: w and h come before hand, unlike the field order.
        /// </summary>
        public Symbol(int signID, int subID, string sss, int pos_x, int pos_y, int w, int h, int hand)
        {
            this.SignID = signID;
            this.SubID = subID;
            this.SSS = sss;
            this.Pos_x = pos_x;
            this.Pos_y = pos_y;
            this.Hand = hand;
            this.W = w;
            this.H = h;
        }

        /// <summary>
        /// Turns a base symbol code into an SSS string through three lookups. Rows that are missing
        /// leave their fields 0, and on error a message is shown and the zeros are returned, so the
        /// result is always well-formed.
        /// </summary>
        public static string Code2SSS(SQLiteCommand command, int bsCode, int fill, int rotation, out int w, out int h)
        {
            int category = 0;
            int group = 0;
            int symbnum = 0;
            int variation = 0;
            w = 0;
            h = 0;

            object sgCode = DBNull.Value;

            try
            {
                command.CommandText = "SELECT sg_code,bas_num,var_num FROM basesymbol WHERE code=?";
                // The command is reused, so the previous query's parameters are cleared before the
                // next ones are added.
                command.Parameters.Clear();
                command.Parameters.AddWithValue("code", bsCode);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        sgCode = reader["sg_code"];
                        // A NULL column turns into an empty string, so TryParse fails and leaves
                        // the value 0.
                        int.TryParse(reader["bas_num"].ToString(), out symbnum);
                        int.TryParse(reader["var_num"].ToString(), out variation);
                    }
                }

                command.CommandText = "SELECT cat_num,grp_num FROM symbolgroup WHERE code=?";
                command.Parameters.Clear();
                // If no base symbol row is found, sgCode is DBNull and this query matches nothing.
                command.Parameters.AddWithValue("code", sgCode);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        int.TryParse(reader["cat_num"].ToString(), out category);
                        int.TryParse(reader["grp_num"].ToString(), out group);
                    }
                }

                // Size depends on fill and rotation as well as the base code, so fill and rotation
                // are also used as keys here.
                command.CommandText = "SELECT w,h FROM symbol WHERE bs_code=? AND fill=? AND rot=?";
                command.Parameters.Clear();
                command.Parameters.AddWithValue("bs_code", bsCode);
                command.Parameters.AddWithValue("fill", fill);
                command.Parameters.AddWithValue("rot", rotation);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        int.TryParse(reader["w"].ToString(), out w);
                        int.TryParse(reader["h"].ToString(), out h);
                    }
                }
            }
            catch (Exception ex)
            {
                // After an error, fields set by queries that already finished keep their values
                // and the rest stay 0.
                System.Windows.Forms.MessageBox.Show("Error: " + ex.Message);
            }
            // For example, category 1, group 2, number 3, variation 1, fill 1 and rotation 9 give
            // "01-02-003-01-01-09".
            return string.Format("{0:00}-{1:00}-{2:000}-{3:00}-{4:00}-{5:00}",
                                  category, group, symbnum, variation, fill, rotation);
        }

        /// <summary>
        /// Walks a spelling string. Tokens starting with A, L, M or R are skipped; each
        /// 13-character S token becomes a Symbol. Anything not recognised ends the walk, keeping
        /// the symbols already found.
        /// </summary>
        public static List<Symbol> Spelling(int id, string str, SQLiteCommand command)
        {
            List<Symbol> spellingList = new List<Symbol>();

            // subID is not reset between S runs, so numbering continues across the whole string.
            int subID = 1;

            while (str.Length > 0)
            {
                switch (str[0])
                {
                    case 'A':
                        // A leading "A" must be followed by an S element. Each element is then
                        // dropped while more than 6 characters remain.
                        if (str.Length > 6 && str[1] == 'S')
                        {
                            str = str.Remove(0, 1);
                            while (str.Length > 6 && str[0] == 'S')
                            {
                                // Each sequence element in an A block is 6 characters long.
                                str = str.Remove(0, 6);
                            }
                        }
                        else
                        {
                            ShowErrorMessage(id, str);
                            str = string.Empty;
                        }
                        break;
                    case 'L':
                    case 'M':
                    case 'R':
                        // An L, M or R token takes 8 characters including its letter; a shorter
                        // remainder is reported and ends the walk.
                        if (str.Length > 8)
                        {
                            str = str.Remove(0, 8);
                        }
                        else
                        {
                            ShowErrorMessage(id, str);
                            str = string.Empty;
                        }
                        break;
                    case 'S':
                        // Layout: S, 3 hex digits of code, 1 fill digit, 1 hex rotation digit,
                        // 3-digit x, a separator, and 3-digit y. Fill and rotation become 1-based.
                        if (str.Length >= 13 && (str[1] == '1' || str[1] == '2' || str[1] == '3'))
                        {
                            // Only the first token of a run has its second character checked;
                            // later S tokens in the run are decoded without that check.
                            while (str.Length >= 13 && str[0] == 'S')
                            {
                                int bsCode;
                                // Example: "S2ff08500x500" gives code 0x2ff (767), fill 0+1 = 1,
                                // rotation 8+1 = 9, x 500 and y 500.
                                if (!int.TryParse(str.Substring(1, 3), System.Globalization.NumberStyles.HexNumber, null, out bsCode))
                                {
                                    ShowErrorMessage(id, str);
                                    str = string.Empty;
                                    break;
                                }
                                int fill;
                                // A fill that is not a digit leaves 0, which still becomes 1.
                                // Rotation is read as one hex digit, so it ends up from 1 to 16.
                                int.TryParse(str.Substring(4, 1), out fill);
                                fill++;
                                int rotation;
                                int.TryParse(str.Substring(5, 1), System.Globalization.NumberStyles.HexNumber, null, out rotation);
                                rotation++;
                                int w, h;
                                string sss = Code2SSS(command, bsCode, fill, rotation, out w, out h);

                                int pos_x;
                                int.TryParse(str.Substring(6, 3), out pos_x);
                                int pos_y;
                                // The character at index 9 is not read, so any separator is
                                // accepted.
                                int.TryParse(str.Substring(10, 3), out pos_y);

                                spellingList.Add(new Symbol(id, subID++, sss, pos_x, pos_y, w, h, 0));
                                // If an S with fewer than 13 characters is left, this loop stops;
                                // the outer loop then enters this case again, fails the length
                                // test and reports the error.
                                str = str.Remove(0, 13);
                            }
                        }
                        else
                        {
                            ShowErrorMessage(id, str);
                            str = string.Empty;
                        }
                        break;
                    default:
                        ShowErrorMessage(id, str);
                        str = string.Empty;
                        break;
                }
            }

            return spellingList;
        }

        /// <summary>
        /// The message holds the entry id, then the unread remainder of the spelling on a new line.
        /// </summary>
        internal static void ShowErrorMessage(int id, string spelling)
        {
            System.Windows.Forms.MessageBox.Show(string.Format("entry {0}: 読み取れない記号表記があります\n{1}", id, spelling));
        }
    }
}
