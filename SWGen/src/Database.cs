/*
 * Holds one shared SQLite connection and command that are used to look up sign rows, symbol
 * spellings and symbol sizes, and writes converted signs as an XML document. connectDB must
 * succeed before any lookup, because most methods reuse the static Command by overwriting its
 * text, and disconnectDB releases both objects. Since Command is reused, each method closes or
 * disposes its reader before it issues the next query on it. getSymbolSize runs on a command of
 * its own, so getSpelling can call it while its own reader is still open. Glosses are split into
 * name and tag by SplitGlossIntoNameAndTag and turned into query text by GlossQuery.
 */
using System;
using System.IO;
using System.Data.SQLite;
using System.Collections.Generic;

namespace SWGen
{
    class Database
    {
        /// <summary>
        /// The private constructor prevents instances; all state is static and shared by every
        /// caller.
        /// </summary>
        private Database() { }
        
        /// <summary>
        /// Set by connectDB and cleared by disconnectDB; getSymbolSize builds its own command on
        /// this connection.
        /// </summary>
        public static SQLiteConnection Connection = null;
        /// <summary>
        /// Shared by every lookup except getSymbolSize; each call replaces CommandText, so one
        /// query at a time runs on it.
        /// </summary>
        public static SQLiteCommand Command = null;
        /// <summary>
        /// A relative path, so it resolves against the current directory unless setDBpath replaces
        /// it before connectDB.
        /// </summary>
        private static string _dBpath = @".\swdic.db";
    
        /// <summary>
        /// Takes effect only at the next connectDB; a connection that is already open keeps its old
        /// path.
        /// </summary>
        public static void setDBpath(string path)
        {
            _dBpath = path;
        }

        /// <summary>
        /// Returns false if creating or opening the connection, or creating the command, throws; on
        /// success Connection is open and Command is bound to it.
        /// </summary>
        public static bool connectDB()
        {
            // With the default path this gives Data Source=.\swdic.db; Version=3;.
            String DBF = "Data Source=" + _dBpath + "; Version=3;";

            bool rtn = true;
            try
            {
                Connection = new SQLiteConnection(DBF);
                Connection.Open();
                Command = Connection.CreateCommand();
            }
            catch
            {
                rtn = false;
            }

            return rtn;
        }

        /// <summary>
        /// Disposes the command before closing the connection; each static is set to null, so a
        /// second call does nothing.
        /// </summary>
        public static void disconnectDB()
        {
            if (Command != null)
            {
                Command.Dispose();
                Command = null;
            }

            if (Connection != null)
            {
                Connection.Close();
                Connection = null;
            }
        }

        /// <summary>
        /// Writes the XML declaration, doctype and root element, then one element per sign in list
        /// order, with compound signs in the nested form.
        /// </summary>
        public static void WriteSWMLStext(StreamWriter writer, List<SWSign> swSigns)
        {
            writer.WriteLine("<?xml version=\"1.0\"?>");
            writer.WriteLine("<!DOCTYPE swml SYSTEM \"http://www.signpuddle.com/swml/swml-s.dtd\">");
            writer.WriteLine("  <swml dialect=\"S\" version=\"1.1\" lang=\"sgn\" glosslang=\"\">");
            foreach (SWSign sign in swSigns)
            {
                if (!sign.IsCompound)
                {
                    WriteSignInSWML(writer, sign);
                }
                else
                {
                    WriteCompoundInSWML(writer, sign);
                }
            }
            writer.WriteLine("  </swml>");
        }

        /// <summary>
        /// Writes one sign element; the yomi attribute appears only for a non-empty Yomi, and the
        /// symbol elements follow in the order of swsign.Symbols.
        /// </summary>
        private static void WriteSignInSWML(StreamWriter writer, SWSign swsign)
        {
            writer.Write("    <sign lane=\"" + swsign.Lane + "\">\n      <gloss");
            if (swsign.Yomi != null && swsign.Yomi != "") writer.Write(" yomi=\"" + swsign.Yomi + "\"");
            writer.WriteLine(">" + swsign.sw2jjs() + "</gloss>");
            foreach (Symbol symbol in swsign.Symbols)
            {
                writer.WriteLine("      <symbol x=\"" + symbol.X + "\" y=\"" + symbol.Y + "\"  hand=\"" + symbol.Hand + "\">" + symbol.getSSSstr() + "</symbol>");
            }
            writer.WriteLine("    </sign>");
        }

