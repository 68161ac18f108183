/*
 * Converts a SignPuddle .spml XML export into a SQLite dictionary file through a small Windows
 * form. The user picks the input by file dialog or by drag and drop and enters two integer sign
 * box sizes. ButtonConvert_Click checks these values and then calls Convert. Convert reads the XML
 * once with CountEntries to set the progress bar range. It then opens the output database and the
 * ISWA lookup database, creates and clears the tables, and reads the XML a second time, turning
 * each finished entry into rows for signs, spellings, symbol sizes and translations. All writes to
 * the output happen in one transaction, which is committed only after the last entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Data.SQLite;

namespace DalveVex.Spml2swdic
{
    /// <summary>
    /// Form that converts a .spml export into a .db file of the same base name in the same folder.
    /// </summary>
    public class SignPuddleDictConv : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// These controls are created in InitializeComponent, which takes their text, positions and
        /// sizes from the form's resources. The progress bar is visible only while Convert runs.
        /// </summary>
        private ProgressBar progressBar1;
        private TextBox textBoxSignboxHeight;
        private TextBox textBoxSignboxWidth;
        private Label label4;
        private Label label3;
        private Label label1;
        private Button buttonConvert;
        private Button buttonFile;
        private TextBox textBoxPath;
        private Button buttonClose;
        private Label label2;
        private OpenFileDialog openFileDialog1;

        /// <summary>
        /// Builds the controls and wires up the click and drag handlers. The form keeps no
        /// conversion state between runs, because Convert holds everything in locals.
        /// </summary>
        public SignPuddleDictConv()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The ISWA lookup database is expected next to the executable.
        /// </summary>
        private string IswaDataPath()
        {
            // Location is the path of the loaded assembly file, so the lookup database is found
            // relative to that folder and not to the current working directory.
            string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(location), "iswa2010data.db");
        }

        private void Form1_DragEnter(object sender, DragEventArgs e)
        {
            // The copy effect is only allowed when every dropped path is an existing file;
            // directories are refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // An empty list skips the loop and still gets Copy. DragDrop then refuses it
                // because its length is not one.
                string[] list = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (string path in list)
                {
                    if (!System.IO.File.Exists(path))
                    {
                        return;
                    }
                }
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void Form1_DragDrop(object sender, DragEventArgs e)
        {
            string[] list = (string[])e.Data.GetData(DataFormats.FileDrop);

            // Exactly one path is accepted, and its extension must match ".spml" as written. The
            // comparison is ordinal and case-sensitive, so data.SPML is refused. A refused drop
            // leaves the current path unchanged.
            if (list.Length != 1 || System.IO.Path.GetExtension(list[0]) != ".spml")
            {
                MessageBox.Show("spmlファイルを1つだけ指定してください");
                return;
            }
            // Only fills the text box. Conversion starts when the convert button is clicked.
            this.textBoxPath.Text = list[0];
        }

        /// <summary>
        /// First pass over the file, used only to set the progress bar maximum.
        /// </summary>
        private int CountEntries(string spmlFile)
        {
            int count = 0;
            using (XmlTextReader xreader = new XmlTextReader(spmlFile))
            {
                // A null resolver stops external DTDs and entities from being fetched.
                xreader.XmlResolver = null;
                while (xreader.Read())
                {
                    // Counts end tags of elements whose local name is entry, at any depth and in
                    // any namespace. An empty element written as <entry/> produces no EndElement
                    // node, so it is not counted. Convert finishes entries on the same node type,
                    // so both passes agree and the progress value never goes past Maximum.
                    if (xreader.NodeType == XmlNodeType.EndElement && xreader.LocalName == "entry")
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Runs the whole conversion on the calling thread. Exceptions are not caught here;
        /// ButtonConvert_Click catches them and restores the buttons.
        /// </summary>
        private void Convert(string spmlFile, int signboxWidth, int signboxHeight)
        {
            // Buttons are disabled until the end, so a second conversion or a close cannot start
            // meanwhile. Every early return must enable them again.
            int countEntry = this.CountEntries(spmlFile);
            // The input has already been read in full at this point, so a missing lookup database
            // is reported only after that first pass.
            this.progressBar1.Minimum = 0;
            this.progressBar1.Maximum = countEntry;
            this.progressBar1.Visible = true;
            this.buttonConvert.Enabled = false;
            this.buttonClose.Enabled = false;

            // SQLite Database clear
            string dirName = System.IO.Path.GetDirectoryName(spmlFile);
            string baseName = System.IO.Path.GetFileNameWithoutExtension(spmlFile);
            // The output sits beside the input with the extension swapped; for example, dict.spml
            // gives dict.db. A file already at that path is reused and its tables are cleared
            // below.
            string dbFile = System.IO.Path.Combine(dirName, baseName + ".db");
            string iswadb = this.IswaDataPath();
            if (!System.IO.File.Exists(iswadb))
            {
                MessageBox.Show("ISWAコード変換用データベース (iswa2010data.db) がありません", 
                                this.ProductName, 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Information);
                // This branch restores the controls itself, because it returns without an
                // exception reaching ButtonConvert_Click.
                this.progressBar1.Visible = false;
                this.buttonConvert.Enabled = true;
                this.buttonClose.Enabled = true;
                return;
            }

            // The CREATE TABLE IF NOT EXISTS statements below let the same code serve a new file
            // or one left by an earlier run. The ISWA connection is used only through
            // _iswaCommand, which is handed to each Sign.
            using (SQLiteConnection _connector = new SQLiteConnection("Data Source = " + dbFile))
            using (SQLiteConnection _iswaConnector = new SQLiteConnection("Data Source = " + iswadb))
            {
                _iswaConnector.Open();
                _connector.Open();
                // All statements run in one transaction: the clearing of old rows and every insert
                // are committed together at the end.
                using (var transaction = _connector.BeginTransaction())
                using (SQLiteCommand _command = _connector.CreateCommand())
                using (SQLiteCommand _iswaCommand = _iswaConnector.CreateCommand())
                {
                    // The schema declares many more columns than the inserts below fill. Unfilled
                    // columns take their DEFAULT value or NULL.
                    _command.CommandText = "CREATE TABLE IF NOT EXISTS" +
                                            " Signs" +
                                               "(SignID INTEGER PRIMARY KEY," +
                                                " Gloss TEXT," +
                                                " Tag TEXT," +
                                                " StdGloss TEXT," +
                                                " IsCompound BOOLEAN DEFAULT 0," +
                                                " Yomi TEXT," +
                                                " Handshape TEXT," +
                                                " Position TEXT," +
                                                " Src TEXT," +
                                                " Dest TEXT," +
                                                " Modifier TEXT," +
                                                " Width INTEGER," +
                                                " Height INTEGER," +
                                                " InflectionType INTEGER DEFAULT 0," +
                                                " ModificationType INTEGER DEFAULT 0," +
                                                " NMS TEXT," +
                                                " forHandshape INTEGER DEFAULT 0," +
                                                " dHandshape TEXT," +
                                                " dPosition TEXT," +
                                                " dStart TEXT," +
                                                " dEnd TEXT," +
                                                " num_symb INTEGER," +
                                                " comment TEXT," +
                                                " CreationTime INTEGER," +
                                                " ModificationTime INTEGER)";
                    _command.ExecuteNonQuery();

                    _command.CommandText = "CREATE TABLE IF NOT EXISTS" +
                                           " Spelling(" +
                                                    "SignID INTEGER," +
                                                    " SubID INTEGER," +
                                                    " Sign TEXT," +
                                                    " SSS TEXT," +
                                                    " pos_x INTEGER," +
                                                    " pos_y INTEGER," +
                                                    " hand INTEGER DEFAULT 0," +
                                                    " changeableHand INTEGER DEFAULT 0," +
                                                    " turnableArrow INTEGER DEFAULT 0," +
                                                    " modifiableArrow INTEGER DEFAULT 0," +
                                                    " ExistHead BOOLEAN DEFAULT 0," +
                                                " PRIMARY KEY (SignID, SubID))";
                    _command.ExecuteNonQuery();

                    // This index covers the same columns as the Spelling primary key.
                    _command.CommandText = "CREATE INDEX IF NOT EXISTS symbolIndex on Spelling(SignID, SubID)";
                    _command.ExecuteNonQuery();

                    // The symbol sizes that SWGen and the sign finder read from a dictionary.
                    _command.CommandText = "CREATE TABLE IF NOT EXISTS SymbolSize(SSS TEXT PRIMARY KEY, Width INTEGER, Height INTEGER)";
                    _command.ExecuteNonQuery();

                    _command.CommandText = "CREATE TABLE IF NOT EXISTS" +
                                           " Translation(" +
                                                    "SignID INTEGER," +
                                                    " Japanese TEXT)";
                    _command.ExecuteNonQuery();

                    _command.CommandText = "CREATE INDEX IF NOT EXISTS transIndex on Translation(SignID)";
                    _command.ExecuteNonQuery();

                    _command.CommandText = "CREATE TABLE IF NOT EXISTS" +
                                           " Compounds(" +
                                                    "CompoundID INTEGER," +
                                                    " ConstituentID INTEGER," +
                                                    " ComponentOrder INTEGER," +
                                                    " Gloss TEXT," +
                                                    " Color TEXT)";
                    _command.ExecuteNonQuery();

                    _command.CommandText = "CREATE INDEX IF NOT EXISTS compoundIndex ON Compounds(CompoundID)";
                    _command.ExecuteNonQuery();

                    // Existing rows are deleted, so each run replaces the dictionary contents.
                    _command.CommandText = "DELETE FROM Signs";
                    // The deletes run inside the uncommitted transaction. If the run fails later,
                    // they are rolled back and the previous contents of the file remain.
                    _command.ExecuteNonQuery();

                    _command.CommandText = "DELETE FROM Spelling";
                    _command.ExecuteNonQuery();

                    _command.CommandText = "DELETE FROM Translation";
                    _command.ExecuteNonQuery();

                    _command.CommandText = "DELETE FROM Compounds";
                    _command.ExecuteNonQuery();

                    _command.CommandText = "DELETE FROM SymbolSize";
                    _command.ExecuteNonQuery();

                    // Counts every entry end tag, including entries that are skipped, so it
                    // reaches the total that CountEntries found.
                    int currentEntProcessed = 0;

                    using (XmlTextReader xreader = new XmlTextReader(spmlFile))
                    {
                        // Uses the same resolver setting as CountEntries, so both passes read the
                        // file the same way.
                        xreader.XmlResolver = null;
                        // These values carry over between elements until the next entry start
                        // resets them.
                        int id = -1;
                        List<string> terms = new List<string>();
                        string text = string.Empty;
                        while (xreader.Read())
                        {
                            if (xreader.NodeType == XmlNodeType.Element)
                            {
                                // Elements are matched by local name, so a namespace prefix on
                                // entry, term or text does not change the result. Other elements
                                // are passed over, but Read still visits their children.
                                string name = xreader.LocalName;
                                switch (name)
                                {
                                    case "entry":
                                        id = -1;
                                        terms.Clear();
                                        text = string.Empty;
                                        if (xreader.HasAttributes)
                                        {
                                            for (int i = 0; i < xreader.AttributeCount; i++)
                                            {
                                                xreader.MoveToAttribute(i);
                                                // Attributes are matched by Name, which includes any
                                                // prefix. Only the first attribute named id is used,
                                                // because the loop stops there.
                                                if (xreader.Name == "id")
                                                {
                                                    // On a parse failure id becomes 0, not -1, so no
                                                    // warning is shown for it.
                                                    int.TryParse(xreader.Value, out id);
                                                    break;
                                                }
                                            }
                                            // Moves the reader from the attribute back to the
                                            // element node, so the next Read continues with the
                                            // entry's content.
                                            xreader.MoveToElement();
                                        }
                                        // Warns, but the entry is still processed with id -1.
                                        if (id < 0)
                                        {
                                            MessageBox.Show("idを持たないentryが見つかりました");
                                        }
                                        break;
                                    // Each term element is appended in document order. The order
                                    // of the list is the order Sign receives.
                                    case "term":
                                        // ReadString moves the reader to the end of the element.
                                        terms.Add(xreader.ReadString());
                                        break;
                                    case "text":
                                        // If an entry has a second text element, it replaces the
                                        // first.
                                        text = xreader.ReadString();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (xreader.NodeType == XmlNodeType.EndElement && xreader.LocalName == "entry")
                            {
                                // Sign leaves Spelling null when there are fewer than two terms,
                                // so this guard must run before the Spelling count is read.
                                if (terms.Count > 1)
                                {
                                    // The same terms list object is passed for every entry. It is
                                    // cleared at the next entry start, after this entry's rows
                                    // have been written.
                                    Sign sign = new Sign(id, terms, text, _iswaCommand);
                                    // An entry whose Spelling comes back empty writes no rows at
                                    // all, not even into Signs or Translation.
                                    if (sign.Spelling.Count > 0)
                                    {
                                        // Centering is called with the form's sign box sizes
                                        // before any of the sign's values are read for the
                                        // inserts.
                                        sign.Centering(signboxWidth, signboxHeight);

                                        // The column lists match the schema above: SQLite column
                                        // names are case-insensitive, so Comment, Pos_x and Hand
                                        // match their columns.
                                        _command.CommandText = "INSERT INTO Signs (SignID, Gloss, Width, Height, Comment) VALUES (?, ?, ?, ?, ?)";
                                        // One command object is reused for four different inserts,
                                        // so its parameters are cleared and added again for each
                                        // statement. The ? placeholders are filled in the order
                                        // the parameters are added, so that order must follow the
                                        // column list.
                                        _command.Parameters.Clear();
                                        _command.Parameters.Add("SignID", DbType.Int32);
                                        _command.Parameters.Add("Gloss", DbType.String);
                                        _command.Parameters.Add("Width", DbType.Int32);
                                        _command.Parameters.Add("Height", DbType.Int32);
                                        _command.Parameters.Add("Comment", DbType.String);

                                        _command.Parameters[0].Value = sign.SignID;
                                        _command.Parameters[1].Value = sign.Gloss;
                                        _command.Parameters[2].Value = sign.Width;
                                        _command.Parameters[3].Value = sign.Height;
                                        _command.Parameters[4].Value = sign.Comment;

                                        _command.Prepare();
                                        _command.ExecuteNonQuery();

                                        foreach (Symbol sym in sign.Spelling)
                                        {
                                            // SubID comes from the parser and starts at 1 for each
                                            // sign; a repeated SignID would break the Spelling
                                            // primary key and stop the whole conversion.
                                            _command.CommandText = "INSERT INTO Spelling (SignID, SubID, SSS, Pos_x, Pos_y, Hand) VALUES (?, ?, ?, ?, ?, ?)";
                                            _command.Parameters.Clear();
                                            _command.Parameters.Add("SignID", DbType.Int32);
                                            _command.Parameters.Add("SubID", DbType.Int32);
                                            _command.Parameters.Add("SSS", DbType.String);
                                            _command.Parameters.Add("Pos_x", DbType.Int32);
                                            _command.Parameters.Add("Pos_y", DbType.Int32);
                                            _command.Parameters.Add("Hand", DbType.Int32);

                                            _command.Parameters[0].Value = sym.SignID;
                                            _command.Parameters[1].Value = sym.SubID;
                                            _command.Parameters[2].Value = sym.SSS;
                                            _command.Parameters[3].Value = sym.Pos_x;
                                            _command.Parameters[4].Value = sym.Pos_y;
                                            _command.Parameters[5].Value = sym.Hand;
                                            _command.ExecuteNonQuery();

                                            // SSS is the SymbolSize primary key, so OR IGNORE
                                            // keeps the first size stored for a symbol. If one
                                            // symbol appears in signs 5 and 9, the row from sign 5
                                            // stays and the insert for sign 9 is skipped without
                                            // an error.
                                            _command.CommandText = "INSERT OR IGNORE INTO SymbolSize (SSS, Width, Height) VALUES (?, ?, ?)";
                                            _command.Parameters.Clear();
                                            _command.Parameters.Add("SSS", DbType.String);
                                            _command.Parameters.Add("Width", DbType.Int32);
                                            _command.Parameters.Add("Height", DbType.Int32);
                                            _command.Parameters[0].Value = sym.SSS;
                                            // sym.W and sym.H are bound to the Width and Height
                                            // columns in that order.
                                            _command.Parameters[1].Value = sym.W;
                                            _command.Parameters[2].Value = sym.H;
                                            _command.ExecuteNonQuery();
                                        }

                                        // One Translation row is written per string. The table has
                                        // no key, so repeated strings produce repeated rows.
                                        foreach (string trans in sign.Translations)
                                        {
                                            _command.CommandText = "INSERT INTO Translation (SignID, Japanese) VALUES (?, ?)";
                                            _command.Parameters.Clear();
                                            _command.Parameters.Add("SignID", DbType.Int32);
                                            _command.Parameters.Add("Japanese", DbType.String);

                                            _command.Parameters[0].Value = sign.SignID;
                                            _command.Parameters[1].Value = trans;
                                            _command.Prepare();
                                            _command.ExecuteNonQuery();
                                        }
                                    }
                                }

                                currentEntProcessed++;
                                // The bar is updated every 10 entries and on the last one.
                                if (currentEntProcessed % 10 == 0 || currentEntProcessed >= countEntry)
                                {
                                    // For example, with 25 entries the bar is set at 10, 20 and
                                    // 25. When CountEntries finds no entries, no entry end tag is
                                    // read and this line is never reached.
                                    this.progressBar1.Value = currentEntProcessed;
                                }
                            }
                        }
                        // The commit happens only after the whole file has been read. An exception
                        // before this point leaves the using blocks and disposes the transaction
                        // uncommitted, which rolls back the deletes and inserts.
                        transaction.Commit();

                        MessageBox.Show("変換が完了しました", "SignPuddle to SWDic",
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            // Reached only on success. The failure path restores the same three controls in
            // ButtonConvert_Click.
            this.progressBar1.Visible = false;
            this.buttonConvert.Enabled = true;
            this.buttonClose.Enabled = true;
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            // This button is disabled while Convert runs.
            this.Close();
        }

        private void ButtonFile_Click(object sender, EventArgs e)
        {
            // The filter is set again on each click. The second choice lets any file be picked,
            // and the convert handler checks only that the file exists.
            this.openFileDialog1.Filter = "spmlファイル(*.spml)|*.spml|すべてのファイル(*.*)|*.*";

            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.textBoxPath.Text = this.openFileDialog1.FileName;
            }
        }

        private void ButtonConvert_Click(object sender, EventArgs e)
        {
            int signboxWidth, signboxHeight;

            // The path is taken from the text box as typed, so a path entered by hand skips the
            // .spml check that dropped files get.
            string path = this.textBoxPath.Text;

            if (!System.IO.File.Exists(path))
            {
                MessageBox.Show("指定されたファイルが存在しません\n" + path,
                                this.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop);
                return;
            }
            // Both sign box sizes must be integers before conversion starts.
            if (!int.TryParse(this.textBoxSignboxWidth.Text, out signboxWidth) ||
                !int.TryParse(this.textBoxSignboxHeight.Text, out signboxHeight))
            {
                // Reached when either text is not an int. Values such as 0 or -5 pass the check
                // and go to Convert unchanged, because no range is checked.
                MessageBox.Show("記号位置の調整値が正しくありません",
                                this.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop);
                return;
            }
            // Validation has passed by this point, so any failure from here on comes from reading
            // the XML or from the databases.
            try
            {
                this.Convert(path, signboxWidth, signboxHeight);
            }
            catch (Exception ex)
            {
                // A failed conversion commits nothing; the buttons that Convert disabled come back.
                MessageBox.Show(ex.Message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.progressBar1.Visible = false;
                this.buttonConvert.Enabled = true;
                this.buttonClose.Enabled = true;
            }
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, not during finalization,
        /// and then lets Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, positions and sizes of every control come from the form's resources through
        /// ApplyResources, so the layout is changed there and not in this code. Both the path box
        /// and the form get AllowDrop and the same two drag handlers, so a file can be dropped on
        /// either. Layout is suspended while the controls are added and resumed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignPuddleDictConv));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.textBoxSignboxHeight = new System.Windows.Forms.TextBox();
            this.textBoxSignboxWidth = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonConvert = new System.Windows.Forms.Button();
            this.buttonFile = new System.Windows.Forms.Button();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // textBoxSignboxHeight
            // 
            resources.ApplyResources(this.textBoxSignboxHeight, "textBoxSignboxHeight");
            this.textBoxSignboxHeight.Name = "textBoxSignboxHeight";
            // 
            // textBoxSignboxWidth
            // 
            resources.ApplyResources(this.textBoxSignboxWidth, "textBoxSignboxWidth");
            this.textBoxSignboxWidth.Name = "textBoxSignboxWidth";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonConvert
            // 
            resources.ApplyResources(this.buttonConvert, "buttonConvert");
            this.buttonConvert.Name = "buttonConvert";
            this.buttonConvert.UseVisualStyleBackColor = true;
            this.buttonConvert.Click += new System.EventHandler(this.ButtonConvert_Click);
            // 
            // buttonFile
            // 
            resources.ApplyResources(this.buttonFile, "buttonFile");
            this.buttonFile.Name = "buttonFile";
            this.buttonFile.UseVisualStyleBackColor = true;
            this.buttonFile.Click += new System.EventHandler(this.ButtonFile_Click);
            // 
            // textBoxPath
            // 
            resources.ApplyResources(this.textBoxPath, "textBoxPath");
            this.textBoxPath.AllowDrop = true;
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
            this.textBoxPath.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.ButtonClose_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.textBoxSignboxHeight);
            this.Controls.Add(this.textBoxSignboxWidth);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonConvert);
            this.Controls.Add(this.buttonFile);
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.label2);
            this.Name = "SignPuddleDictConv";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
