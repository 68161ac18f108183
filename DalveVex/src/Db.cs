/*
 * Keeps a sign dictionary in an SQLite file. Signs go in Signs, symbol layouts in Spelling,
 * meanings in Translation, compound parts in Compounds, and symbol sizes in SymbolSize. At startup
 * ReadTablesInBackground loads Signs into an in-memory DataSet at once and Spelling on a
 * background thread. Lookups such as GetDbSigns, GetSpelling, GetMaxSignID and IsCompound then
 * filter those cached DataTables with DataTable.Select. The write methods open a fresh connection
 * built from DbPath and run one transaction. After a successful commit they patch the cached
 * tables, and most of them also reset SignFinder.DictSigns. Failures are mostly shown in message
 * boxes rather than thrown, so callers get null, false or partial lists instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;               // System.Data.SQLite.dll
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace DalveVex
{
    /// <summary>
    /// All state is static and shared across the application. DbPath must be set before any method
    /// that builds a connection string. ReadTablesInBackground must run before any method that
    /// reads _signTable or _spellingTable.
    /// </summary>
    internal class Db
    {
        /// <summary>
        /// Source for ConnectionString. Changing it redirects every later connection, but it does
        /// not reload tables already cached from the previous file.
        /// </summary>
        static string _dbPath;
        static bool _useAltDict;

        /// <summary>
        /// These names label the DataTables inside _swDataSet. SignTable is also the key used to
        /// fetch the filled table back out of a DataSet after Fill.
        /// </summary>
        const string SignTable = "Signs";
        const string SpellingTable = "Spelling";
        const string TranslationTable = "Translation";
        const string SignIDField = "SignID";
        const string JapaneseField = "Japanese";
        const string StdGlossField = "StdGloss";
        const string SubIDField = "SubID";
        const string SSSField = "SSS";
        const string PosXField = "pos_x";
        const string PosYField = "pos_y";
        const string HandField = "hand";

        /// <summary>
        /// Every member is static, so the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private Db() { }

#region Properties
        /// <summary>
        /// Read on every call to ConnectionString. Setting it also decides which file AddNewFields
        /// treats as the editing database when it shows notices.
        /// </summary>
        public static string DbPath { get { return _dbPath; } set { _dbPath = value; } }
        public static bool UseAltDict { get { return _useAltDict; } set { _useAltDict = value; } }
#endregion

#region Reading
        /// <summary>
        /// The only connection shared between calls. Just the initial table load uses it; every
        /// other method opens and closes its own connection.
        /// </summary>
        static SQLiteConnection _connection;
        /// <summary>
        /// _signTable and _spellingTable are the caches behind the Select-based lookups. Both point
        /// into _swDataSet and are replaced whenever the matching Read method runs.
        /// </summary>
        static DataTable _signTable;
        static DataTable _spellingTable;
        static DataSet _swDataSet;
        /// <summary>
        /// The adapters are kept in fields after Fill, though no method here reuses them for
        /// updates. Cache changes are written back by hand-built SQL, not through the adapters.
        /// </summary>
        static SQLiteDataAdapter _signDataAdapter;
        static SQLiteDataAdapter _spellingDataAdapter;

        /// <summary>
        /// Opens the shared _connection on the file named by DbPath.
        /// </summary>
        private static void Open()
        {
            Open(_dbPath);
        }

        /// <summary>
        /// Failures are reported to the user and not thrown, so callers must cope with _connection
        /// being null or not open.
        /// </summary>
        private static void Open(string database)
        {
            // A missing file returns before _connection is assigned, so whatever it held before is
            // left in place.
            if (!File.Exists(database))
            {
                MessageBox.Show("Cannot find SW database file:" + database, Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                // If the constructor succeeds but Open throws, _connection holds a connection
                // object that is not open rather than null.
                _connection = new SQLiteConnection(GetConnectionString(database));
                _connection.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Connection to the SW database failed\n" + ex.Message, Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns as soon as Signs is cached, so sign searches can start while Spelling is still
        /// loading on the worker thread.
        /// </summary>
        public static void ReadTablesInBackground()
        {
            // Open leaves _connection unset if the file is missing or the connection fails, and
            // ReadSignTable would then fail on it.
            Open();                 // this sets _connection
            ReadSignTable();
            // The background loader below runs ReadSpellingTable on this same _connection after it
            // has been closed. The adapter's Fill can open a closed connection on its own and
            // close it again, so the spelling table still loads.
            Close();                // so this must be after ReadSignTable()
            // _spellingTable stays null until this thread finishes. Spelling lookups that run
            // before then fail on the null table.
            Thread loader = new Thread(ReadSpellingTable);
            // A background thread does not keep the process alive, so closing the main window ends
            // the load if it is still running.
            loader.IsBackground = true;
            loader.Start();
        }

        /// <summary>
        /// Each call creates a new DataSet. Until ReadSpellingTable runs again, _spellingTable
        /// keeps pointing at the Spelling table from the previous DataSet.
        /// </summary>
        public static void ReadSignTable()
        {
            // Select * copies every column, including the ones AddNewFields adds. Later cache
            // reads such as row["IsCompound"] and row["Tag"] depend on those columns being
            // present.
            _signDataAdapter = new SQLiteDataAdapter("Select * From Signs", _connection);
            _swDataSet = new DataSet();
            // The Signs and Spelling tables share one DataSet, so ReadSpellingTable must run after
            // this line has created _swDataSet.
            _signDataAdapter.Fill(_swDataSet, SignTable);
            // Fill names the table SignTable, so this fetches the same table Fill just created and
            // populated.
            _signTable = _swDataSet.Tables[SignTable];
        }

        /// <summary>
        /// Fill adds Spelling into the DataSet that ReadSignTable created. The rows keep the
        /// database's order, so callers sort by SubID when they Select.
        /// </summary>
        public static void ReadSpellingTable()
        {
            _spellingDataAdapter = new SQLiteDataAdapter("Select * From Spelling", _connection);
            _spellingDataAdapter.Fill(_swDataSet, SpellingTable);
            _spellingTable = _swDataSet.Tables[SpellingTable];
        }

        /// <summary>
        /// Requires _connection to have been set by Open. The object is closed but kept, so a later
        /// Fill on it can reopen it.
        /// </summary>
        public static void Close()
        {
            _connection.Close();
        }
        //
        // Functions for multi-connection, multi-thread environment
        //
        public static string ConnectionString { get { return "Data Source=" + _dbPath + "; Version=3;"; } }

        /// <summary>
        /// Builds the same format as ConnectionString for any path. For example, "dict.db" gives
        /// "Data Source=dict.db; Version=3;".
        /// </summary>
        static string GetConnectionString(string dbpath)
        {
            return "Data Source=" + dbpath + "; Version=3;";
        }

        // open the editing database
        public static SQLiteConnection Connect()
        {
            // Returns null only when the constructor throws. If Open throws, the returned object
            // exists but is not open, so a null check alone does not prove the connection works.
            SQLiteConnection connection = null;
            try
            {
                connection = new SQLiteConnection(ConnectionString);
                connection.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return connection;
        }

        // open the databse specified by the argument
        public static SQLiteConnection Connect(string dbpath)
        {
            // Same contract as Connect(): null only when construction fails, an unopened object
            // when only Open fails. The caller owns the result and should pass it to
            // Close(SQLiteConnection).
            SQLiteConnection connection = null;
            try
            {
                connection = new SQLiteConnection(GetConnectionString(dbpath));
                connection.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return connection;
        }

        /// <summary>
        /// Disposes the connection as well as closing it, so the object cannot be reopened
        /// afterwards.
        /// </summary>
        public static void Close(SQLiteConnection con)
        {
            con.Close();
            con.Dispose();
        }

        /// <summary>
        /// Only checks that the file exists, not that it is a readable SQLite database with the
        /// expected tables.
        /// </summary>
        public static bool ExistsDict()
        {
            return File.Exists(_dbPath);
        }

        /// <summary>
        /// Upgrades the editing database. Because the path equals _dbPath, the per-column notices
        /// are shown.
        /// </summary>
        public static void AddNewFields()
        {
            AddNewFields(_dbPath);
        }

        /// <summary>
        /// Upgrades an older Signs table in place by adding CreationTime, ModificationTime, Tag and
        /// IsCompound. When Tag is added, circled-digit suffixes are moved out of Gloss into Tag.
        /// </summary>
        public static void AddNewFields(string databasePath)
        {
            // Each entry is a column name and its SQL type clause. Tag comes after CreationTime
            // and ModificationTime, and its gloss transfer runs in the same pass that adds Tag.
            string[][] fields ={
                new string[]{"CreationTime", "INTEGER"},
                new string[]{"ModificationTime", "INTEGER"},
                new string[]{"Tag", "TEXT"},
                new string[]{"IsCompound", "BOOLEAN DEFAULT 0"},
                                 };

            // This connection is separate from the cache. A _signTable loaded before the upgrade
            // lacks the new columns until ReadSignTable runs again.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString(databasePath)))
            {
                connection.Open();
                SQLiteCommand cmd = connection.CreateCommand();
                bool exists = false;
                
                cmd.CommandText = "PRAGMA table_info(Signs);";
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    // Counts how many of the wanted columns already exist. With all four present,
                    // existing reaches 4, equal to fields.Length, and the upgrade is skipped. With
                    // only CreationTime and ModificationTime present it stops at 2, so the ALTER
                    // loop runs.
                    int existing = 0;
                    while ((reader.Read()))
                    {
                        string fldname = reader[1].ToString();
                        foreach (var nm in fields)
                        {
                            // if this is the last field, conclude the table has already been upgraded
                            if (nm[0] == fldname)
                            {
                                existing++;
                                // Upgraded means every column in fields is already present in
                                // Signs. If only some are present, the loop below runs again, and
                                // the empty catch swallows the ALTER TABLE error for each column
                                // that already exists.
                                if (existing == fields.Length) { exists = true; break; }
                            }
                        }
                    }
                }
                // Already upgraded, so nothing is altered and no notice appears.
                if (exists)
                {
                    cmd.Dispose();
                    return;
                }
                
                // add necessary fields to Signs table
                foreach (var nm in fields)
                {
                    try
                    {
                        // SQLite adds each column on its own, so one failing column does not stop
                        // the others. The Tag transfer runs only in the pass that actually added
                        // Tag, so the split is never applied twice.
                        cmd.CommandText = "ALTER TABLE Signs ADD COLUMN " + nm[0] + " " + nm[1];
                        // A duplicate column makes ExecuteNonQuery throw. Control jumps to the
                        // empty catch, skipping the notice and, for Tag, the gloss transfer.
                        cmd.ExecuteNonQuery();
                        // The notice is shown only for the editing database, so upgrading another
                        // file through the path overload stays silent.
                        if (databasePath == _dbPath)
                            MessageBox.Show(Properties.Resources.FieldAdded + " Signs." + nm[0], Application.ProductName,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);

                        // transfer added Tag
                        if (nm[0] == "Tag")
                        {
                            // Three parallel lists filled at the same index for each split row:
                            // the SignID, the gloss before the digit, and the tag from the digit
                            // on.
                            List<int> idsWithTag = new List<int>();
                            List<string> tagsAdded = new List<string>();
                            List<string> normalizedGloss = new List<string>();

                        // Only rows without a StdGloss are split. Rows that have a StdGloss keep
                        // their Gloss as it is.
                        cmd.CommandText = "SELECT SignID,Gloss FROM Signs WHERE StdGloss IS NULL OR StdGloss=''";
                            // The reader is fully read and disposed before the UPDATE loop. The
                            // same cmd object is reused for those statements, and a command cannot
                            // run while its reader is still open.
                            using (SQLiteDataReader reader = cmd.ExecuteReader())
                            {
                                // Only ① through ⑨ start a tag. A gloss whose only circled number
                                // is ⑩ or higher is left unsplit.
                                char[] tagStartChars = { '①', '②', '③', '④', '⑤', '⑥', '⑦', '⑧', '⑨' };
                            while (reader.Read())
                                {
                                    string gloss = reader["Gloss"].ToString();
                                    // IndexOfAny finds the first circled digit. In "走る②③" the
                                    // split happens at ② and the tag is "②③".
                                    int tagIndex = gloss.IndexOfAny(tagStartChars);
                                    if (tagIndex >= 0)
                                    {
                                        string name = gloss.Substring(0, tagIndex);
                                        // The circled digit and everything after it become the
                                        // Tag; the text before it becomes the Gloss. For example,
                                        // "走る②" gives Gloss "走る" and Tag "②".
                                        string tag = gloss.Substring(tagIndex);
                                        // SignID goes through int.Parse. A non-numeric value
                                        // throws into the outer empty catch, and none of the
                                        // collected rows are rewritten.
                                        int id = int.Parse(reader["SignID"].ToString());
                                        idsWithTag.Add(id);
                                        normalizedGloss.Add(name);
                                        tagsAdded.Add(tag);
                                    }
                                }
                            }
                            // All Gloss and Tag rewrites commit together, so a failure leaves no
                            // half-split rows.
                            using (SQLiteTransaction transaction = connection.BeginTransaction())
                            {
                                // The loop updates one row per entry collected above. With no
                                // split rows it runs zero times and the empty transaction just
                                // commits.
                                for (int i = 0; i < idsWithTag.Count; i++)
                                {
                                    // Gloss and tag are quoted with EscapeQuote, so a gloss such
                                    // as "it's" stays inside the string literal. The SignID is a
                                    // parsed int and needs no quoting.
                                    cmd.CommandText = "UPDATE Signs SET Gloss='" + EscapeQuote(normalizedGloss[i]) + "', Tag='" + EscapeQuote(tagsAdded[i]) + "'  WHERE SignID=" + idsWithTag[i].ToString();
                                    cmd.ExecuteNonQuery();
                                }
                                transaction.Commit();
                            }
                        }
                    }
                    catch { }
                }
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Opens its own connection on DbPath and closes it when the using block ends.
        /// </summary>
        public static void CreateTranslationTable()
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                CreateTranslationTable(connection);
            }
        }

        /// <summary>
        /// Uses the caller's open connection and leaves it open. The caller owns it.
        /// </summary>
        public static void CreateTranslationTable(SQLiteConnection conn)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            try
            {
                // IF NOT EXISTS makes repeated calls no-ops and leaves an existing Translation
                // table and its schema as they are. Any other error is swallowed by the empty
                // catch.
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS Translation (SignID INTEGER PRIMARY KEY, Japanese TEXT)";
                cmd.ExecuteNonQuery();
            }
            catch { }
            cmd.Dispose();
        }

        /// <summary>
        /// Same pattern as CreateTranslationTable: a private connection that is closed by the using
        /// block.
        /// </summary>
        public static void CreateCompoundTable()
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                CreateCompoundTable(connection);
            }
        }

        /// <summary>
        /// Each compound has one row per constituent, keyed by CompoundID and ComponentOrder
        /// starting at 1. Writing the same order twice for one compound violates the key.
        /// </summary>
        public static void CreateCompoundTable(SQLiteConnection conn)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            try
            {
                // The key on (CompoundID, ComponentOrder) lets one sign appear several times in a
                // compound, as long as each occurrence has its own order number.
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS Compounds (CompoundID INTEGER, ConstituentID INTEGER, ComponentOrder INTEGER, Gloss TEXT, PRIMARY KEY(CompoundID, ComponentOrder))";
                cmd.ExecuteNonQuery();
            }
            catch { }
            cmd.Dispose();
        }
#endregion
#region Search Sign
        /// <summary>
        /// Searches the cached Signs table, so ReadSignTable must have run first.
        /// </summary>
        public static List<DBSign> GetDbSigns(DBSign queryDbsign)
        {
            return GetDbSigns(queryDbsign, _signTable);
        }

        // (Cached) Sign list from database based on the search condition in queryDbsign.
        // queryDbsign.IsForHandshape is only used in the handshape dialog, to specify if only
        // the 'for handshape' signs are to be returned.
        public static List<DBSign> GetDbSigns(DBSign queryDbsign, DataTable signTable)
        {
            List<DBSign> dblist = new List<DBSign>();
            string condition = "";
            bool queryByFields = false;
            string gloss = queryDbsign.Gloss;
            string tag = queryDbsign.Tag;
            // Three modes. A positive SignId matches by ID. A Gloss containing * or % runs a LIKE
            // search on Gloss or Yomi. Anything else is an exact match on Gloss, Tag and the five
            // shape fields.
            if(queryDbsign.SignId > 0)
                condition = "SignID=" + queryDbsign.SignId;
            else if (queryDbsign.Gloss.Contains("*") || queryDbsign.Gloss.Contains("%"))
            {
                // use gloss only for search if it contains wildcard characters
                queryDbsign.Gloss = queryDbsign.Gloss.Replace('*', '%');
                // The caller's queryDbsign.Gloss is changed in place. For example, "走*" becomes
                // "走%", which matches any Gloss or Yomi starting with 走. The local gloss still
                // holds the value from before the replacement.
                condition = "Gloss LIKE '" + queryDbsign.Gloss + "' OR Yomi LIKE '" + queryDbsign.Gloss + "'";
            }
            else
            {
                // Field mode: later matches must also pass the exact Gloss and Tag string check in
                // the row loop.
                queryByFields = true;
                // split gloss and tag if tag is empty
                if (string.IsNullOrEmpty(tag)){
                    // When the caller gives no Tag, it is taken from the Gloss, so "走る②" searches
                    // Gloss "走る" with Tag "②".
                    DBSign.SplitGlossIntoNameAndTag(queryDbsign.Gloss, out gloss, out tag);
                }
                // Empty shape fields become "(field='' OR field IS NULL)" through MakeCondition.
                // Position is bracketed to keep it from being read as a keyword in the filter
                // expression.
                condition = "Gloss='" + gloss + "'  AND " + MakeCondition("Tag", tag)
                    + " And " + MakeCondition("Handshape", queryDbsign.Handshape) + " And " + MakeCondition("[Position]", queryDbsign.Position)
                    + " And " + MakeCondition("Src", queryDbsign.Src) + " And " + MakeCondition("Dest", queryDbsign.Dest) + " And " + MakeCondition("Modifier", queryDbsign.Mod);
            }
            // The handshape filter is appended in all three modes, so an ID search can also be
            // limited to flagged signs.
            if (queryDbsign.IsForHandshape)
            {
                condition += " AND forHandshape <> 0";
            }
            try
            {
                // Select parses the condition text. A filter syntax error throws into the catch
                // below, which shows the message and returns whatever was collected before it.
                foreach(DataRow row in signTable.Select(condition))
                {
                    // DataTable.Select comparisons can follow the table's case and width settings.
                    // This exact string check keeps only true matches in field mode.
                    if (queryByFields && (row["Gloss"].ToString() != gloss || row["Tag"].ToString() != tag))
                        continue;
                    DBSign dbsign = new DBSign();
                    // SignID is parsed with int.Parse, so a non-numeric cell ends the whole search
                    // through the catch.
                    dbsign.SignId = int.Parse(row[SignIDField].ToString());
                    dbsign.Gloss = row["Gloss"].ToString();
                    dbsign.Tag = row["Tag"].ToString();
                    dbsign.Handshape = row["Handshape"].ToString();
                    dbsign.Position = row["Position"].ToString();
                    dbsign.Src = row["Src"].ToString();
                    dbsign.Dest = row["Dest"].ToString();
                    dbsign.Mod = row["Modifier"].ToString();
                    dbsign.Comment = row["Comment"].ToString();
                    dbsign.Yomi = row["Yomi"].ToString();
                    dbsign.StdGloss = row[StdGlossField].ToString();
                    // A sign with no reading falls back to its Gloss, so Yomi is never empty for a
                    // sign that has a Gloss.
                    if (String.IsNullOrEmpty(dbsign.Yomi))
                        dbsign.Yomi = dbsign.Gloss;
                    // Width and Height use int.Parse. An empty or NULL cell throws, and the search
                    // stops with the matches found so far.
                    dbsign.Width = int.Parse(row["Width"].ToString());
                    dbsign.Height = int.Parse(row["Height"].ToString());
                    long time;
                    // TryParse leaves CreationTime and ModificationTime at their defaults when the
                    // cell is NULL, as it is for rows that predate AddNewFields.
                    if (long.TryParse(row["CreationTime"].ToString(), out time))
                        dbsign.CreationTime = time;
                    if (long.TryParse(row["ModificationTime"].ToString(), out time))
                        dbsign.ModificationTime = time;
                    dbsign.JjsText = dbsign.ToString(TagStyle.Default);
                    int infltype;
                    if (int.TryParse(row["InflectionType"].ToString(), out infltype))
                        dbsign.InflectionType = infltype;
                    if (int.TryParse(row["ModificationType"].ToString(), out infltype))
                        dbsign.ModificationType = infltype;
                    // The IsCompound cell is compared with the text of a boolean true. Any other
                    // value, including NULL, counts as not compound.
                    bool iscompound = row["IsCompound"].ToString() == "True";
                    dbsign.IsCompound = iscompound;
                    if (iscompound)
                    {
                        // Constituents are read from the database through GetConstituentIDs and
                        // GetDbSign(int), not from the cache. Each one opens its own connection,
                        // so every compound hit adds queries.
                        dbsign.ConstituentIDs = GetConstituentIDs(dbsign.SignId);
                        dbsign.Constituents = new List<DBSign>();
                        foreach (int cid in dbsign.ConstituentIDs)
                        {
                            dbsign.Constituents.Add(GetDbSign(cid));
                        }
                    }
                    var forhand = row["forHandshape"].ToString();
                    // An empty cell or "0" counts as not for handshape. Any other text, such as
                    // "1", counts as for handshape.
                    dbsign.IsForHandshape = String.IsNullOrEmpty(forhand) || forhand=="0" ? false : true;
                    // Signs flagged for handshape are left out unless the query asks for them.
                    // When it does, the filter above already limits the results to flagged signs.
                    if (!queryDbsign.IsForHandshape && dbsign.IsForHandshape)
                        continue;

                    dblist.Add(dbsign);
                }
                // additional search by meaning
                if (!queryByFields && gloss != "*")
                {
                    // Wildcards are stripped for an exact meaning match. For example, "走%" looks
                    // up the meaning "走", and "%" alone leaves an empty string, which skips the
                    // lookup.
                    gloss = gloss.Replace("%", "");
                    if(gloss.Length > 0)
                    {
                        using (SQLiteConnection connection = Db.Connect())
                        {
                            using (SQLiteCommand command = connection.CreateCommand())
                            {
                                // Matching is exact equality on Translation.Japanese, with results
                                // ordered by reading. The database is queried directly, so this
                                // part does not depend on the cache.
                                command.CommandText = "SELECT * FROM Signs WHERE SignID in (SELECT SignID FROM Translation WHERE Japanese=@1) ORDER BY Yomi";
                                command.Parameters.Add("@1", DbType.String);
                                command.Parameters[0].Value = gloss;
                                using (SQLiteDataReader reader = command.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        int id;
                                        int.TryParse(reader[SignIDField].ToString(), out id);
                                        bool exists = false;
                                        // Linear scan of the results so far. A sign already found
                                        // by gloss is not added twice.
                                        foreach(DBSign db in dblist)
                                        {
                                            if(db.SignId == id){
                                                exists = true;
                                                break;
                                            }
                                        }
                                        if (!exists)
                                        {
                                            // Signs found only by meaning carry fewer fields than
                                            // cache hits: no Handshape, Position, Src, Dest,
                                            // Modifier, StdGloss, Width, Height or constituents.
                                            // The handshape filter is not applied to them either.
                                            DBSign dbsign = new DBSign();
                                            dbsign.SignId = id;
                                            dbsign.Gloss = reader["Gloss"].ToString();
                                            dbsign.Tag = reader["Tag"].ToString();
                                            dbsign.IsCompound = reader["IsCompound"].ToString() == "True";
                                            dbsign.Comment = reader["Comment"].ToString();
                                            dbsign.Yomi = reader["Yomi"].ToString();
                                            if (String.IsNullOrEmpty(dbsign.Yomi))
                                                dbsign.Yomi = dbsign.Gloss;
                                            dbsign.JjsText = dbsign.ToString(TagStyle.Default);
                                            long time;
                                            if (long.TryParse(reader["CreationTime"].ToString(), out time))
                                                dbsign.CreationTime = time;
                                            if (long.TryParse(reader["ModificationTime"].ToString(), out time))
                                                dbsign.ModificationTime = time;
                                            dblist.Add(dbsign);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A plain message box with the exception text. The partial dblist is still
                // returned.
                MessageBox.Show(ex.Message);
            }
            return dblist;
        }

        /// <summary>
        /// An empty or null value matches both '' and NULL, because either can be stored for a
        /// missing field.
        /// </summary>
        private static string MakeCondition(string field, string value)
        {
            // For example, ("Tag","②") gives "Tag='②'", and ("Tag","") gives "(Tag='' OR Tag IS
            // NULL)". A null value passes through EscapeQuote, and the line below then replaces
            // the result.
            string condition = field + "='" + EscapeQuote(value) + "'";
            if (string.IsNullOrEmpty(value))
                condition = "(" + field + "='' OR " + field + " IS NULL)";
            return condition;
        }

        // Make a DBSign object for the data row sepcified by the argument
        public static DBSign GetDbSign(DataRow row)
        {
            // Returns null for a null row. Unlike GetDbSigns, this does not load constituents for
            // compounds and does not skip handshape-flagged signs.
            DBSign dbsign = null;
            if (row != null)
            {
                dbsign = new DBSign();
                dbsign.SignId = int.Parse(row[SignIDField].ToString());
                dbsign.Gloss = row["Gloss"].ToString();
                dbsign.Tag = row["Tag"].ToString();
                dbsign.IsCompound = row["IsCompound"].ToString() == "True";
                dbsign.Handshape = row["Handshape"].ToString();
                dbsign.Position = row["Position"].ToString();
                dbsign.Src = row["Src"].ToString();
                dbsign.Dest = row["Dest"].ToString();
                dbsign.Mod = row["Modifier"].ToString();
                dbsign.Comment = row["Comment"].ToString();
                dbsign.Yomi = row["Yomi"].ToString();
                dbsign.StdGloss = row[StdGlossField].ToString();
                if (String.IsNullOrEmpty(dbsign.Yomi))
                    dbsign.Yomi = dbsign.Gloss;
                // int.Parse on Width and Height throws for NULL or empty cells. This overload has
                // no catch, so the exception reaches the caller.
                dbsign.Width = int.Parse(row["Width"].ToString());
                dbsign.Height = int.Parse(row["Height"].ToString());
                long time;
                if (long.TryParse(row["CreationTime"].ToString(), out time))
                    dbsign.CreationTime = time;
                if (long.TryParse(row["ModificationTime"].ToString(), out time))
                    dbsign.ModificationTime = time;
                dbsign.JjsText = dbsign.ToString(TagStyle.Default);
                int infltype;
                if (int.TryParse(row["InflectionType"].ToString(), out infltype))
                    dbsign.InflectionType = infltype;
                if (int.TryParse(row["ModificationType"].ToString(), out infltype))
                    dbsign.ModificationType = infltype;
                var forhand = row["forHandshape"].ToString();
                dbsign.IsForHandshape = String.IsNullOrEmpty(forhand) || forhand == "0" ? false : true;
            }
            return dbsign;
        }

        /// <summary>
        /// Reads one sign from the database, not the cache. Compound signs have their constituents
        /// loaded through the same connection.
        /// </summary>
        public static DBSign GetDbSign(int signID, SQLiteConnection connect)
        {
            string condition = "Select * From Signs Where SignID=" + signID;
            DBSign dbsign = null;
            try
            {
                // signID is an int, so concatenating it needs no quoting. A signID that matches
                // nothing gives an empty table rather than an error.
                SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(condition, connect);
                DataSet ds = new DataSet();
                dataAdapter.Fill(ds, SignTable);
                DataTable dt = ds.Tables[0];
                // A missing ID shows an information box and returns null, which callers such as
                // GetSign pass on.
                if (dt.Rows.Count == 0)
                {
                    MessageBox.Show("Sign with specified id not found: " + signID, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    dbsign = GetDbSign(dt.Rows[0]);
                }
                dt.Dispose();

                // check compound
                if (dbsign != null && dbsign.IsCompound)
                {
                    // Each constituent goes through this same method, so a constituent that is
                    // itself a compound loads its own parts in turn.
                    dbsign.ConstituentIDs = GetConstituentIDs(dbsign.SignId, connect);
                    dbsign.Constituents = new List<DBSign>();
                    foreach (int cid in dbsign.ConstituentIDs)
                    {
                        dbsign.Constituents.Add(GetDbSign(cid, connect));
                    }
                }
                
                ds.Dispose();
                dataAdapter.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return dbsign;
        }

        /// <summary>
        /// Opens a private connection for one lookup and closes it after the constituents are
        /// loaded.
        /// </summary>
        public static DBSign GetDbSign(int signID)
        {
            DBSign sign;
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                sign = GetDbSign(signID, connection);
            }
            return sign;
        }

        /// <summary>
        /// Works on the cached table. Rows marked with DataRow.Delete are excluded because Select
        /// returns current rows only.
        /// </summary>
        public static int GetMaxSignID()
        {
            // Returns -1 when the table is empty, so a new ID of max+1 starts at 0.
            DataRow[] rows = _signTable.Select(string.Empty, "SignID DESC");
            int maxid = -1;
            if (rows.Length > 0)
            {
                // If the top SignID does not parse, TryParse sets maxid to 0, not -1.
                int.TryParse(rows[0][SignIDField].ToString(), out maxid);
            }
            return maxid;
        }
        #endregion
#region Spelling
        // Get list of DbIswa with the condition in the argument.
        public static List<DbIswa> GetSpelling(DBSign queryDbsign)
        {
            List<DbIswa> iswaList = null;
            string condition = "";
            // A positive SignId wins. Otherwise all shape fields are matched exactly, with
            // Position unbracketed here.
            if (queryDbsign.SignId > 0)
                condition = "SignID=" + queryDbsign.SignId;
            else
            {
                condition = "Gloss='" + EscapeQuote(queryDbsign.Gloss) + "' AND " + MakeCondition("Tag", queryDbsign.Tag);
                condition += " And " + MakeCondition("Handshape", queryDbsign.Handshape) + " And " + MakeCondition("Position", queryDbsign.Position)
                    + " And " + MakeCondition("Src", queryDbsign.Src) + " And " + MakeCondition("Dest", queryDbsign.Dest) + " And " + MakeCondition("Modifier", queryDbsign.Mod);
                if (queryDbsign.IsForHandshape)
                {
                    condition += " AND forHandshape <> 0 ";
                }
            }
            try
            {
                // Selects from the cached Signs table. Only the first acceptable row is used, even
                // if several match.
                DataRow[] drs = _signTable.Select(condition);
                if (drs.Length > 0)
                {
                    int i = 0;
                        // Skips rows flagged for handshape when the query is not for handshape, and
                        // returns null when every row is flagged.
                        while (!queryDbsign.IsForHandshape && drs[i]["forHandshape"].ToString()=="1")
                        {
                            i++;
                            if (i >= drs.Length)
                                return iswaList;
                        }
                    // convert gloss into StdGloss if available
                    string stdGloss = drs[i]["stdGloss"].ToString();
                    // A sign with a StdGloss borrows another sign's spelling. For example,
                    // StdGloss "走る②" switches the search to Gloss "走る", Tag "②". The query object
                    // is updated to match. Only one step of redirection is followed.
                    if (stdGloss != "")
                    {
                        string stdName, stdTag;
                        DBSign.SplitGlossIntoNameAndTag(stdGloss, out stdName, out stdTag);
                        queryDbsign.Gloss = stdName;
                        queryDbsign.Tag = stdTag;

                        // The redirect matches only Gloss and Tag; shape fields are not
                        // constrained for the target sign.
                        condition = "Gloss='" + stdName + "' AND " + MakeCondition("Tag", stdTag);
                        drs = _signTable.Select(condition);
                        if (drs.Length > 0)
                        {
                            // check handshape shape flag
                            i = 0;
                                while (!queryDbsign.IsForHandshape && drs[i]["forHandshape"].ToString() == "1")
                                {
                                    i++;
                                    if (i >= drs.Length)
                                        return iswaList;
                                }
                        }
                        else
                            return iswaList;
                    }
                    // drs and i now point at the chosen sign, either the original or the StdGloss
                    // target.
                    int id = int.Parse(drs[i][SignIDField].ToString());
                    // Rows come back ordered by SubID, which keeps the symbols in the stored
                    // order.
                    drs = _spellingTable.Select("SignID = " + id, SubIDField);
                    // A sign with no Spelling rows shows an error box and returns null.
                    if (drs.Length <= 0)
                    {
                        MessageBox.Show("Spelling entry not found", Application.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        iswaList = new List<DbIswa>();
                        foreach (DataRow dr in drs)
                        {
                            DbIswa dbiswa = new DbIswa();
                            dbiswa.SignId = int.Parse(dr[SignIDField].ToString());
                            dbiswa.SubId = int.Parse(dr[SubIDField].ToString());
                            dbiswa.Sss = dr[SSSField].ToString();
                            dbiswa.PosX = int.Parse(dr[PosXField].ToString());
                            dbiswa.PosY = int.Parse(dr[PosYField].ToString());
                            // int.Parse on these columns throws for NULL cells. The catch then
                            // shows the error, and the list filled so far is still returned.
                            dbiswa.ChangeableHand = int.Parse(dr["changeableHand"].ToString());
                            dbiswa.TurnableArrow = int.Parse(dr["turnableArrow"].ToString());
                            dbiswa.ModifiableArrow = int.Parse(dr["modifiableArrow"].ToString());
                            dbiswa.Hand = int.Parse(dr["Hand"].ToString());
                            iswaList.Add(dbiswa);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return iswaList;
        }

        // returns sign ID for non-compound sign with StdGloss corresponding to the first argument
        public static int GetSpellingID(string stdGloss)
        {
            int id = 0;
            if (String.IsNullOrEmpty(stdGloss))
                return id;
            string gloss, tag;
            DBSign.SplitGlossIntoNameAndTag(stdGloss, out gloss, out tag);
            // Gloss and tag are put into the filter text unescaped, as split from stdGloss.
            string condition = "Gloss='" + gloss + "'";
            if (string.IsNullOrEmpty(tag))
            {
                condition += " AND (Tag IS NULL OR Tag='')";
            }
            else
            {
                condition += " AND Tag='" + tag + "'";
            }
            DataRow[] rows = _signTable.Select(condition);
            if (rows.Length > 0)
            {
                id = int.Parse(rows[0][SignIDField].ToString());
            }
            return id;
        }

        // returns DbIswa for non-compound sign with SignID equal to the first argument
        public static List<DbIswa> GetSpelling(int signID)
        {
            List<DbIswa> iswaList = null;
            DataRow[] drs = _spellingTable.Select("SignID=" + signID, SubIDField);
            if (drs.Length > 0)
            {
                iswaList = new List<DbIswa>();
                foreach (DataRow dr in drs)
                {
                    DbIswa dbiswa = new DbIswa();
                    dbiswa.SignId = signID;
                    dbiswa.SubId = int.Parse(dr[SubIDField].ToString());
                    dbiswa.Sss = dr[SSSField].ToString();
                    dbiswa.PosX = int.Parse(dr[PosXField].ToString());
                    dbiswa.PosY = int.Parse(dr[PosYField].ToString());
                    dbiswa.Hand = int.Parse(dr["Hand"].ToString());
                    dbiswa.ModifiableArrow = int.Parse(dr["ModifiableArrow"].ToString());
                    dbiswa.TurnableArrow = int.Parse(dr["TurnableArrow"].ToString());
                    iswaList.Add(dbiswa);
                }
            }
            return iswaList;
        }

        /// <summary>
        /// Reads straight from the database instead of the cache. Returns null when there are no
        /// rows.
        /// </summary>
        public static List<DbIswa> GetSpelling(int signID, SQLiteConnection connection)
        {
            List<DbIswa> iswaList = null;
            SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "Select * From Spelling Where SignID = " + signID +
                " Order By SubID";
            SQLiteDataReader reader = command.ExecuteReader();
            // The do-while processes the row already read by the if before advancing. An empty
            // result leaves iswaList null.
            if (reader.Read())
            {
                iswaList = new List<DbIswa>();
                do
                {
                    DbIswa dbiswa = new DbIswa();
                    dbiswa.SignId = signID;
                    dbiswa.SubId = int.Parse(reader[SubIDField].ToString());
                    dbiswa.Sign = reader["Sign"].ToString();
                    dbiswa.Sss = reader[SSSField].ToString();
                    dbiswa.PosX = int.Parse(reader[PosXField].ToString());
                    dbiswa.PosY = int.Parse(reader[PosYField].ToString());
                    dbiswa.Hand = int.Parse(reader["Hand"].ToString());
                    dbiswa.ChangeableHand = int.Parse(reader["changeableHand"].ToString());
                    dbiswa.ModifiableArrow = int.Parse(reader["ModifiableArrow"].ToString());
                    dbiswa.TurnableArrow = int.Parse(reader["TurnableArrow"].ToString());
                    iswaList.Add(dbiswa);
                } while (reader.Read());
            }
            reader.Close();
            reader.Dispose();
            command.Dispose();
            return iswaList;
        }
#endregion

#region Sign with spelling
        // returns sign with gloss and spelling
        public static Sign GetSign(int signID)
        {
            DBSign dbsign = GetDbSign(signID);
            List<DbIswa> dbiswa = GetSpelling(signID);
            return new Sign(dbsign, dbiswa);
        }

        // returns list of signs with indicated signIDs
        public static List<Sign> GetSigns(List<int> signIDs)
        {
            // Each ID opens its own connection through GetDbSign. The list keeps the input order
            // and can hold entries for IDs that were not found.
            List<Sign> signs = new List<Sign>();
            foreach(int id in signIDs)
            {
                signs.Add(GetSign(id));

            }
            return signs;
        }
#endregion

        // returns list of signs with indicated gloss
        public static List<Sign> GetSignsByGloss(string gloss)
        {
            return GetSigns(GetSignIDsByGloss(gloss));
        }

        // returns list of signs with descriptions including indicated keyword
        public static List<Sign> GetSignsByMeaning(string meaning, List<int> IDsExcluded)
        {
            List<int> ids = GetSignIDsByMeaning(meaning);
            ids.RemoveAll(id => IDsExcluded.Contains(id));
            return GetSigns(ids);
        }

        // returns true if sign is registered in database
        public static bool InsertSign(DBSign dbsign, List<DbIswa> spelling, bool copy)
        {
            bool updated = false;

            // In copy mode the timestamps already on dbsign are kept. Otherwise both are set to
            // the same current Unix time.
            if (!copy)
            {
                dbsign.CreationTime = UnixTime.Now;
                dbsign.ModificationTime = dbsign.CreationTime;
            }

            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                // The single transaction covers Signs, Spelling, Translation and Compounds, so a
                // failure in any step rolls back the whole insert.
                SQLiteTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                SQLiteCommand command = connection.CreateCommand();
                command.Connection = connection;
                command.Transaction = transaction;
                try
                {
                    // insert record for the sign
                    string query = "INSERT INTO Signs (SignID, Gloss, Tag, Yomi, HandShape, Position, Src, Dest, Modifier, " +
                        "Width, Height, InflectionType, ModificationType, Comment, forHandshape," +
                        "CreationTime, ModificationTime, IsCompound) VALUES (";
                    // Gloss and Yomi are bound as @1 and @2. The other text fields are escaped
                    // literals, and numbers are concatenated directly.
                    query += dbsign.SignId + ", @1, '" + EscapeQuote(dbsign.Tag) + "', @2, '" + EscapeQuote(dbsign.Handshape) + "', '" +
                        EscapeQuote(dbsign.Position) + "', '" + EscapeQuote(dbsign.Src) + "', '" + EscapeQuote(dbsign.Dest) + "', '" + EscapeQuote(dbsign.Mod) + "', " +
                        dbsign.Width + ", " + dbsign.Height + ", " + dbsign.InflectionType + ", " + dbsign.ModificationType
                        + ", '" + EscapeQuote(dbsign.Comment) + "', " + (dbsign.IsForHandshape ? 1 : 0) + ","
                        + dbsign.CreationTime + "," + dbsign.ModificationTime + ","
                        + (dbsign.IsCompound ? 1 : 0) + ")";
                    command.CommandText = query;
                    command.Parameters.Add("@1", DbType.String);
                    command.Parameters.Add("@2", DbType.String);
                    command.Parameters[0].Value = dbsign.Gloss;
                    command.Parameters[1].Value = dbsign.Yomi;
                    command.ExecuteNonQuery();
                    // Compound signs store no spelling rows; their symbols come from their
                    // constituents.
                    if (!dbsign.IsCompound && spelling != null)
                    {
                        // Existing Spelling rows for this ID are deleted before the new ones are
                        // inserted, so no older rows mix with the new spelling.
                        command.CommandText = "DELETE FROM Spelling WHERE SignID=" + dbsign.SignId;
                        command.ExecuteNonQuery();
                        foreach (DbIswa dbiswa in spelling)
                        {
                            query = "INSERT INTO Spelling (SignID, SubID, Sign, SSS, pos_x, pos_y, hand, " +
                                "changeableHand, turnableArrow, modifiableArrow) VALUES (";
                            query += dbsign.SignId + ", " + dbiswa.SubId + ", ";
                            query += "@1, '";
                            query += EscapeQuote(dbiswa.Sss) + "', ";
                            query += dbiswa.PosX + ", " + dbiswa.PosY + ", " +
                                dbiswa.Hand + ", " + dbiswa.ChangeableHand + ", " + dbiswa.TurnableArrow + ", " +
                                dbiswa.ModifiableArrow + ") ";
                            command.CommandText = query;
                            // The parameters of the Signs insert are cleared, so that this
                            // pass's @1 is the only one bound.
                            command.Parameters.Clear();
                            command.Parameters.Add("@1", DbType.String);
                            command.Parameters[0].Value = dbiswa.Sign;
                            command.ExecuteNonQuery();
                        }
                    }

                    // insert meanings to Translation table
                    command.CommandText = "DELETE FROM Translation WHERE SignID = " + dbsign.SignId;
                    command.ExecuteNonQuery();
                    // Meanings replace any earlier Translation rows for the ID. Each row gets a
                    // freshly bound @1.
                    foreach (string translation in dbsign.Meanings)
                    {
                        command.CommandText = "INSERT INTO Translation (SignID, Japanese) VALUES (" +
                            dbsign.SignId + ", @1) ";
                        command.Parameters.Clear();
                        command.Parameters.Add("@1", DbType.String);
                        command.Parameters[0].Value = translation;
                        command.ExecuteNonQuery();
                    }

                    // 複合語
                    if (dbsign.IsCompound && dbsign.Constituents!=null && dbsign.Constituents.Count > 1)
                    {
                        command.CommandText = "DELETE FROM Compounds WHERE CompoundID=" + dbsign.SignId;
                        command.ExecuteNonQuery();
                        int counter = 1;
                        foreach (DBSign cdb in dbsign.Constituents)
                        {
                            // The ID is cleared so that GetDbSigns matches the constituent by its
                            // fields and not by a stale ID. This changes the caller's constituent
                            // objects.
                            cdb.SignId = 0;
                            // Constituents are resolved through GetDbSigns, so they must already
                            // exist in the cached Signs table.
                            List<DBSign> cdblist = GetDbSigns(cdb);
                            if (cdblist.Count > 0)
                            {
                                // When several signs match, the first one is used. Constituents
                                // with no match are skipped, and the order numbers stay
                                // contiguous.
                                int constituentid = cdblist[0].SignId;
                                command.CommandText = "INSERT INTO Compounds (CompoundID, ConstituentID, ComponentOrder, Gloss) " +
                                    "VALUES (" + dbsign.SignId + "," + constituentid + "," + counter + ",'" + EscapeQuote(dbsign.Gloss) +"')";
                                counter++;
                                command.ExecuteNonQuery();
                            }
                        }
                    }

                    // Commit comes before the cache update, so the cache changes only after the
                    // database has accepted every statement.
                    transaction.Commit();

                    // re-cache
                    SignFinder.DictSigns = null;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Insertion error:" + ex.Message, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    try
                    {
                        // Rollback errors get their own box, and false is still returned.
                        transaction.Rollback();
                    }
                    catch (Exception ex2)
                    {
                        MessageBox.Show(ex2.Message);
                    }
                    return false;
                }
                finally
                {
                    // The finally block also runs after the return in the catch, so the connection
                    // is closed and the objects disposed on both paths.
                    connection.Close();
                    transaction.Dispose();
                    command.Dispose();
                }

            }
        
            // update in-memory database
            DataRow row = _signTable.NewRow();
            // Mirrors the inserted row into the cache. StdGloss is not set, so it stays null in
            // the cache.
            row[SignIDField] = dbsign.SignId;
            row["Gloss"] = dbsign.Gloss;
            row["Tag"] = dbsign.Tag;
            row["Yomi"] = dbsign.Yomi;
            row["Handshape"] = dbsign.Handshape;
            row["Position"] = dbsign.Position;
            row["Src"] = dbsign.Src;
            row["Dest"] = dbsign.Dest;
            row["Modifier"] = dbsign.Mod;
            row["Width"] = dbsign.Width;
            row["Height"] = dbsign.Height;
            row["InflectionType"] = dbsign.InflectionType;
            row["ModificationType"] = dbsign.ModificationType;
            row["Comment"] = dbsign.Comment;
            row["forHandshape"] = dbsign.IsForHandshape ? 1 : 0;
            row["CreationTime"] = dbsign.CreationTime;
            row["ModificationTime"] = dbsign.ModificationTime;
            // IsCompound is stored as 1 or 0 here; the DataTable column converts it to its own
            // type.
            row["IsCompound"] = dbsign.IsCompound ? 1 : 0;
            _signTable.Rows.Add(row);
            // Spelling is cached only for non-compound signs, matching what was written to the
            // database.
            if (!dbsign.IsCompound && spelling != null)
            {
                foreach (DbIswa dbiswa in spelling)
                {
                    row = _spellingTable.NewRow();
                    row[SignIDField] = dbsign.SignId;
                    row[SubIDField] = dbiswa.SubId;
                    row["Sign"] = dbiswa.Sign;
                    row[SSSField] = dbiswa.Sss;
                    row[PosXField] = dbiswa.PosX;
                    row[PosYField] = dbiswa.PosY;
                    row["Hand"] = dbiswa.Hand;
                    row["ChangeableHand"] = dbiswa.ChangeableHand;
                    row["TurnableArrow"] = dbiswa.TurnableArrow;
                    row["ModifiableArrow"] = dbiswa.ModifiableArrow;
                    _spellingTable.Rows.Add(row);
                }
            }
            // Reached only after a successful commit, since every failure path returns false
            // earlier.
            updated = true;

            return updated;
        }

        /// <summary>
        /// Returns true only after the commit and the cache removal both complete. Failures show a
        /// box and return false.
        /// </summary>
        public static bool DeleteSign(DBSign dbsign)
        {
            bool deleted = false;
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                SQLiteTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                SQLiteCommand command = connection.CreateCommand();
                command.Transaction = transaction;

                try
                {
                    // The Signs row is deleted first, inside the transaction, so a failure in a
                    // later delete rolls it back.
                    command.CommandText = "DELETE FROM Signs WHERE SignID = " + dbsign.SignId;
                    command.ExecuteNonQuery();
                    // A sign with a StdGloss has no spelling or meanings of its own to remove.
                    if (String.IsNullOrEmpty(dbsign.StdGloss))
                    {
                        command.CommandText = "DELETE FROM Spelling WHERE SignID = " + dbsign.SignId;
                        command.ExecuteNonQuery();
                        command.CommandText = "DELETE FROM Translation WHERE SignID=" + dbsign.SignId;
                        command.ExecuteNonQuery();
                    }

                    // 複合語
                    if (dbsign.IsCompound && dbsign.SignId > 0)
                    {
                        command.CommandText = "DELETE FROM Compounds WHERE CompoundID=" + dbsign.SignId;
                        command.ExecuteNonQuery();
                        
                    }
                    transaction.Commit();
                    // Delete marks the cached rows as deleted rather than removing them, and later
                    // Select calls skip them.
                    DataRow[] rows = _signTable.Select("SignID=" + dbsign.SignId);
                    foreach (DataRow row in rows)
                    {
                        row.Delete();
                        // The spelling cache is cleared under the same StdGloss rule as the
                        // database delete.
                        if (String.IsNullOrEmpty(dbsign.StdGloss))
                        {
                            DataRow[] rows2 = _spellingTable.Select("SignID=" + dbsign.SignId);
                            foreach (DataRow row2 in rows2)
                            {
                                row2.Delete();
                            }
                        }
                    }
                    deleted = true;

                    // re-cache
                    SignFinder.DictSigns = null;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Deletion error: " + ex.Message, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception ex2)
                    {
                        MessageBox.Show("Rollback error: " + ex2.Message);
                    }
                }
            }
            return deleted;
        }

        /// <summary>
        /// All spelling rows are inserted again after the old ones are deleted. When StdGloss is
        /// set, no delete runs, so the given spelling must be empty or the inserts can duplicate
        /// existing rows.
        /// </summary>
        public static bool UpdateSign(DBSign dbsign, List<DbIswa> spelling, bool copy)
        {
            bool updated = false;

            if (!copy)
            {
                // In copy mode the incoming ModificationTime is kept; otherwise it becomes the
                // current Unix time.
                dbsign.ModificationTime = UnixTime.Now;
            }

            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                SQLiteTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                SQLiteCommand command = connection.CreateCommand();
                command.Transaction = transaction;

                try
                {
                    // update Signs table
                    string query = "UPDATE Signs SET Gloss=@1, Tag='" + EscapeQuote(dbsign.Tag) + "', StdGloss='', Yomi='" 
                        + EscapeQuote(dbsign.Yomi) + "', HandShape='" + EscapeQuote(dbsign.Handshape)
                        + "', [Position]='" + EscapeQuote(dbsign.Position) + "', Src='" + EscapeQuote(dbsign.Src) + "', Dest='" + EscapeQuote(dbsign.Dest)
                        + "', Modifier='" + EscapeQuote(dbsign.Mod) + "', Width=" + dbsign.Width + ", Height=" + dbsign.Height +
                        ", InflectionType=" + dbsign.InflectionType + ", ModificationType=" + dbsign.ModificationType
                        + ", Comment='" + EscapeQuote(dbsign.Comment) + "', forHandshape=" + (dbsign.IsForHandshape?1:0)
                        + ", ModificationTime=" + dbsign.ModificationTime
                        + " WHERE SignID=" + dbsign.SignId;
                    // The statement always writes StdGloss as empty, so after an update the sign
                    // stands alone rather than pointing at another sign.
                    command.CommandText = query;
                    command.Parameters.Add("@1", DbType.String);
                    command.Parameters[0].Value = dbsign.Gloss;
                    // Prepare compiles the statement with @1 bound before it runs.
                    command.Prepare();
                    command.ExecuteNonQuery();

                    // update gloss
                    {
                        // The delete depends on the caller's dbsign.StdGloss, not on the value
                        // just written, which is always empty.
                        if (dbsign.StdGloss == null || dbsign.StdGloss == "")
                        {
                            command.CommandText = "DELETE FROM Spelling WHERE SignID = " + dbsign.SignId;
                            command.ExecuteNonQuery();
                        }

                        // spelling must not be null; foreach on null throws and the whole update
                        // rolls back.
                        foreach (DbIswa dbiswa in spelling)
                        {
                            query = "INSERT INTO Spelling (SignID, SubID, Sign, SSS, pos_x, pos_y, hand, " +
                                "changeableHand, turnableArrow, modifiableArrow) VALUES (";
                            query += dbsign.SignId + ", " + dbiswa.SubId + ", '";
                            // Sign and SSS are escaped literals here. The @1 parameter from the
                            // Signs update stays attached, but these statements do not reference
                            // it.
                            query += EscapeQuote(dbiswa.Sign) + "', '" + EscapeQuote(dbiswa.Sss) + "', ";
                            query += dbiswa.PosX + ", " + dbiswa.PosY + ", " +
                                dbiswa.Hand + ", " + dbiswa.ChangeableHand + ", " + dbiswa.TurnableArrow + ", " +
                                dbiswa.ModifiableArrow + ") ";
                            command.CommandText = query;
                            command.Transaction = transaction;
                            command.ExecuteNonQuery();
                        }
                    }

                    // insert meanings to Translation table
                    command.CommandText = "DELETE FROM Translation WHERE SignID = " + dbsign.SignId;
                    command.ExecuteNonQuery();
                    foreach (string meaning in dbsign.Meanings)
                    {
                        command.CommandText = "INSERT INTO Translation (SignID, Japanese) VALUES (" +
                            dbsign.SignId + ",'" + EscapeQuote(meaning) + "') ";
                        command.Transaction = transaction;
                        command.ExecuteNonQuery();
                    }
                    // The cache changes below run only after the commit succeeds.
                    transaction.Commit();
                    {
                        // update in-memory table
                        DataRow[] rows = _signTable.Select("SignID=" + dbsign.SignId);
                        // CreationTime in the cache is taken from dbsign, so the caller must carry
                        // the stored value through.
                        for (int i = 0; i < rows.Length; i++)
                        {
                            // Every cached row with this ID is overwritten with the same values.
                            DataRow row = rows[i];
                            row["Gloss"] = dbsign.Gloss;
                            row["Tag"] = dbsign.Tag;
                            row[StdGlossField] = "";
                            row["Yomi"] = dbsign.Yomi;
                            row["HandShape"] = dbsign.Handshape;
                            row["Position"] = dbsign.Position;
                            row["Src"] = dbsign.Src;
                            row["Dest"] = dbsign.Dest;
                            row["Modifier"] = dbsign.Mod;
                            row["Width"] = dbsign.Width;
                            row["Height"] = dbsign.Height;
                            row["InflectionType"] = dbsign.InflectionType;
                            row["ModificationType"] = dbsign.ModificationType;
                            row["Comment"] = dbsign.Comment;
                            row["forHandshape"] = dbsign.IsForHandshape ? 1 : 0;
                            row["CreationTime"] = dbsign.CreationTime;
                            row["ModificationTime"] = dbsign.ModificationTime;
                        }
                        // Cached spelling rows are marked deleted under the same condition as the
                        // database delete.
                        if (dbsign.StdGloss == null || dbsign.StdGloss == "")
                        {
                            rows = _spellingTable.Select("SignID=" + dbsign.SignId);
                            for (int i = 0; i < rows.Length; i++)
                            {
                                rows[i].Delete();
                            }
                        }
                        // Every given symbol is added to the cache, mirroring the inserts above.
                        foreach (DbIswa dbiswa in spelling)
                        {
                            DataRow row = _spellingTable.NewRow();
                            row[SignIDField] = dbsign.SignId;
                            row[SubIDField] = dbiswa.SubId;
                            row["Sign"] = dbiswa.Sign;
                            row[SSSField] = dbiswa.Sss;
                            row[PosXField] = dbiswa.PosX;
                            row[PosYField] = dbiswa.PosY;
                            row["Hand"] = dbiswa.Hand;
                            row["ChangeableHand"] = dbiswa.ChangeableHand;
                            row["TurnableArrow"] = dbiswa.TurnableArrow;
                            row["ModifiableArrow"] = dbiswa.ModifiableArrow;
                            _spellingTable.Rows.Add(row);

                        }
                        // Set only after the commit and cache work, so an exception anywhere above
                        // leaves it false.
                        updated = true;

                        // re-cache
                        SignFinder.DictSigns = null;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Update Error: " + ex.Message, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception ex2)
                    {
                        MessageBox.Show("Rollback error: " + ex2.Message);
                    }
                }
            }
            return updated;
        }

        /// <summary>
        /// Adds a compound with one Compounds row per constituent, numbered from 1 in list order.
        /// No spelling rows are written.
        /// </summary>
        public static bool InsertCompound(Compound compound, bool dictCopyMode)
        {
            bool updated = false;
            // compound.JJS is the record actually stored, and its timestamps are modified in
            // place.
            DBSign dbsign = compound.JJS;
            if (!dictCopyMode)
            {
                dbsign.CreationTime = UnixTime.Now;
                dbsign.ModificationTime = dbsign.CreationTime;
            }

            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                SQLiteTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                SQLiteCommand command = connection.CreateCommand();
                command.Connection = connection;
                command.Transaction = transaction;
                try
                {
                    // insert record for the sign
                    string query = "INSERT INTO Signs (SignID, Gloss, Tag, Yomi, Comment, IsCompound, CreationTime, ModificationTime) VALUES (";
                    // Only the basic text fields, the compound flag and the timestamps are
                    // written. Shape columns, Width and Height get the table defaults.
                    query += dbsign.SignId + ", @1, '" + EscapeQuote(dbsign.Tag) + "', '" + EscapeQuote(dbsign.Yomi) + "' , '" + EscapeQuote(dbsign.Comment) + "', 1, "
                        + dbsign.CreationTime + "," + dbsign.ModificationTime 
                        +")";
                    command.CommandText = query;
                    command.Parameters.Add("@1", DbType.String);
                    command.Parameters[0].Value = dbsign.Gloss;
                    command.ExecuteNonQuery();
                    // store compound ComponentInfo
                    int componentOrder = 1;
                    // ConstituentIDs are numbered in list order. For example, [12,40,12] becomes
                    // orders 1, 2 and 3, with 12 stored twice.
                    foreach (int constituentId in compound.ConstituentIDs)
                    {
                        query = "INSERT INTO Compounds (CompoundID, ConstituentID, ComponentOrder, Gloss) " +
                            "VALUES (" + dbsign.SignId + ", " + constituentId + ", " + componentOrder + ", @1 )";
                        command.CommandText = query;
                        // The parameter of the Signs insert is cleared, so that this pass's @1
                        // is the only one bound.
                        command.Parameters.Clear();
                        command.Parameters.Add("@1", DbType.String);
                        command.Parameters[0].Value = dbsign.Gloss;
                        command.ExecuteNonQuery();
                        componentOrder++;
                    }

                    // insert meanings to Translation table
                    command.CommandText = "DELETE FROM Translation WHERE SignID = " + dbsign.SignId;
                    command.ExecuteNonQuery();
                    foreach (string translation in dbsign.Meanings)
                    {
                        command.CommandText = "INSERT INTO Translation (SignID, Japanese) VALUES (" +
                            dbsign.SignId + ",'" + EscapeQuote(translation) + "') ";
                        command.ExecuteNonQuery();
                    }
                    // updated is set right after the commit, and the cache block below checks it.
                    transaction.Commit();
                    updated = true;

                    // re-cache
                    SignFinder.DictSigns = null;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Insertion error:" + ex.Message, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception ex2)
                    {
                        MessageBox.Show(ex2.Message);
                    }
                }
                finally
                {
                    // Runs on success and failure alike, closing the connection before the
                    // transaction and command are disposed.
                    connection.Close();
                    transaction.Dispose();
                    command.Dispose();
                }

            }
            // update in-memory database
            if (updated)
            {
                // The cached row copies every field from JJS, even though the database insert
                // wrote only some of them.
                DataRow row = _signTable.NewRow();
                row[SignIDField] = dbsign.SignId;
                row["Gloss"] = dbsign.Gloss;
                row["Tag"] = dbsign.Tag;
                row["Yomi"] = dbsign.Yomi;
                row["Handshape"] = dbsign.Handshape;
                row["Position"] = dbsign.Position;
                row["Src"] = dbsign.Src;
                row["Dest"] = dbsign.Dest;
                row["Modifier"] = dbsign.Mod;
                row["Width"] = dbsign.Width;
                row["Height"] = dbsign.Height;
                row["InflectionType"] = dbsign.InflectionType;
                row["ModificationType"] = dbsign.ModificationType;
                row["Comment"] = dbsign.Comment;
                row["forHandshape"] = dbsign.IsForHandshape ? 1 : 0;
                // IsCompound is always 1 here, whatever JJS.IsCompound holds.
                row["IsCompound"] = 1;
                row["CreationTime"] = dbsign.CreationTime;
                row["ModificationTime"] = dbsign.ModificationTime;
                _signTable.Rows.Add(row);
            }
            return updated;
        }

        /// <summary>
        /// Replaces all Compounds rows for this sign, so the constituent list given here becomes
        /// the whole new list.
        /// </summary>
        public static bool UpdateCompound(Compound compound, bool dictCopyMode)
        {
            bool updated = false;

            DBSign dbsign = compound.JJS;

            if (!dictCopyMode)
            {
                dbsign.ModificationTime = UnixTime.Now;
            }

            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                SQLiteTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                SQLiteCommand command = connection.CreateCommand();
                command.Transaction = transaction;

                try
                {
                    // Only Gloss, Tag, StdGloss, Yomi, Comment, IsCompound and ModificationTime
                    // change. The shape fields keep their stored values.
                    string query = "UPDATE Signs SET Gloss=@1, Tag='" + EscapeQuote(dbsign.Tag) + "', StdGloss='', Yomi='"
                        + EscapeQuote(dbsign.Yomi) + "', Comment='" + EscapeQuote(dbsign.Comment) + "', IsCompound=1" 
                        + ", ModificationTime=" + dbsign.ModificationTime
                        + " WHERE SignID=" + dbsign.SignId;
                    command.CommandText = query;
                    command.Parameters.Add("@1", DbType.String);
                    command.Parameters[0].Value = dbsign.Gloss;
                    command.ExecuteNonQuery();

                    // update compound info
                    command.CommandText = "DELETE FROM Compounds WHERE CompoundID = " + dbsign.SignId;
                    command.ExecuteNonQuery();
                    int componentOrder = 1;
                    foreach (int constituentID in compound.ConstituentIDs)
                    {
                        query = "INSERT INTO Compounds (CompoundID, ConstituentID, ComponentOrder, Gloss) VALUES (" + 
                            dbsign.SignId + ", " + constituentID + ", " + componentOrder + ", '" + EscapeQuote(dbsign.Gloss) + "')";
                        command.CommandText = query;
                        command.Transaction = transaction;
                        command.ExecuteNonQuery();
                        componentOrder++;
                    }

                    // insert meanings to Translation table
                    command.CommandText = "DELETE FROM Translation WHERE SignID = " + dbsign.SignId;
                    command.ExecuteNonQuery();
                    foreach (string meaning in dbsign.Meanings)
                    {
                        command.CommandText = "INSERT INTO Translation (SignID, Japanese) VALUES (" +
                            dbsign.SignId + ",'" + EscapeQuote(meaning) + "') ";
                        command.Transaction = transaction;
                        command.ExecuteNonQuery();
                    }
                    // Once this commit succeeds, the matching cached rows are patched in the block
                    // below.
                    transaction.Commit();
                    {
                        // update in-memory table
                        DataRow[] rows = _signTable.Select("SignID=" + dbsign.SignId);
                        // Only the columns the UPDATE changed are copied into the cache, plus
                        // CreationTime from the caller.
                        for (int i = 0; i < rows.Length; i++)
                        {
                            DataRow row = rows[i];
                            row["Gloss"] = dbsign.Gloss;
                            row["Tag"] = dbsign.Tag;
                            row[StdGlossField] = "";
                            row["Yomi"] = dbsign.Yomi;
                            row["Comment"] = dbsign.Comment;
                            row["IsCompound"] = 1;
                            row["CreationTime"] = dbsign.CreationTime;
                            row["ModificationTime"] = dbsign.ModificationTime;
                        }
                        updated = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Update Error: " + ex.Message, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception ex2)
                    {
                        MessageBox.Show("Rollback error: " + ex2.Message);
                    }
                }
            }
            return updated;
        }

        /// <summary>
        /// width and height stay unchanged when the symbol has no size row or the connection fails.
        /// </summary>
        public static void GetIswaSize(string sss, ref int width, ref int height)
        {
            // Connect returns null only when construction fails; that case leaves width and height
            // unchanged.
            SQLiteConnection conn = Connect();
            if (conn == null)
                return;
            try
            {
                SQLiteCommand cmd = conn.CreateCommand();
                // SymbolSize is keyed by the SSS text, which is escaped before it goes into the
                // literal.
                cmd.CommandText = "SELECT * FROM SymbolSize WHERE SSS = '" + EscapeQuote(sss) + "'";
                SQLiteDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    width = int.Parse(reader["Width"].ToString());
                    height = int.Parse(reader["Height"].ToString());
                }
                else
                {
                    // A missing row shows the SSS text and leaves the ref values unchanged.
                    MessageBox.Show("Missing size data: " + sss);
                }
                reader.Close();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // The connection is closed but not disposed.
            conn.Close();
        }

        // Getting signID for sign(s) matching gloss and description
        public static List<int> Exists(DBSign dbsign)
        {
            List<int> signIDs = new List<int>();
            int id = 0;
            SQLiteConnection connection = Connect();
            if (connection == null)
                return signIDs;
            // Gloss is bound as @1. The other fields go through MakeCondition, so empty fields
            // match both '' and NULL.
            string condition = "SELECT * FROM Signs WHERE Gloss = @1";
            condition += " AND " + MakeCondition("Tag", dbsign.Tag);
            condition += " And " + MakeCondition("Handshape", dbsign.Handshape) + " And " + MakeCondition("[Position]", dbsign.Position)
                + " And " + MakeCondition("Src", dbsign.Src) + " And " + MakeCondition("Dest", dbsign.Dest) + " And " + MakeCondition("Modifier", dbsign.Mod);
            // When the query is not for handshape, no filter is added, so flagged and unflagged
            // signs both match.
            if (dbsign.IsForHandshape)
            {
                condition += " AND forHandshape <> 0 ";
            }
            try
            {
                SQLiteCommand command = connection.CreateCommand();
                command.CommandText = condition + ";";
                command.Parameters.Add("@1", DbType.String);
                command.Parameters[0].Value = dbsign.Gloss;
                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {

                    id = int.Parse(reader[SignIDField].ToString());
                    signIDs.Add(id);
                }
                reader.Close();
                command.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show("(In Db.exists)" + ex.Message);
            }
            // Reached after the catch too, so the connection is closed on both paths.
            connection.Close();
            return signIDs;
        }

        // Getting signID for sign(s) matching signId
        public static bool Exists(int signID)
        {
            bool exists = false;
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT SignID FROM Signs WHERE [SignID]=" + signID;

                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            exists = true;
                        }
                    }
                }
            }
            return exists;
        }

        /// <summary>
        /// The adapter opens and closes its own connection from the string. Only the listed columns
        /// are loaded, into a new DataSet separate from the cache.
        /// </summary>
        public static DataTable GetSignDataTable()
        {
            SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter("Select SignID,Gloss,Tag,StdGloss,Handshape,Position,"
                + "Src,Dest,Modifier,forHandshape,Yomi  From Signs", ConnectionString);
            DataSet ds = new DataSet();
            dataAdapter.Fill(ds, SignTable);
            return ds.Tables[0];
        }

        /// <summary>
        /// Uses the caller's connection and returns IDs in ascending order inside a table named
        /// SignTable.
        /// </summary>
        public static DataSet GetSignIDDataSet(SQLiteConnection connection)
        {
            string condition = "Select SignID From Signs Order By SignID";
            DataSet ds = new DataSet();
            using (SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(condition, connection))
            {
                dataAdapter.Fill(ds, SignTable);
            }
            return ds;
        }

        /// <summary>
        /// Opens a private connection for a single lookup.
        /// </summary>
        public static string GetGloss(int signID)
        {
            string gloss;
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                gloss = GetGloss(signID, connection);
            }
            return gloss;
        }

        /// <summary>
        /// Returns null when the ID has no row. The loop keeps the last row read.
        /// </summary>
        public static string GetGloss(int signID, SQLiteConnection conn)
        {
            string gloss = null;
            using (SQLiteCommand command = conn.CreateCommand())
            {
                command.CommandText = "SELECT Gloss FROM Signs WHERE [SignID]=" + signID;
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        gloss = reader[0].ToString();
                    }
                }
            }
            return gloss;
        }

        /// <summary>
        /// Returns the gloss with its tag attached, or null when no row exists.
        /// </summary>
        public static string GetGlossWithTag(int signID, SQLiteConnection conn)
        {
            string gloss = null;
            using (SQLiteCommand command = conn.CreateCommand())
            {
                command.CommandText = "SELECT Gloss,Tag FROM Signs WHERE [SignID]=" + signID;
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        gloss = reader["Gloss"].ToString();
                        string tag = reader["Tag"].ToString();
                        // A single circled digit is appended directly, as in "走る②". Any other tag
                        // is joined with an underscore, as in "走る_x".
                        if (tag != null && tag.Length == 1 && tag[0] >= '①' && tag[0] <= '⑨')
                        {
                            gloss += tag;
                        }
                        else if(!string.IsNullOrEmpty(tag))
                        {
                            gloss += "_" + tag;
                        }
                    }
                }
            }
            return gloss;
        }

        /// <summary>
        /// Opens a private connection and returns the meanings sorted by text.
        /// </summary>
        public static List<string> GetMeanings(int signID)
        {
            List<string> meanings;
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                meanings = GetMeanings(signID, connection);
            }
            return meanings;
        }

        /// <summary>
        /// Returns an empty list, not null, when the sign has no meanings.
        /// </summary>
        public static List<string> GetMeanings(int signID, SQLiteConnection conn)
        {
            List<string> meanings = new List<string>();
            using (SQLiteCommand command = conn.CreateCommand())
            {
                command.CommandText = "SELECT Japanese FROM Translation WHERE [SignID]=" + signID + " ORDER BY Japanese";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        meanings.Add(reader[0].ToString());
                    }
                }
            }
            return meanings;
        }

        /// <summary>
        /// Gloss matches come first, then meaning matches not yet present. For example, gloss [2,7]
        /// and meaning [7,9] give [2,7,9].
        /// </summary>
        public static List<int> GetSignIDsByNameAndMeaning(string name)
        {
            List<int> ids = GetSignIDsByGloss(name);
            List<int> idsByTrans = GetSignIDsByMeaning(name);
            foreach (var id in idsByTrans)
                if (!ids.Contains(id))
                    ids.Add(id);
            return ids;
        }

        /// <summary>
        /// Matches Gloss exactly with no Tag condition, so "走る" returns every tagged variant such
        /// as 走る① and 走る②. Signs with a StdGloss are excluded.
        /// </summary>
        public static List<int> GetSignIDsByGloss(string gloss)
        {
            List<int> ids = new List<int>();
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT SignID FROM Signs WHERE Gloss=@1 AND (StdGloss IS NULL OR StdGloss='') ORDER BY SignID";
                    command.Parameters.Add("@1", DbType.String);
                    command.Parameters[0].Value = gloss;
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            int id;
                            if (int.TryParse(reader[0].ToString(), out id))
                            {
                                ids.Add(id);
                            }
                        }
                    }
                }
                // The explicit Close runs before the using block also disposes the connection.
                connection.Close();
            }
            return ids;
        }

        public static List<int> GetSignIDsByMeaning(string meaning)
        {
            List<int> ids;
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                ids = GetSignIDsByMeaning(meaning, connection);
                connection.Close();
            }
            return ids;
        }

        /// <summary>
        /// The first query collects distinct IDs; the second pass keeps only those whose Signs row
        /// has an empty StdGloss.
        /// </summary>
        public static List<int> GetSignIDsByMeaning(string meaning, SQLiteConnection conn)
        {
            List<int> ids = new List<int>();
            List<int> ids2 = new List<int>();
            using (SQLiteCommand command = conn.CreateCommand())
            {
                command.CommandText = "SELECT SignID FROM Translation WHERE [Japanese]=@1 ORDER BY SignID";
                command.Parameters.Add("@1", DbType.String);
                command.Parameters[0].Value = meaning;
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    int previd = -1;
                    while (reader.Read())
                    {
                        int id;
                        // The query is ordered by SignID, so comparing with the previous ID is
                        // enough to drop duplicate meanings.
                        if (int.TryParse(reader[0].ToString(), out id) && id != previd)
                        {
                            ids.Add(id);
                            previd = id;
                        }
                    }
                }
                // The first reader is disposed before the command is reused. An ID with no Signs
                // row is dropped.
                foreach (var id in ids)
                {
                    command.CommandText = "SELECT StdGloss FROM Signs WHERE SignID=" + id;
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // A NULL StdGloss reads as DBNull, whose ToString is "", so it passes
                            // the empty check too.
                            string stdgloss = reader[0].ToString();
                            // Only signs without a StdGloss are returned; signs that point to
                            // another sign's spelling are dropped.
                            if(stdgloss == "")
                                ids2.Add(id);
                        }
                    }
                }
            }
            return ids2;
        }

        // Returns if sign with signID is compound
        public static bool IsCompound(int signID)
        {
            bool iscompound = false;
            DataRow [] rows = _signTable.Select("SignID = " + signID);
            if(rows != null && rows.Length > 0)
            {
                if(rows[0]["IsCompound"].ToString() == "True")
                {
                    iscompound = true;
                }
            }
            return iscompound;
        }

        /// <summary>
        /// Each constituent is loaded with GetDbSign(int), which opens its own connection per ID.
        /// </summary>
        public static List<DBSign> GetConstituents(int compoundID)
        {
            List<int> constituentIDs = GetConstituentIDs(compoundID);
            List<DBSign> dbsigns = new List<DBSign>();
            foreach(int id in constituentIDs)
            {
                dbsigns.Add(GetDbSign(id));
            }
            return dbsigns;
        }
        /// <summary>
        /// Reuses the caller's connection for the ID query and for every constituent.
        /// </summary>
        public static List<DBSign> GetConstituents(int compoundID, SQLiteConnection conn)
        {
            List<int> constituentIDs = GetConstituentIDs(compoundID, conn);
            List<DBSign> dbsigns = new List<DBSign>();
            foreach (int id in constituentIDs)
            {
                dbsigns.Add(GetDbSign(id, conn));
            }
            return dbsigns;
        }

        /// <summary>
        /// Opens a private connection for the single query.
        /// </summary>
        public static List<int> GetConstituentIDs(int compoundID)
        {
            List<int> constituentIDs;
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                constituentIDs = GetConstituentIDs(compoundID, connection);
                connection.Close();
            }
            return constituentIDs;
        }

        /// <summary>
        /// Unparsable ConstituentID values are skipped. A compound with no rows gives an empty
        /// list.
        /// </summary>
        public static List<int> GetConstituentIDs(int compoundID, SQLiteConnection conn)
        {
            List<int> constituentIDs = new List<int>();

            using (SQLiteCommand command = conn.CreateCommand())
            {
                command.CommandText = "SELECT ConstituentID FROM Compounds WHERE CompoundID=" + compoundID;
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int id;
                        if (int.TryParse(reader[0].ToString(), out id))
                        {
                            constituentIDs.Add(id);
                        }
                    }
                }
            }

            return constituentIDs;
        }

        /// <summary>
        /// Runs one query per ID and keeps only compounds, in input order. IDs with no Signs row
        /// are skipped.
        /// </summary>
        public static List<int> GetCompoundIDsFromSignIDs(List<int> signIDs)
        {
            List<int> ids = new List<int>();

            using(SQLiteConnection connection = Db.Connect())
            {
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    foreach (int id in signIDs)
                    {
                        command.CommandText = "SELECT IsCompound FROM Signs WHERE SignID=" + id;
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                string iscompound = reader[0].ToString();
                                if (iscompound == "True")
                                {
                                    ids.Add(id);
                                }
                            }
                        }
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Builds index entries only for signs that have no StdGloss and at least one spelling row.
        /// Symbol coordinates and sizes are narrowed to short and the SSS fields to byte.
        /// </summary>
        public static List<SFSign> ReadSignsForJslJpDic()
        {
            List<SFSign> sfsigns = new List<SFSign>();
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    // Signs with a StdGloss are left out, because they have no spelling of their
                    // own.
                    command.CommandText = "SELECT SignID FROM Signs WHERE (StdGloss IS NULL OR StdGloss='') ORDER BY SignID";
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // spcount is reset for each sign, so one with no Spelling rows stays
                            // at 0 and is skipped below.
                            int spcount = 0;
                            int id;
                            if (int.TryParse(reader[0].ToString(), out id))
                            {
                                using (SQLiteCommand command2 = connection.CreateCommand())
                                {
                                    command2.CommandText = "SELECT COUNT(SignID) FROM Spelling WHERE SignID=" + id;
                                    using (SQLiteDataReader reader2 = command2.ExecuteReader())
                                    {
                                        if (reader2.Read())
                                        {
                                            int.TryParse(reader2[0].ToString(), out spcount);
                                        }
                                    }
                                }
                            }
                            // IDs of 0 or below, including unparsable ones that TryParse turns
                            // into 0, are skipped along with signs that have no spelling.
                            if (id > 0 && spcount > 0)
                            {
                                SFSign sfsign = new SFSign();
                                sfsign.SignID = id;
                                // The row count from the COUNT query sets the initial capacity of
                                // the symbol list.
                                sfsign.Symbols = new List<SFSymbol>(spcount);

                                using (SQLiteCommand command3 = connection.CreateCommand())
                                {
                                    command3.CommandText = "SELECT SSS,[pos_x],[pos_y],hand FROM Spelling WHERE SignID=" + id + " ORDER BY SubID";
                                    using (SQLiteDataReader reader3 = command3.ExecuteReader())
                                    {
                                        int spnumber = 0;
                                        while (reader3.Read())
                                        {
                                            SFSymbol sfsym = new SFSymbol();
                                            // short.TryParse stores 0 when a value does not fit.
                                            // For example, a pos_x of 40000 is above 32767 and
                                            // becomes 0.
                                            short.TryParse(reader3[1].ToString(), out sfsym.X);
                                            short.TryParse(reader3[2].ToString(), out sfsym.Y);
                                            byte.TryParse(reader3[3].ToString(), out sfsym.Hand);
                                            string sss = reader3[0].ToString();
                                            int category, group, symbol, variation, fill, rot;
                                            SSS.UInt2Fields(SSS.SssStr2Val(sss), out category, out group, out symbol, out variation,
                                                out fill, out rot);
                                            // The casts keep the low 8 bits in an unchecked
                                            // context, so a field value of 300 would become 44.
                                            sfsym.Category = (byte)category;
                                            sfsym.Group = (byte)group;
                                            sfsym.Symbol = (byte)symbol;
                                            sfsym.Variation = (byte)variation;
                                            sfsym.Fill = (byte)fill;
                                            sfsym.Rotation = (byte)rot;
                                            using (SQLiteCommand command4 = connection.CreateCommand())
                                            {
                                                // Each symbol runs its own SymbolSize query. A
                                                // missing size shows a message and leaves Width and
                                                // Height at 0.
                                                command4.CommandText = "SELECT Width,Height FROM SymbolSize WHERE SSS='" + EscapeQuote(sss) + "'";
                                                using (SQLiteDataReader reader4 = command4.ExecuteReader())
                                                {
                                                    if (reader4.Read())
                                                    {
                                                        short.TryParse(reader4[0].ToString(), out sfsym.Width);
                                                        short.TryParse(reader4[1].ToString(), out sfsym.Height);
                                                    }
                                                    else
                                                    {
                                                        MessageBox.Show(string.Format("Symbol size for {0} not found (#{1})", sss, id));
                                                    }
                                                }
                                            }
                                            sfsign.Symbols.Add(sfsym);
                                            spnumber++;
                                        }
                                    }
                                }
                                // The movement vector and symbol classes are computed only after
                                // all symbols have been added, since both depend on the full
                                // symbol list.
                                sfsign.SetMovementVector();
                                sfsign.ClassifySymbols();
                                sfsigns.Add(sfsign);
                            }
                        }
                    }
                }
            }
            return sfsigns;
        }

        /// <summary>
        /// Rewrites stored symbol positions for standalone, non-compound signs so they match the
        /// layout that Sign computes.
        /// </summary>
        public static void DoCenteringDictSigns()
        {
            List<int> ids = new List<int>();
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT SignID FROM Signs WHERE " +
                        "((StdGloss IS NULL OR StdGloss='') AND (IsCompound IS NULL OR IsCompound=0)) " +
                        "ORDER BY SignID";
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            int signID;
                            // A failed parse adds 0, for which GetSign finds no row.
                            int.TryParse(reader[0].ToString(), out signID);
                            ids.Add(signID);
                        }
                    }
                    // GetSign returns the symbols as laid out by Sign. Stored positions that
                    // differ are replaced with those, matching rows by index in SubID order.
                    foreach (var id in ids)
                    {
                        // GetSign opens a separate connection while this one stays open. It takes
                        // the spelling from the cache.
                        Sign sdb = Db.GetSign(id);
                        List<ISWA> iswas = sdb.Symbols;
                        // Cached spelling in SubID order. Signs with no spelling are skipped.
                        List<DbIswa> dbiswas = Db.GetSpelling(id);
                        if (dbiswas == null)
                            continue;

                        bool equal = true;
                        // iswas and dbiswas are compared by index, which assumes Sign keeps one
                        // symbol per spelling row in the same order.
                        for (int i = 0; i < dbiswas.Count; i++)
                        {
                            if (dbiswas[i].PosX != iswas[i].Left || dbiswas[i].PosY != iswas[i].Top)
                            {
                                equal = false;
                                break;
                            }
                        }
                        if (!equal)
                        {
                            for(int i = 0; i < dbiswas.Count; i++)
                            {
                                // Each UPDATE runs outside any transaction, so each is committed
                                // on its own. The cached Spelling rows keep their old positions
                                // until the table is reloaded.
                                command.CommandText = "UPDATE Spelling SET pos_x=" + iswas[i].Left + " WHERE SignID=" + id + " AND SubID=" + dbiswas[i].SubId;
                                command.ExecuteNonQuery();
                                command.CommandText = "UPDATE Spelling SET pos_y=" + iswas[i].Top + " WHERE SignID=" + id + " AND SubID=" + dbiswas[i].SubId;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Doubling single quotes lets a value sit inside an SQL literal, so "it's" becomes
        /// 'it''s'. Null stays null.
        /// </summary>
        public static string EscapeQuote(string str)
        {
            return str == null ? null : str.Replace("'", "''");
        }
    }
}