        /// <summary>
        /// Each constituent goes through WriteSignInSWML, so inside a compound every constituent is
        /// written as a plain sign element.
        /// </summary>
        private static void WriteCompoundInSWML(StreamWriter writer, SWSign compound)
        {
            writer.WriteLine("    <compound lane=\"{0}\">", compound.Lane);
            writer.Write("    <gloss");
            if (!string.IsNullOrEmpty(compound.Yomi))
                writer.Write(" yomi=\"{0}\"", compound.Yomi);
            writer.WriteLine(">{0}</gloss>", compound.sw2jjs());
            foreach (SWSign sign in compound.Constituents)
            {
                WriteSignInSWML(writer, sign);
            }
            writer.WriteLine("    </compound>");
        }

        /// <summary>
        /// Reads width and height for one symbol code with a parameterized query on its own
        /// command, so it can run while the shared Command's reader is open. No row leaves 0 by 0,
        /// and a parse failure is swallowed, so values parsed before it stay: Width 12 with an
        /// unparsable Height gives 12 by 0.
        /// </summary>
        public static SymbolSize getSymbolSize(string SSS)
        {
            // SymbolSize is used without new, so both fields are assigned here before it can be
            // returned.
            SymbolSize sz;
            sz.width = 0;
            sz.height = 0;

            using (var command = new SQLiteCommand("SELECT * FROM SymbolSize WHERE SSS=@sss", Database.Connection))
            {
                command.Parameters.AddWithValue("@sss", SSS);
                using (var reader = command.ExecuteReader())
                {
                    try
                    {
                        if (reader.Read())
                        {
                            sz.width = int.Parse(reader["Width"].ToString());
                            sz.height = int.Parse(reader["Height"].ToString());
                        }
                        reader.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return sz;
        }

        /// <summary>
        /// Finds Signs rows for a gloss in up to three steps: first the gloss itself, redirected to
        /// its stdGloss when that column is set; then the Translation table by name; then the Signs
        /// row of the first matching SignID. Rows are collected from whichever reader holds the
        /// match, and an exception stops collection and returns the rows read so far, possibly
        /// none.
        /// </summary>
        public static List<SignTableEntry> getSignsByName(string gloss)
        {
            List<SignTableEntry> signs = new List<SignTableEntry>();
            Command.CommandText = GlossQuery(gloss);
            SQLiteDataReader reader = null;
            try
            {
                reader = Command.ExecuteReader();
                bool found = false;
                string signToSearch = gloss;
                // Only the first row's stdGloss is checked; if it is set, the search restarts on
                // that gloss and the original rows are dropped.
                if (reader.Read())
                {
                    found = true;
                    string stdGloss = reader["stdGloss"].ToString();
                    if (stdGloss != "")
                    {
                        signToSearch = stdGloss;
                        reader.Close();
                        Command.CommandText = GlossQuery(signToSearch);
                        reader = Command.ExecuteReader();
                        // If the standard gloss has no row, the Translation lookup below still
                        // uses the original gloss, not the standard one.
                        if (!reader.Read())
                            found = false;
                    }
                }
                if (!found)
                {
                    reader.Dispose();

                    string name, tag;
                    // Only the name part is matched against Japanese; for ABC_2 that is ABC.
                    SplitGlossIntoNameAndTag(gloss, out name, out tag);
                    Command.CommandText = "SELECT SignID FROM Translation WHERE Japanese=@1 ORDER BY SignID";
                    // The shared Command keeps its parameters, so those of an earlier pass go first.
                    Command.Parameters.Clear();
                    Command.Parameters.Add("@1", System.Data.DbType.String);
                    Command.Parameters[0].Value = name;
                    reader = Command.ExecuteReader();

                    int signID;
                    // ORDER BY SignID makes the lowest matching ID the one taken; a non-numeric ID
                    // leaves found false.
                    if (reader.Read() && int.TryParse(reader[0].ToString(), out signID))
                    {
                        found = true;

                        reader.Dispose();
                        Command.CommandText = "SELECT * FROM Signs WHERE SignID=" + signID;
                        reader = Command.ExecuteReader();
                        // found is set again by this read, so a Translation hit whose SignID has
                        // no Signs row yields an empty list.
                        found = reader.Read();
                    }
                }
                if  (found)
                {
                    // A do-while loop, because the step that set found has already read the first
                    // row.
                    do
                    {
                        SignTableEntry item = new SignTableEntry();
                        item.signID = int.Parse(reader["SignID"].ToString());
                        item.inflectionType = int.Parse(reader["InflectionType"].ToString());
                        item.width = int.Parse(reader["Width"].ToString());
                        item.height = int.Parse(reader["Height"].ToString());
                        item.handshape = reader["Handshape"].ToString();
                        item.dHandshape = reader["dHandshape"].ToString();
                        item.position = reader["Position"].ToString();
                        item.src = reader["Src"].ToString();
                        item.dest = reader["Dest"].ToString();
                        item.modifier = reader["Modifier"].ToString();
                        item.nms = reader["NMS"].ToString();
                        item.yomi = reader["Yomi"].ToString();
                        item.gloss = reader["Gloss"].ToString();
                        item.tag = reader["Tag"].ToString();
                        // Only the text True counts as compound; any other text gives false.
                        item.isCompound = (reader["IsCompound"].ToString() == "True")? true: false;
                        signs.Add(item);
                    } while (reader.Read());
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closes whichever reader is current; readers replaced earlier were already closed
                // or disposed.
                if (reader != null) reader.Close();
            }
            return signs;
        }

        /// <summary>
        /// Reads every Spelling row of the sign in the order the database returns them and builds
        /// one Symbol per row with position, hand, the changeable-hand flag and its size. An
        /// exception ends the loop and returns the symbols built so far.
        /// </summary>
        public static List<Symbol> getSpelling(int signID, string gloss)
        {
            List<Symbol> spl = new List<Symbol>();
            Symbol symbol = null;

            try
            {
                Command.CommandText = "SELECT * FROM Spelling WHERE SignID=" + signID;
                using (var reader = Command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string SSS = reader["SSS"].ToString();
                        symbol = new Symbol(gloss, SSS);
                        symbol.X = int.Parse(reader["pos_x"].ToString());
                        symbol.Y = int.Parse(reader["pos_y"].ToString());
                        symbol.Hand = int.Parse(reader["hand"].ToString());
                        // Any non-zero changeableHand value means true.
                        symbol.ChangeableHand = (int.Parse(reader["changeableHand"].ToString()) != 0);
                        // Runs on a separate command while this reader is still open on the shared
                        // one.
                        SymbolSize sz = getSymbolSize(SSS);
                        symbol.Width = sz.width;
                        symbol.Height = sz.height;
                        spl.Add(symbol);
                    }
                }
            }
            catch (Exception)
            {
            }
            return spl;
        }

        /// <summary>
        /// Picks a Signs row for the gloss whose Handshape is empty, preferring the first one whose
        /// forHandshape is set and is not 0; without such a row, the last row with an empty
        /// Handshape is used. Returns the first symbol of that sign's spelling for which
        /// isHand(HAND_BOTH) holds, or null when there is no row, no such symbol or an exception.
        /// </summary>
        public static Symbol getHandshapSymbol(string gloss)
        {
            Symbol symbol = null;
            string signID = "";

            try
            {
                Command.CommandText = GlossQuery(gloss);
                using (var reader = Command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (reader["Handshape"].ToString() == "")
                        {
                            signID = reader["SignID"].ToString();
                            string forHS = reader["forHandshape"].ToString();
                            if (forHS != "" && forHS != "0") break;
                        }
                    }
                }
                // The first reader is closed by its using block before the shared Command is
                // reused.
                if (signID != "")
                {
                    Command.CommandText = "Select * From Spelling Where SignID=" + signID + ";";
                    using (var reader = Command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string SSS = reader["SSS"].ToString();
                            Symbol candidate = new Symbol(gloss, SSS);
                            if (candidate.isHand(Symbol.WhichHand.HAND_BOTH))
                            {
                                symbol = candidate;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return symbol;
        }

        /// <summary>
        /// Builds the Signs query for a gloss. With a tag, both Gloss and Tag must match; without
        /// one, Tag must be null or empty. Single quotes are doubled, so ABC_2 gives Gloss='ABC'
        /// AND Tag='2', and O'K gives Gloss='O''K'.
        /// </summary>
        static string GlossQuery(string gloss)
        {
            string name, tag;
            SplitGlossIntoNameAndTag(gloss, out name, out tag);
            if (!string.IsNullOrEmpty(tag))
            {
                return string.Format("SELECT * FROM Signs WHERE Gloss='{0}' AND Tag='{1}'",
                    EscapeQuote(name), EscapeQuote(tag));
            }
            else
            {
                return string.Format("SELECT * FROM Signs WHERE Gloss='{0}' AND (Tag IS NULL OR Tag='')",
                    EscapeQuote(name));
            }
        }

        /// <summary>
        /// Splits a trailing tag off a gloss; when no rule applies, the whole gloss is the name and
        /// the tag is empty.
        /// </summary>
        public static void SplitGlossIntoNameAndTag(string gloss, out string name, out string tag)
        {
            name = gloss;
            tag = "";
            if (gloss.Length == 0)
                return;
            // A final circled digit from 1 to 9 is the tag by itself: X② gives name X and tag ②.
            const string circleChars = "①②③④⑤⑥⑦⑧⑨";
            if (circleChars.Contains(gloss.Substring(gloss.Length - 1)))
            {
                name = gloss.Substring(0, gloss.Length - 1);
                tag = gloss.Substring(gloss.Length - 1);
                return;
            }
            // Otherwise the first underscore splits the gloss, but only when at least two
            // characters come before it and at least one comes after: AB_C gives AB and C, AB_C_D
            // gives AB and C_D, while A_B, ABC_ and _X stay whole.
            int i = gloss.IndexOf('_');
            if (i <= 1 || i >= gloss.Length - 1)
                return;
            name = gloss.Substring(0, i);
            tag = gloss.Substring(i + 1);
        }

        /// <summary>
        /// Returns constituent IDs in ComponentOrder order; a value that does not parse is added as
        /// 0, and database errors are not caught here.
        /// </summary>
        public static List<int> GetConstituentIDs(int compoundID)
        {
            List<int> ids = new List<int>();
            Command.CommandText = "SELECT ConstituentID FROM Compounds WHERE CompoundID=" + compoundID
                + " ORDER BY ComponentOrder";
            using (var reader = Command.ExecuteReader())
            {
                while (reader.Read())
                {
                    int id;
                    int.TryParse(reader[0].ToString(), out id);
                    ids.Add(id);
                }
            }
            return ids;
        }

        /// <summary>
        /// Returns an entry even when no row exists; then only signID and an empty gloss are set,
        /// the other strings stay null and the numbers stay 0. Errors, including parse failures, go
        /// to the caller.
        /// </summary>
        public static SignTableEntry GetSignTableEntry(int signID)
        {
            SignTableEntry sign = new SignTableEntry();
            sign.signID = signID;
            sign.gloss = "";

            Command.CommandText = "SELECT * FROM Signs WHERE signID=" + signID;
            using (var reader = Command.ExecuteReader())
            {
                if (reader.Read())
                {
                    sign.inflectionType = int.Parse(reader["InflectionType"].ToString());
                    sign.width = int.Parse(reader["Width"].ToString());
                    sign.height = int.Parse(reader["Height"].ToString());
                    sign.handshape = reader["Handshape"].ToString();
                    sign.dHandshape = reader["dHandshape"].ToString();
                    sign.position = reader["Position"].ToString();
                    sign.src = reader["Src"].ToString();
                    sign.dest = reader["Dest"].ToString();
                    sign.modifier = reader["Modifier"].ToString();
                    sign.nms = reader["NMS"].ToString();
                    sign.yomi = reader["Yomi"].ToString();
                    sign.gloss = reader["Gloss"].ToString();
                    sign.tag = reader["Tag"].ToString();
                    sign.isCompound = (reader["IsCompound"].ToString() == "True") ? true : false;
                }
            }
            return sign;
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal: it's becomes
        /// it''s.
        /// </summary>
        public static string EscapeQuote(string str)
        {
            return str.Replace("'", "''");
        }
    }
    
    /// <summary>
    /// A plain record of one Signs row, as filled by getSignsByName and GetSignTableEntry.
    /// </summary>
    public class SignTableEntry
    {
        public int signID;
        public string handshape;
        public string dHandshape;
        public string position;
        public string src;
        public string dest;
        public string modifier;
        public string nms;
        public int inflectionType;
        public int width;
        public int height;
        public string yomi;
        public string gloss;
        public string tag;
        public bool isCompound;
    }
}
