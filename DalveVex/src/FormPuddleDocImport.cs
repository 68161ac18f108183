/*
 * Lists the entries of an SPML file in a dialog and, when one is opened, turns that entry's term
 * and text into signs for the calling form. The Load handler streams the XML once, filling both
 * the list box and TableOfContents with one line per entry. The sort buttons reorder
 * TableOfContents and rebuild the lines in the same format. Open reads the entry id back from the
 * selected line, rereads the file for that entry, and parses each space-separated word into a
 * Sign. Each word is parsed as lane codes and 13-character symbol keys, and AsciiToSSS resolves
 * each key through two SQLite lookups. SpmlPath must be set before the form loads and Caller
 * before Open is pressed.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;


namespace DalveVex
{
    public partial class FormPuddleDocImport : Form
    {
        // constructor
        public FormPuddleDocImport()
        {
            InitializeComponent();
        }


        // data defined in previous forms
            // spml file name
        public string SpmlPath { get; set; }
            // flag to open a document
        public int SelectedEntryID { get; set; }
            // to open document
        public Sign TermSign { get; set; }
        /// <summary>
        /// One Sign per space-separated word of the opened entry's text, in text order; filled by
        /// ButtonOpen_Click before Caller.ShowDocument runs.
        /// </summary>
        public List<Sign> Sentences { get; set; }


        // caller
        public Form1 Caller { get; set; }


        // header (previous 'entry')
        private class DocumentHeader
        {
            /// <summary>
            /// One row of the table of contents; title_ holds the entry's term, and the four fields
            /// feed the same list-line format used at load and after sorting.
            /// </summary>
            public int id_;
            public string title_;
            public string source_;
            public string text_;
            public DocumentHeader(int id, string title, string source, string text)
            {
                id_ = id;
                title_ = title;
                source_ = source;
                text_ = text;
            }
        }

        // table of contents
        private List<DocumentHeader> TableOfContents { get; set; }


        // load
        private void FormPuddleDocImport_Load(object sender, EventArgs e)
        {
            // clean up previous session
            SelectedEntryID = 0;

            // A fresh list on each load, so sorting only ever sees the entries of the current
            // SpmlPath.
            TableOfContents = new List<DocumentHeader>();

            // read spml
            try
            {
                using (var reader = new XmlTextReader(SpmlPath))
                {
                    // With no resolver, external DTDs or entities referenced by the file are not
                    // fetched.
                    reader.XmlResolver = null;

                    // These values are not reset between entries, so an entry lacking a term, text
                    // or src element, or an id attribute, shows the previous entry's value.
                    int id = -1;
                    string term = "";
                    string text = "";
                    string source = "";
                    string entryKey = "";

                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            switch (reader.LocalName)
                            {
                                case "entry":
                                    // Only the id attribute is read; the loop stops at the first
                                    // attribute named id, and a non-numeric value leaves id at 0
                                    // because TryParse fails.
                                    if (reader.HasAttributes)
                                    {
                                        for (int i = 0; i < reader.AttributeCount; i++)
                                        {
                                            reader.MoveToAttribute(i);
                                            if (reader.Name == "id")
                                            {
                                                int.TryParse(reader.Value, out id);
                                                break;
                                            }
                                        }
                                        // Returns the reader from the attribute to the entry
                                        // element before Read continues.
                                        reader.MoveToElement();
                                    }

                                    break;

                                case "term":
                                    // The value is taken only when the node right after the
                                    // opening tag is CDATA; plain text content is skipped and the
                                    // earlier value stays.
                                    if (reader.Read() && reader.NodeType == XmlNodeType.CDATA)
                                        term = reader.Value;
                                    break;

                                case "text":
                                    if (reader.Read() && reader.NodeType == XmlNodeType.CDATA)
                                        text = reader.Value;
                                    break;

                                case "src":
                                    if (reader.Read() && reader.NodeType == XmlNodeType.CDATA)
                                        source = reader.Value;
                                    break;
                            }
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "entry")
                        {
                            // The format must match the sort handlers and the id read back up to
                            // the first ':' in ButtonOpen_Click.
                            entryKey = String.Format("{0,4}: {1}; {2}; {3}", id, term, source, text);
                            // A list line is added at the closing entry tag, after all child
                            // elements have been read.
                            listBox1.Items.Add(entryKey);

                            DocumentHeader docHeader = new DocumentHeader(id, term, source, text);
                            TableOfContents.Add(docHeader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Entries read before the error stay in the list and in TableOfContents.
                MessageBox.Show(ex.Message);
            }
        }


        private void ButtonOpen_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when no line is selected.
            if (listBox1.SelectedIndex < 0)
            {
                MessageBox.Show("No line selected");
            }
            else
            {
                // For id 7 the line starts "   7: ", so the text before ':' is "   7", which
                // TryParse accepts despite the leading spaces, giving 7; an id of -1 reads back as
                // -1.
                int selectedId;

                // The entry number is read back from the list line, up to the ':' that the
                // "{0,4}: " format puts after it.
                int.TryParse(listBox1.Text.Substring(0, listBox1.Text.IndexOf(':')), out selectedId);

                SelectedEntryID = selectedId;


                // get sentences
                Sign term;

                // Rereads the file by id rather than using TableOfContents, and also returns the
                // term's Sign.
                Sentences = GetSignSentences(selectedId, out term);
                TermSign = term;
                // Sentences, TermSign and SelectedEntryID are set before this call.
                Caller.ShowDocument();
            }
        }


        // collect data form spml and construct sentence
        private List<Sign> GetSignSentences(int id, out Sign termSign)
        {
            string text, term;
            // If no entry has this id, both stay empty and the text splits into one empty word.
            GetTextAndTerm(id, out text, out term);

            // Each space-separated word becomes one Sign; consecutive spaces give empty words,
            // which parse to signs with no symbols.
            string[] words = text.Split(' ');


            // The term goes through the same parser as each word of the text.
            termSign = GetSignFromSpml(term, id);


            List<Sign> sentences = new List<Sign>();

            // get sentence
            foreach (string s in words)
            {
                Sign sign = GetSignFromSpml(s, id);

                sentences.Add(sign);
            }

            return sentences;
        }

        private Sign GetSignFromSpml(string str, int id)
        {

            List<DbIswa> iswaList = new List<DbIswa>();

            // SubIds count up from 1 across all symbols of this one word.
            int signSubId = 1;          // subID in iswa's composite data

            // The lane stays 0 unless a lane code is found; a later lane code overwrites an
            // earlier one.
            int lane = 0;               // assume middle lane


            // Each pass consumes a lane code or a run of symbol keys from the head of the string;
            // any error reports the remaining text and empties the string, which ends the loop.
            while (str.Length > 0)
            {
                switch (str[0])
                {
                    // 8-character lane code (no sss)
                    // should appear only at head
                    case 'L':
                    case 'M':
                    case 'R':
                        // L gives -1, R gives 1, M gives 0.
                        lane = (str[0] == 'L') ? -1 : (str[0] == 'R') ? 1 : 0;

                        // The 8-character lane code is removed only when more characters follow
                        // it; a string of 8 or fewer reports an error and stops.
                        if (str.Length > 8) str = str.Remove(0, 8);
                        else
                        {
                            ShowErrorMessage(id, str);
                            str = String.Empty;     // end it
                        }

                        break;

                    // 13-character symbol-key
                    case 'S':
                        // A symbol key needs 13 characters and a second character of 1, 2 or 3;
                        // otherwise the rest of the word is reported.
                        if (str.Length < 13)
                        {
                            ShowErrorMessage(id, str);
                            str = String.Empty;
                        }
                        else if (str[1] == '1' || str[1] == '2' || str[1] == '3')
                        {
                            // Consumes keys back to back; a tail shorter than 13 characters leaves
                            // the string non-empty, and on the next pass it starts with S but is
                            // too short, so it is reported as an error.
                            while (str.Length >= 13)
                            {
                                // A non-S character ends this run; the outer loop then handles it
                                // as a lane code or reports it.
                                if (str[0] != 'S') break;

                                string symbolKey = str.Substring(0, 13);

                                string sss;
                                int x, y;
                                AsciiToSSS(symbolKey, out sss, out x, out y);

                                DbIswa symbol = new DbIswa
                                {
                                    Sss = sss,
                                    PosX = x,           // 3-digit x-coordinate
                                    PosY = y,           // 3-digit y-coordinate
                                    SubId = signSubId++,
                                };
                                iswaList.Add(symbol);

                                str = str.Remove(0, 13);
                            }
                        }
                        else
                        {
                            ShowErrorMessage(id, str);
                            str = String.Empty;
                        }
                        break;

                    // someting unexpected
                    default:
                        ShowErrorMessage(id, str);
                        str = String.Empty;

                        break;
                }
            }


            // Symbols whose keys failed to convert still appear here, with an empty Sss.
            Sign sign = new Sign(new DBSign(), iswaList);
            sign.Lane = lane;

            return sign;
        }

        public void AsciiToSSS(string symbolKey, out string sss, out int x, out int y)
        {
            // to sss
            int code;
            int subgrpNum = 0, grpNum = 0, bscSignNum = 0, varSignNum = 0;

            // Characters 1 to 3 are read as hex; Convert throws on a non-hex character, and this
            // line is outside the try, so the exception leaves this method.
            code = Convert.ToInt32(symbolKey.Substring(1, 3), 16);

            int posation;
            // Character 4 is a decimal digit and character 5 a hex digit, each shifted up by one;
            // for example '2' gives 3 and 'a' gives 11.
            int.TryParse(symbolKey.Substring(4, 1), out posation);
            posation += 1;

            int viewPoint;
            int.TryParse(symbolKey.Substring(5, 1), System.Globalization.NumberStyles.HexNumber, null, out viewPoint);
            viewPoint += 1;

            // Character 9 is skipped; characters 6 to 8 give x and 10 to 12 give y, so "500" gives
            // 500. A failed parse gives 0.
            int.TryParse(symbolKey.Substring(6, 3), out x);
            int.TryParse(symbolKey.Substring(10, 3), out y);

            sss = "";

            int catNum = 0, subcatNum = 0;
            string signGroupCode = "";
            // The data file is looked up in the configured BaseDir each time a key is converted.
            string dbPath = Path.Combine(Properties.Settings.Default.BaseDir, "iswa2010data.db");

            // Without the database, sss stays empty while x and y are already set.
            if (!File.Exists(dbPath))
            {
                MessageBox.Show("iswa2010data was not found.");
                return;
            }

            string connStr = string.Format("Data Source={0}; Version=3;", dbPath);
            try
            {
                using (var conn = new SQLiteConnection(connStr))
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        // First lookup: the base symbol row gives its group code and the base and
                        // variation numbers; with no matching row they stay 0 and the group code
                        // stays empty.
                        cmd.CommandText = "SELECT sg_code,bas_num,var_num FROM basesymbol WHERE code=@code";
                        cmd.Parameters.AddWithValue("@code", code);
                        using (SQLiteDataReader reader1 = cmd.ExecuteReader())
                        {
                            if (reader1.Read())
                            {
                                signGroupCode = reader1["sg_code"].ToString();
                                int.TryParse(reader1["bas_num"].ToString(), out bscSignNum);
                                int.TryParse(reader1["var_num"].ToString(), out varSignNum);
                            }
                        }

                        // The parameters are cleared before the command is reused for the second
                        // query.
                        cmd.Parameters.Clear();
                        cmd.CommandText = "SELECT cat_num,grp_num FROM symbolgroup WHERE code=@code";
                        long groupCode;
                        // A numeric group code is bound as a number and anything else as text, so
                        // the comparison matches how the column stores it.
                        if (long.TryParse(signGroupCode, out groupCode))
                            cmd.Parameters.AddWithValue("@code", groupCode);
                        else
                            cmd.Parameters.AddWithValue("@code", signGroupCode);
                        using (SQLiteDataReader reader2 = cmd.ExecuteReader())
                        {
                            if (reader2.Read())
                            {
                                int.TryParse(reader2["cat_num"].ToString(), out catNum);
                                int.TryParse(reader2["grp_num"].ToString(), out subcatNum);
                            }
                        }
                    }
                }

                // For category 1, group 2, base 3, variation 1, posation 1 and viewPoint 1, this
                // gives "01-02-003-01-01-01"; unmatched lookups show up as zero fields.
                sss = string.Format("{0:00}-{1:00}-{2:000}-{3:00}-{4:00}-{5:00}", catNum, subcatNum, bscSignNum, varSignNum, posation, viewPoint);
            }
            catch (Exception ex)
            {
                // After an exception sss stays empty, because the format line is skipped.
                MessageBox.Show("Error: " + ex.Message);
            }

        }

        private static void ShowErrorMessage(int id, string spelling)
        {
            // Forwards the entry id and the unparsed remainder of the spelling to the shared error
            // reporter.
            Spml2swdic.Symbol.ShowErrorMessage(id, spelling);
        }


        private void GetTextAndTerm(int id, out string text, out string term)
        {
            text = "";
            term = "";
            using (var reader = new XmlTextReader(SpmlPath))
            {
                reader.XmlResolver = null;

                // The first loop stops on the entry element whose id matches; if none does, the
                // reader reaches the end and the second loop reads nothing.
                int idCurrent = -1;

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "entry")
                    {
                        for (int i = 0; i < reader.AttributeCount; i++)
                        {
                            reader.MoveToAttribute(i);
                            if (reader.Name == "id")
                            {
                                int.TryParse(reader.Value, out idCurrent);
                                break;
                            }
                        }
                        // The match is checked only on entry elements, so a stale idCurrent from
                        // an earlier entry cannot end the search early.
                        if (idCurrent == id) break;
                    }
                }

                // Reads term and text from the matched entry, stopping at its closing tag so later
                // entries are not read.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.LocalName == "text")
                        {
                            if (reader.Read() && reader.NodeType == XmlNodeType.CDATA)
                                text = reader.Value;
                        }
                        else if (reader.LocalName == "term")
                        {
                            if (reader.Read() && reader.NodeType == XmlNodeType.CDATA)
                                term = reader.Value;
                        }

                    }
                    else if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "entry")
                    {
                        // done
                        break;
                    }
                }
            }
        }
        
        private void ButtonSortByID_Click(object sender, EventArgs e)
        {
            // Subtracting ids orders them ascending; the list is rebuilt in the load format so
            // ButtonOpen_Click can still read the id back.
            TableOfContents.Sort((x, y) => x.id_ - y.id_);

            listBox1.BeginUpdate();

            listBox1.Items.Clear();
            foreach (DocumentHeader docHeader in TableOfContents)
            {
                string entryKey = String.Format("{0,4}: {1}; {2}; {3}", docHeader.id_, docHeader.title_, docHeader.source_, docHeader.text_);
                listBox1.Items.Add(entryKey);
            }

            listBox1.EndUpdate();
        }

        private void ButtonSortByTitle_Click(object sender, EventArgs e)
        {
            // String.Compare with no options orders titles by the current culture, which affects
            // case and accents.
            TableOfContents.Sort((x, y) => String.Compare(x.title_, y.title_));

            listBox1.BeginUpdate();

            listBox1.Items.Clear();
            foreach (DocumentHeader docHeader in TableOfContents)
            {
                string entryKey = String.Format("{0,4}: {1}; {2}; {3}", docHeader.id_, docHeader.title_, docHeader.source_, docHeader.text_);
                listBox1.Items.Add(entryKey);
            }

            listBox1.EndUpdate();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // buttonCancel also sets DialogResult.Cancel and is the form's CancelButton.
            Close();
        }
    }
}
