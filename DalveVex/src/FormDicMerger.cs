/*
 * Merges signs from a second sign dictionary, opened as an SQLite database, into the current one,
 * asking the user through DialogMerging what to do with them. ButtonMerge_Click copies the chosen
 * source file to a temporary file, opens both databases, prepares the copy with Db calls, and
 * hands both connections to Merge. The connections and the copy are released in a finally block.
 * Merge walks the source sign IDs, looks for matching destination signs, and inserts, updates,
 * skips or stops according to the user's answers while collecting a text log. The log is written
 * to a temporary file whose path is shown on the form, and Merge closes the form when it finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DalveVex
{
    public partial class FormDicMerger : Form
    {
        private string destDictionaryPath_;
        /// <summary>
        /// Path of the temporary copy of the source dictionary; every database call on the source
        /// goes through this copy, which is deleted on each return path below and in the finally
        /// block.
        /// </summary>
        private string srcDictionaryPath_;
        /// <summary>
        /// Collects one line per added or updated sign plus a closing line; it reaches the log file
        /// only at the end of Merge, so nothing is written if Merge throws first.
        /// </summary>
        private StringBuilder log = new StringBuilder();

        public FormDicMerger(string destDicPath)
        {
            InitializeComponent();
            destDictionaryPath_ = destDicPath;
        }

        /// <summary>
        /// The destination box shows Db.DbPath; the destination connection used later comes from
        /// Db.Connect() called with no path.
        /// </summary>
        private void FormDicMerge_Load(object sender, EventArgs e)
        {
            textBoxDestDictionary.Text = Db.DbPath;
        }

        /// <summary>
        /// Only an OK result changes the source path box; cancelling keeps the previous text.
        /// </summary>
        private void ButtonFindFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                textBoxOSrcDictionary.Text = openFileDialog1.FileName;
            }
        }

        private void ButtonMerge_Click(object sender, EventArgs e)
        {
            string srcDictionaryPath = textBoxOSrcDictionary.Text;

            // An empty box or a path to a missing file shows a warning and leaves the form usable
            // for another try.
            if (string.IsNullOrEmpty(srcDictionaryPath) || !File.Exists(srcDictionaryPath))
            {
                MessageBox.Show(
                    DalveVex.Properties.Resources.EnterDictionaryPath,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Work on a copy so the Db calls below that run against the source act on the
            // temporary file, not on the user's file.
            srcDictionaryPath_ = Path.GetTempFileName();
            File.Copy(srcDictionaryPath, srcDictionaryPath_, true);

            // If either connection cannot be opened, whatever was already opened is closed and the
            // copy is deleted before returning.
            var destDicConnection = Db.Connect();
            if (destDicConnection == null)
            {
                File.Delete(srcDictionaryPath_);
                return;
            }

            var srcDicConnection = Db.Connect(srcDictionaryPath_);
            if (srcDicConnection == null)
            {
                Db.Close(destDicConnection);
                File.Delete(srcDictionaryPath_);
                return;
            }

            Db.AddNewFields(srcDictionaryPath_);
            // These buttons are not re-enabled afterwards; Merge closes the form when it finishes.
            buttonClose.Enabled = false;
            buttonMerge.Enabled = false;
            buttonFindFile.Enabled = false;

            // The log goes to its own temporary file, which is not deleted; its path is painted
            // now because the merge runs on the UI thread and blocks normal repainting.
            string logPath = Path.GetTempFileName();
            logPathLabel.Text = logPath;
            logPathLabel.Refresh();
            try
            {
                using (StreamWriter logwriter = new StreamWriter(logPath))
                {
                    Merge(destDicConnection, srcDicConnection, logwriter);
                }
            }
            finally
            {
                Db.Close(destDicConnection);
                Db.Close(srcDicConnection);
                File.Delete(srcDictionaryPath_);
            }
        }

        private void Merge(
            System.Data.SQLite.SQLiteConnection destDicConnection,
            System.Data.SQLite.SQLiteConnection srcDicConnection,
            StreamWriter logwriter)
        {
            // Both tables are created through the source connection, so on the temporary copy.
            Db.CreateTranslationTable(srcDicConnection);
            Db.CreateCompoundTable(srcDicConnection);

            var srcSignIDs = Db.GetSignIDDataSet(srcDicConnection);
            int recordCount = srcSignIDs.Tables[0].Rows.Count;
            progressBar1.Minimum = 0;
            // Maximum is recordCount - 1 so that Value = i stays in range at the last index; with
            // 0 records it is clamped to 0 and the loop does not run.
            progressBar1.Maximum = Math.Max(recordCount - 1, 0);

            // Once addAll is set, later unmatched signs are inserted without asking, but signs
            // with a match still get a dialog; aborted selects the final message and log line.
            var addAll = false;
            var aborted = false;

            for (int i = 0;i < recordCount;++ i)
            {
                progressBar1.Value = i;
                // One-based counter, e.g. "3/10" when i is 2 of 10 records.
                labelProgress.Text = (i + 1).ToString() + "/" + recordCount.ToString();
                labelProgress.Update();

                int signID = int.Parse(srcSignIDs.Tables[0].Rows[i][0].ToString());
                DBSign srcSign = Db.GetDbSign(signID, srcDicConnection);
                // Source signs that could not be read, or that have a non-empty StdGloss, are not
                // merged.
                if (srcSign == null || !string.IsNullOrEmpty(srcSign.StdGloss))
                {
                    continue;
                }

                srcSign.Meanings = Db.GetMeanings(signID, srcDicConnection);
                var srcSpelling = Db.GetSpelling(signID, srcDicConnection);
                // GetDbSigns receives the sign with SignId 0; the source ID is restored straight
                // after because later lookups and the dialogs use it.
                srcSign.SignId = 0;
                var foundDbSigns = Db.GetDbSigns(srcSign);
                srcSign.SignId = signID;

                DBSign foundDbSign = null;

                // The first candidate is the default target. A candidate equal by CompareTo and by
                // spelling means the sign is already present, so it is skipped. Among several
                // candidates, one with the same spelling is preferred, then one with the same
                // CreationTime, otherwise the first stays.
                if (foundDbSigns.Count > 0)
                {
                    foundDbSign = foundDbSigns[0];

                    bool foundSimilarSign = false;
                    foreach(var foundDbSign2 in foundDbSigns)
                    {
                        foundDbSign2.Meanings = Db.GetMeanings(foundDbSign2.SignId, destDicConnection);
                        var foundSpelling = Db.GetSpelling(foundDbSign2.SignId, destDicConnection);
                        if (srcSign.CompareTo(foundDbSign2) == 0 && 
                            CompareSpellings(foundSpelling, srcSpelling) == 0)
                        {
                            foundSimilarSign = true;
                            break;
                        }
                    }
                    if (foundSimilarSign)
                    {
                        continue;
                    }

                    // With a single candidate there is nothing to choose, so it remains the
                    // target.
                    if (foundDbSigns.Count > 1)
                    {
                        bool foundSimilarSpelling = false;
                        foreach (var foundDbSign2 in foundDbSigns)
                        {
                            var foundSpelling = Db.GetSpelling(foundDbSign2.SignId, destDicConnection);

                            if (CompareSpellings(srcSpelling, foundSpelling) == 0)
                            {
                                foundSimilarSpelling = true;
                                foundDbSign = foundDbSign2;  // Replace the first found sign with this sign.
                                break;
                            }
                        }

                        if (!foundSimilarSpelling)
                        {
                            foreach (var foundDbSign2 in foundDbSigns)
                            {
                                if (srcSign.CreationTime == foundDbSign2.CreationTime)
                                {
                                    foundDbSign = foundDbSign2;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (foundDbSign == null)  // Destination dictionary doesn't have this sign. Ask if he or she wants to add it.
                {
                    if (addAll)
                    {
                        // A new sign gets the value from Db.GetMaxSignID plus one, read again for
                        // each insert.
                        var maxSignID = Db.GetMaxSignID();
                        srcSign.SignId = maxSignID + 1;
                        Db.InsertSign(srcSign, srcSpelling, true);
                        log.AppendFormat("Added: ({0}) {1}", srcSign.SignId, srcSign.Gloss);
                        log.AppendLine();
                    }
                    else
                    {
                        var dialog = new DialogMerging(false, null, new Sign(srcSign, srcSpelling))
                        {
                            StartPosition = FormStartPosition.CenterScreen
                        };
                        dialog.ShowDialog();
                        dialog.Dispose();

                        // Any answer other than Add, AddAll or Abort adds nothing for this sign
                        // and moves on.
                        if (dialog.Response == DialogMerging.Responses.Add ||
                            dialog.Response == DialogMerging.Responses.AddAll)
                        {
                            var maxSignID = Db.GetMaxSignID();
                            srcSign.SignId = maxSignID + 1;
                            Db.InsertSign(srcSign, srcSpelling, true);
                            log.AppendFormat("Added: ({0}) {1}", srcSign.SignId, srcSign.Gloss);
                            log.AppendLine();
                            if (dialog.Response == DialogMerging.Responses.AddAll)
                            {
                                // From here on the branch above inserts unmatched signs without
                                // showing the dialog.
                                addAll = true;
                            }
                        }
                        else if (dialog.Response == DialogMerging.Responses.Abort)
                        {
                            aborted = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Compare destination sign with source sign.
                    var destSpelling = Db.GetSpelling(foundDbSign.SignId, destDicConnection);

                    var dialog = new DialogMerging(true, 
                        new Sign(foundDbSign, destSpelling),
                        new Sign(srcSign, srcSpelling))
                    {
                        StartPosition = FormStartPosition.CenterScreen
                    };
                    dialog.ShowDialog();
                    dialog.Dispose();

                    // Replace keeps the destination ID and its meanings: destination meanings not
                    // in the source list by Contains are appended before the update. Example:
                    // source {a, b} and destination {b, c} give {a, b, c} under the destination
                    // ID.
                    if (dialog.Response == DialogMerging.Responses.Replace)
                    {
                        if (srcSign.Meanings != null && foundDbSign.Meanings != null)
                        {
                            foreach (var meaning in foundDbSign.Meanings)
                            {
                                if (!srcSign.Meanings.Contains(meaning))
                                {
                                    srcSign.Meanings.Add(meaning);
                                }
                            }
                        }

                        srcSign.SignId = foundDbSign.SignId;
                        Db.UpdateSign(srcSign, srcSpelling, true);
                        log.AppendFormat("Updated: ({0}) {1}", srcSign.SignId, srcSign.Gloss);
                        log.AppendLine();
                    }
                    else if (dialog.Response == DialogMerging.Responses.Add)
                    {
                        var maxSignID = Db.GetMaxSignID();
                        srcSign.SignId = maxSignID + 1;
                        Db.InsertSign(srcSign, srcSpelling, true);
                        log.AppendFormat("Added: ({0}) {1}", srcSign.SignId, srcSign.Gloss);
                        log.AppendLine();
                    }
                    else if (dialog.Response == DialogMerging.Responses.Abort)
                    {
                        aborted = true;
                        break;
                    }
                }
            }

            // Both outcomes end with a message box and one closing log line.
            if (aborted)
            {
                MessageBox.Show(
                    DalveVex.Properties.Resources.MergingAborted,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                log.AppendLine("Merging dictionary was aborted.");
            }
            else
            {
                MessageBox.Show(
                    DalveVex.Properties.Resources.MergingCompleted,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                log.AppendLine("Merging dictionary was completed");
            }

            // Closing the form does not stop this method, so the log is still written; the
            // caller's finally block then releases the connections and the copy.
            Close();
            logwriter.Write(log);
        }

        /// <summary>
        /// Orders two spellings: null before non-null, then by symbol count, then symbol by symbol
        /// on Sss, PosX and PosY. Merge only tests the result against 0. Example: three symbols
        /// against two gives 1; two empty lists give 0.
        /// </summary>
        private int CompareSpellings(List<DbIswa> spelling1, List<DbIswa> spelling2)
        {
            if (spelling1 == null && spelling2 == null)
            {
                return 0;
            }
            else if (spelling1 == null && spelling2 != null)
            {
                return -1;
            }
            else if (spelling1 != null && spelling2 == null)
            {
                return 1;
            }

            var compareResult = spelling1.Count - spelling2.Count;
            if (compareResult != 0)
            {
                return compareResult;
            }

            for (int i = 0; i < spelling1.Count; ++i)
            {
                compareResult = spelling1[i].Sss.CompareTo(spelling2[i].Sss);
                if (compareResult != 0)
                {
                    return compareResult;
                }

                compareResult = spelling1[i].PosX - spelling2[i].PosX;
                if (compareResult != 0)
                {
                    return compareResult;
                }

                compareResult = spelling1[i].PosY - spelling2[i].PosY;
                if (compareResult != 0)
                {
                    return compareResult;
                }
            }

            // Reached only when every symbol matched, so the value here is 0.
            return compareResult;
        }

        /// <summary>
        /// Gives 0 when both lists are the same reference, including both null, or equal element by
        /// element by CompareTo, and 1 otherwise; it never returns a negative value, so it reports
        /// equality only, not order.
        /// </summary>
        private int CompareConstituents(List<DBSign> srcDbSigns, List<DBSign> destDbSigns)
        {
            int compareResult = 0;
            if (srcDbSigns == destDbSigns)
            {
                compareResult = 0;
            }
            else if (srcDbSigns == null || destDbSigns == null || srcDbSigns.Count != destDbSigns.Count)
            {
                compareResult = 1;
            }
            else
            {
                for (int i = 0; i < srcDbSigns.Count; ++ i)
                {
                    if (srcDbSigns[i].CompareTo(destDbSigns[i]) != 0)
                    {
                        compareResult = 1;
                        break;
                    }
                }
            }

            return compareResult;
        }

        /// <summary>
        /// The dialog has no control box, so this button is the visible way to close it; it is
        /// disabled while a merge runs.
        /// </summary>
        private void ButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
