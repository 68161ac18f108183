using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace DalveVex.SWGen
{
	/// <summary>
	/// Holds a single shared connection and command for the dictionary. Most methods overwrite
	/// Command.CommandText, so one lookup must finish reading before the next one starts.
	/// </summary>
	class Database
	{
		/// <summary>
		/// singleton instances for the SQLite database file and the command object
		/// </summary>
		public static SQLiteConnection Connection = null;
		public static SQLiteCommand Command = null;

		/// <summary>
		/// Nobody is supposed to instanciate any Database object
		/// </summary>
		private Database() { }

		/// <summary>
		/// Initial path for the dictionary database. It will be set to the default value in
		/// the setting at the time of the database connection
		/// </summary>
		private static string _dBpath = @".\swdic.db";

		/// <summary>
		/// Set the initial path for the dictionary database
		/// </summary>
		/// <param name="path">File path for the database</param>
		public static void SetDBpath(string path)
		{
			// This only takes effect at the next ConnectDB call; an open connection keeps its old
			// file.
			_dBpath = path;
		}
		
		/// <summary>
		/// Open the database and set up Connect and Command for future use
		/// </summary>
		/// <returns>true if successful</returns>
		public static bool ConnectDB()
		{
			// The path goes into the connection string as is. Version=3 selects the SQLite 3 file
			// format.
			string connectionString = "Data Source=" + _dBpath + "; Version=3;";
			bool status = true;
			
			try
			{
				// Connection is assigned before Open, so after a failed Open it is non-null but
				// not open. Callers must check the returned flag rather than Connection.
				Connection = new SQLiteConnection(connectionString);
				Connection.Open();
				Command = Connection.CreateCommand();
			}
			catch
			{
				status = false;
			}
			return status;
		}
			
		/// <summary>
		/// Close the database connection, free all resources
		/// </summary>
		public static void DisconnectDB()
		{
			// Command is disposed before its connection is closed. Both are set to null, so
			// calling this twice is harmless and ConnectDB can open a fresh pair.
			if (Command != null)
			{
				Command.Dispose();
				Command = null;
			}
			if(Connection != null)
			{
				Connection.Close();
				Connection = null;
			}
		}

        /// <summary>
        /// Output SWML in S dialect for a list of SWSigns
        /// </summary>
        /// <param name="writer">StreamWriter to which the output is written (Caller closes it)</param>
        /// <param name="swSigns">List of SWSign objects to write</param>
        public static void WriteSWMLStext(StreamWriter writer, List<SWSign> swSigns)
        {
            writer.WriteLine("<?xml version=\"1.0\"?>");
            writer.WriteLine("<!DOCTYPE swml SYSTEM \"http://www.signpuddle.com/swml/swml-s.dtd\">");
            // The glosslang attribute is always written empty.
            writer.WriteLine("  <swml dialect=\"S\" version=\"1.1\" lang=\"sgn\" glosslang=\"\">");
            foreach (SWSign signInfo in swSigns)
            {
				// A compound is written as its own element, with its constituents nested inside,
				// instead of as a flat sign.
				if (!signInfo.IsCompound)
				{
					WriteSignInSWML(writer, signInfo);
				}
				else
				{
					WriteCompoundInSWML(writer, signInfo);
				}
            }
            writer.WriteLine("  </swml>");
        }

		// Write a sign in SWML
		private static void WriteSignInSWML(StreamWriter writer, SWSign swsign)
		{
			writer.Write("    <sign lane=\"" + swsign.Lane.ToString() + "\">\n      <gloss");
			// The yomi attribute is left out entirely when Yomi is null or empty.
			if ((swsign.Yomi != null) && (swsign.Yomi != ""))
			{
				writer.Write(" yomi=\"" + swsign.Yomi + "\"");
			}
			writer.WriteLine(">" + swsign.Sw2jjs() + "</gloss>");
			foreach (Symbol sym in swsign.Symbols)
			{
				// Each symbol becomes one element that carries its position, hand and SSS code.
				writer.WriteLine("      <symbol x=\"" + sym.X.ToString() + "\" y=\"" + sym.Y.ToString() + "\"  hand=\"" + sym.Hand.ToString() + "\">" + sym.SSSstr + "</symbol>");
			}
			writer.WriteLine("    </sign>");

		}

		// Write a compound sign in SWML
		private static void WriteCompoundInSWML(StreamWriter writer,  SWSign compound)
		{
			// A compound writes its own gloss first. Each constituent then gets a complete sign
			// element, with its own lane and gloss.
			writer.WriteLine("    <compound lane=\"{0}\">", compound.Lane);
			writer.Write("    <gloss");
			if (!string.IsNullOrEmpty(compound.Yomi))
			{
				writer.Write(" yomi=\"{0}\"", compound.Yomi);
			}
			writer.WriteLine(">{0}</gloss>",compound.Sw2jjs());
			foreach (SWSign swsign in compound.Constituents)
			{
				WriteSignInSWML(writer, swsign);
			}

			writer.WriteLine("    </compound>");
		}

		/// <summary>
		/// Return the size of a symbol from its SSS representation
		/// </summary>
		/// <param name="SSS">SSS representation</param>
		/// <returns>Width and height of the symbol</returns>
		public static SymbolSize GetSymbolSize(string SSS)
		{
			// Stays 0 x 0 when the SSS has no row or a stored value does not parse.
			SymbolSize retval = new SymbolSize() { width = 0, height = 0};
			// This uses its own command instead of the shared Command, so GetSpelling can call it
			// while its reader on Command is still open.
			using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM SymbolSize WHERE SSS=@sss", Connection))
			{
				command.Parameters.AddWithValue("@sss", SSS);
				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					try
					{
						if (reader.Read())
						{
							retval.width = int.Parse(reader["Width"].ToString());
							retval.height = int.Parse(reader["Height"].ToString());
						}
						reader.Close();
					}
					catch (System.Exception) { }
				}
			}
			return retval;
		}

		/// <summary>
		/// Fetch the sign entries having the given gloss name from the database
		/// </summary>
		/// <param name="gloss">Gloss (name of Japanese word) of the sign</param>
		/// <returns>A list of SignTableEntry data records found</returns>
		public static List<SignTableEntry> GetSignsByName(string gloss)
		{
			List<SignTableEntry> signEntries = new List<SignTableEntry>();
			// Lookup order: exact gloss in Signs, then one redirect through stdGloss, then the
			// Translation table by name.
			Command.CommandText = GlossQuery(gloss);
			SQLiteDataReader reader = null;
			try
			{
				reader = Command.ExecuteReader();

				bool found = false;				// We will not to redundant search
				string glossSearched = gloss;	// Gloss name used for a search in Signs
				if (reader.Read())
				{	// Case that the gloss name was found in Signs
					found = true;
					// A non-empty stdGloss marks this row as a variant spelling. Only one level of
					// redirect is followed.
					string equiv = reader["stdGloss"].ToString();
					if (equiv != "")
					{	// Case of different gloss spelling -> search for stdGloss
						glossSearched = equiv;
						reader.Close();
						Command.CommandText = GlossQuery(glossSearched);
						reader = Command.ExecuteReader();
						// If the standard gloss has no row, the search falls through to
						// Translation using the original gloss.
						if (!reader.Read()) { found = false; }
					}
				}

				if (!found)
				{   //  Case that the gloss name was not found in Signs -> search in Translation
					reader.Dispose();
					// Translation is searched by the name alone; any tag such as a circled number
					// is dropped.
					SplitGlossIntoNameAndTag(gloss, out string name, out string _);
					Command.CommandText = "SELECT SignID FROM Translation WHERE Japanese=@1 ORDER BY SignID";
					Command.Parameters.Clear();
					Command.Parameters.Add("@1", System.Data.DbType.String);
					Command.Parameters[0].Value = name;
					reader = Command.ExecuteReader();
					// Only the first SignID in ascending order is used, even when several
					// translations match.
					if (reader.Read() && int.TryParse(reader[0].ToString(), out int signID))
					{
						found = true;
						reader.Dispose();
						Command.CommandText = "SELECT * FROM Signs WHERE SignID=" + signID.ToString();
						reader = Command.ExecuteReader();
						// found is reset here, so a SignID with no row in Signs gives an empty
						// result.
						found = reader.Read();
					}
				}

				if (found)
				{
					// This is a do-while because the first row has already been read. Every
					// remaining matching row is also collected.
					do
					{
						SignTableEntry entry = new SignTableEntry()
						{   
							signID = int.Parse(reader["SignID"].ToString()),
							inflectionType = int.Parse(reader["InflectionType"].ToString()),
                            width = int.Parse(reader["Width"].ToString()),
							height = int.Parse(reader["Height"].ToString()),
							handshape = reader["Handshape"].ToString(),
							dHandshape = reader["dHandshape"].ToString(),
							position = reader["Position"].ToString(),
							src = reader["Src"].ToString(),
							dest = reader["Dest"].ToString(),
							modifier = reader["Modifier"].ToString(),
							nms = reader["NMS"].ToString(),
							yomi = reader["Yomi"].ToString(),
							gloss = reader["Gloss"].ToString(),
							tag = reader["Tag"].ToString(),
							isCompound = (reader["IsCompound"].ToString() == "True")
						};
						signEntries.Add(entry);
					} while (reader.Read());
				}
			}
			catch (System.Exception) {  }
			finally { if (reader != null) reader.Close(); }

			// If anything throws partway through, the entries collected so far are returned.
			return signEntries;
		}

		/// <summary>
		/// Fetch the spelling symbols of a sign from the database
		/// </summary>
		/// <param name="signID">SignID of the sign</param>
		/// <param name="gloss">Gloss (name of Japanese word) of the sign</param>
		/// <returns>List of symbols with positions, hands and sizes</returns>
		public static List<Symbol> GetSpelling(int signID, string gloss)
		{
			List<Symbol> symbols = new List<Symbol>();
			Symbol symbol = null;
			try
			{
				// Each spelling row also triggers a GetSymbolSize query to fill in Width and
				// Height.
				Command.CommandText = "SELECT * FROM Spelling WHERE SignID=" + signID.ToString();
				using (SQLiteDataReader reader = Command.ExecuteReader())
				{
					while (reader.Read())
					{
						string sss = reader["SSS"].ToString();
						symbol = new Symbol(gloss, sss)
						{
							X = int.Parse(reader["pos_x"].ToString()),
							Y = int.Parse(reader["pos_y"].ToString()),
							Hand = int.Parse(reader["hand"].ToString()),
							ChangeableHand = (int.Parse(reader["changeableHand"].ToString()) != 0)
						};
						SymbolSize size = GetSymbolSize(sss);
						symbol.Width = size.width;
						symbol.Height = size.height;
						symbols.Add(symbol);
					}
				}
			}
			catch (System.Exception) { }
			// Returns an empty or partial list when reading fails.
			return symbols;
		}

		/// <summary>
		/// Fetch a spelling entry which has a symbol for a handshape from the database.
		/// If the specified gloss does not contain symbol for a handshape information, its dHandshape
		/// symbols are searched and their corresponding data are assembled.
		/// </summary>
		/// <param name="gloss">Gloss (name of Japanese word) of the sign</param>
		/// <returns>Symbol having the handshape</returns>
		public static Symbol GetHandshapSymbol(string gloss)
		{
			Symbol symbol = null;
			string signID = "";
			try
			{
				Command.CommandText = GlossQuery(gloss);
				using (SQLiteDataReader reader = Command.ExecuteReader())
				{
					// Keeps the SignID of the last row with an empty Handshape. It stops early at
					// such a row whose forHandshape is set and not "0".
					while (reader.Read())
					{
						if (reader["Handshape"].ToString() == "")
						{
							signID = reader["SignID"].ToString();
							string forHandshape = reader["forHandshape"].ToString();
							if (forHandshape != "" && forHandshape != "0")
							{
								break;
							}
						}
					}
				}
				// An empty signID means no matching row had an empty Handshape, and the result
				// stays null.
				if (signID != "")
				{
					Command.CommandText = "Select * From Spelling Where SignID=" + signID + ";";
					using (SQLiteDataReader reader = Command.ExecuteReader())
					{
						while (reader.Read())
						{
							string sss = reader["SSS"].ToString();
							Symbol hand = new Symbol(gloss, sss);
							// The first symbol in the spelling that IsHand accepts for both hands
							// is the one returned.
							if (hand.IsHand(Symbol.WhichHand.HAND_BOTH))
							{
								symbol = hand;
								break;
							}
						}
					}
				}
			}
			catch (System.Exception) { }
			return symbol;
		}

		/// <summary>
		/// Generate a SQL query string to look for the sign having a specifed gloss
		/// </summary>
		/// <param name="gloss">Gloss name</param>
		/// <returns>SQL query string </returns>
		private static string GlossQuery(string gloss)
		{
			SplitGlossIntoNameAndTag(gloss, out string name, out string tag);
			if(!string.IsNullOrEmpty(tag))
			{
				// Values are placed inside quoted SQL literals, so single quotes are doubled by
				// EscapeQuote first.
				return string.Format("SELECT * FROM Signs WHERE Gloss='{0}' AND Tag='{1}'", EscapeQuote(name), EscapeQuote(tag));
			}
			else
			{
				// Without a tag, only rows whose Tag is NULL or empty match, so tagged variants of
				// the same name are excluded.
				return string.Format("SELECT * FROM Signs WHERE Gloss='{0}' AND (Tag IS NULL OR Tag='')", EscapeQuote(name));
			}
		}

        // Split the gloss into name and tag
        // The function will check if the last character is one of the circled numbers (note that they do not have spaces between names and tags).
        // The function will also check for an underscore.
        // Since tags usually appear at the end of names, the function will give preference to the circled numbers.
        /// <summary>
		/// Split the gloss into its name and tag parts
		/// </summary>
		/// <param name="gloss">Input gloss</param>
		/// <param name="name">Gloss name</param>
		/// <param name="tag">Gloss tag</param>
		public static void SplitGlossIntoNameAndTag(string gloss, out string name, out string tag)
        {
			// By default the whole gloss is the name and the tag is empty; an empty gloss returns
			// that way.
			name = gloss;
			tag = "";
			if (gloss.Length == 0)
			{
				return;
			}
			// A trailing circled number wins over an underscore. For example, "会う②" gives name
			// "会う" and tag "②".
			if ("①②③④⑤⑥⑦⑧⑨".Contains(gloss.Substring(gloss.Length - 1)))
			{
				name = gloss.Substring(0, gloss.Length - 1);
				tag = gloss.Substring(gloss.Length - 1);
				return;
			}
			int i = gloss.IndexOf('_');
			// Only the first underscore splits. "ab_c" gives "ab" and "c", while "a_b" and "abc_"
			// stay whole.
			if (i > 1 && i < gloss.Length - 1)
			{	// _ cannot appear at or before the second char or at or after the last char)
				name = gloss.Substring(0, i);
				tag = gloss.Substring(i + 1);
			}
		}

        /// <summary>
        /// Returns the list of sign ids of the constituents in a compound sign
        /// </summary>
        /// <param name="compoundID">SignID of the compound sign</param>
        /// <returns>List of sign ids of the constituents</returns>
		public static List<int> GetConstituentIDs(int compoundID)
        {
			List<int> result = new List<int>();
			Command.CommandText = "SELECT ConstituentID FROM Compounds WHERE CompoundID=" + compoundID.ToString()+" ORDER BY ComponentOrder";
			using (SQLiteDataReader reader = Command.ExecuteReader())
			{
				while (reader.Read())
				{
					// A value that fails to parse is added as 0 rather than skipped.
					_ = int.TryParse(reader[0].ToString(), out int signID);
					result.Add(signID);
				}
			}
			return result;
        }

        /// <summary>
        /// Get the SignTableEntry for a given SignID
        /// </summary>
        /// <param name="signID">The SignID</param>
        /// <returns>The corresponding SignTableEntry</returns>
        public static SignTableEntry GetSignTableEntry(int signID)
		{
            // When no row exists, the result keeps the given signID and an empty gloss; its other
            // fields stay at their defaults.
            SignTableEntry result = new SignTableEntry() { signID = signID, gloss = "" };
            Command.CommandText = "SELECT * FROM Signs WHERE signID=" + signID.ToString();
			using (SQLiteDataReader reader = Command.ExecuteReader())
			{
				if (reader.Read())
				{
					result.inflectionType = int.Parse(reader["InflectionType"].ToString());
					result.width = int.Parse(reader["Width"].ToString());
					result.height = int.Parse(reader["Height"].ToString());
					result.handshape = reader["Handshape"].ToString();
					result.dHandshape = reader["dHandshape"].ToString();
					result.position = reader["Position"].ToString();
					result.src = reader["Src"].ToString();
					result.dest = reader["Dest"].ToString();
					result.modifier = reader["Modifier"].ToString();
					result.nms = reader["NMS"].ToString();
					result.yomi = reader["Yomi"].ToString();
					result.gloss = reader["Gloss"].ToString();
					result.tag = reader["Tag"].ToString();
					result.isCompound = (reader["IsCompound"].ToString() == "True");
				}
			}
			return result;
        }

        /// <summary>
        /// Double in strings with a single quote mark.
        /// </summary>
        /// <param name="str">String to process</param>
        /// <returns>Escaped string</returns>
        public static string EscapeQuote(string str)
        {
            // Throws on null input.
            return str.Replace("'", "''");
        }
    }
}
