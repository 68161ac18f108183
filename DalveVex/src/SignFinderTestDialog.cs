/*
 * Runs a sign-recognition test in one of two modes: a sample list file, or a folder of sample
 * files checked against one correct sign ID. OkButton_ClickAsync validates the inputs on the UI
 * thread. It then calls SignFinderTest.TestWithSampleList or SignFinderTest.Test inside Task.Run,
 * disabling OK and Close until the call finishes, and writes the returned text or formatted rows
 * into resultTextBox. The two radio handlers set the static mode flag and enable only the inputs
 * for that mode. Load checks the sample-list radio, so that mode is where every opening starts.
 * SignFinderTestResult carries one row of the folder-mode output.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data.SQLite;
using System.Threading.Tasks;

namespace DalveVex
{
    /// <summary>
    /// 手話単語識別テストを行うダイアログ。
    /// </summary>
    public partial class SignFinderTestDialog : Form
    {
        /// <summary>
        /// Static, so the last chosen folder is offered again the next time this dialog is opened
        /// in the same process.
        /// </summary>
        private static string _selectedFolder;
        /// <summary>
        /// Written only by the radio handlers; OkButton_ClickAsync branches on this flag rather
        /// than on the radio buttons.
        /// </summary>
        private static bool _useSampleListFile;

        public SignFinderTestDialog()
        {
            InitializeComponent();
        }

        private void DirectoryBrowseButton_Click(object sender, EventArgs e)
        {
            var dlg = new FolderBrowserDialog()
            {
                Description = "サンプル単語が保存されているフォルダを指定してください",
                RootFolder = Environment.SpecialFolder.Desktop
            };
            if (!String.IsNullOrEmpty(_selectedFolder))
            {
                dlg.SelectedPath = _selectedFolder;
            }
            dlg.ShowNewFolderButton = false;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                sampleSignFolderTextBox.Text = dlg.SelectedPath;
                _selectedFolder = dlg.SelectedPath;
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Being async void, an exception not caught here would not reach the caller, so each
        /// Task.Run await is wrapped in try/catch.
        /// </summary>
        private async void OkButton_ClickAsync(object sender, EventArgs e)
        {
            int lowestOrder;
            string resultText = "";
            // Controls are read here, on the UI thread; the test itself runs on a worker thread.
            bool integrateArrows = integratingArrowCheckBox.Checked;

            // An empty box means no rank limit, so 999999 stands in for "report every rank". A
            // value that is not a number, or is zero or below, falls back to 100.
            if (String.IsNullOrEmpty(lowestOrderComboBox.Text.Trim()))
            {
                lowestOrder = 999999;
            }
            else if (!Int32.TryParse(lowestOrderComboBox.Text, out lowestOrder) || lowestOrder <= 0)
            {
                lowestOrder = 100;
            }

            // Sample-list mode checks only that a path was entered; CheckFileExists in the browse
            // dialog covers files picked there.
            if (_useSampleListFile)
            {
                if (string.IsNullOrEmpty(sampleListFileTextBox.Text))
                {
                    MessageBox.Show("サンプルリストファイルを指定してください", ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The progress bar is shown only in this mode; folder mode changes only the cursor
                // and buttons.
                Cursor = Cursors.WaitCursor;
                okButton.Enabled = false;
                closeButton.Enabled = false;
                progressBar1.Visible = true;
                // Copied into a local so the worker lambda captures a string, not the control.
                string sampleListFile = sampleListFileTextBox.Text;
                try
                {
                    // Awaiting resumes on the UI thread, so the control updates after it can run
                    // directly.
                    await Task.Run(() => 
                    {
                        resultText = SignFinderTest.TestWithSampleList(
                            sampleListFile, lowestOrder, integrateArrows);
                    });
                }
                catch (Exception ex)
                {
                    // On failure resultText stays "", so the result box is cleared.
                    MessageBox.Show(ex.Message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Reached after both success and a caught exception, so the dialog is always
                // usable again.
                okButton.Enabled = true;
                closeButton.Enabled = true;
                Cursor = Cursors.Default;
                progressBar1.Visible = false;
            }
            else
            {
                // チェック
                if (string.IsNullOrEmpty(sampleSignFolderTextBox.Text) ||
                    string.IsNullOrEmpty(correctSignIDTextBox.Text))
                {
                    MessageBox.Show("必要事項を入力してください", ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Each check that fails shows a message and returns before any control is
                // disabled, leaving the previous result text in place.
                if (!Directory.Exists(sampleSignFolderTextBox.Text))
                {
                    MessageBox.Show("サンプル単語フォルダが存在しません");
                    return;
                }
                // GetFiles lists only the folder's top level and takes every file, whatever its
                // extension.
                var sampleFiles = Directory.GetFiles(sampleSignFolderTextBox.Text);
                if (sampleFiles.Length < 1)
                {
                    MessageBox.Show("サンプル単語フォルダにファイルがありません");
                    return;
                }
                int correctSignID;
                if (!Int32.TryParse(correctSignIDTextBox.Text, out correctSignID))
                {
                    MessageBox.Show("正解単語IDには整数値を指定してください");
                    return;
                }
                // The ID must be registered in Db; a parsed integer alone is not enough.
                if (!Db.Exists(correctSignID))
                {
                    MessageBox.Show("指定されたIDを持つ手話単語が登録されていません");
                    return;
                }
                Cursor = Cursors.WaitCursor;
                okButton.Enabled = false;
                closeButton.Enabled = false;

                // Stays null if Test throws, so the formatting loop is skipped and the box is
                // cleared.
                SignFinderTestResult[] results = null;
                try
                {
                    await Task.Run(() =>
                    {
                        results = SignFinderTest.Test(sampleFiles, correctSignID, lowestOrder, 
                            integrateArrows);
                    });
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (results != null)
                {
                    foreach (var result in results)
                    {
                        // One line per result, e.g. Order 2 and Similarity 0.85 for a.swml gives
                        // "2, 0.850, a.swml (time)".
                        resultText +=
                            $"{result.Order}, {result.Similarity.ToString("0.000")}, {result.SwmlFileName}" +
                            $" ({result.LastWriteTime.ToString()}){Environment.NewLine}";
                    }
                }

                Cursor = Cursors.Default;
                okButton.Enabled = true;
                closeButton.Enabled = true;
            }
            resultTextBox.Text = resultText;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void SignBrowseButton_Click(object sender, EventArgs e)
        {
            // A SelectedSignID below 1 is taken as no selection and leaves the ID box unchanged.
            var frm = new FormSignList(null);
            frm.ShowDialog();
            if (frm.SelectedSignID >= 1)
            {
                correctSignIDTextBox.Text = frm.SelectedSignID.ToString();
            }
            frm.Dispose();
        }

        private void RadioButtonSingleSign_CheckedChanged(object sender, EventArgs e)
        {
            // Neither radio handler reads Checked, so each also runs when its button is being
            // unchecked.
            _useSampleListFile = false;
            correctSignIDTextBox.Enabled = true;
            signBrowseButton.Enabled = true;
            sampleSignFolderTextBox.Enabled = true;
            directoryBrowseButton.Enabled = true;
            sampleListFileTextBox.Enabled = false;
            sampleListBrowseButton.Enabled = false;
        }

        private void RadioButtonSampleList_CheckedChanged(object sender, EventArgs e)
        {
            _useSampleListFile = true;
            correctSignIDTextBox.Enabled = false;
            signBrowseButton.Enabled = false;
            sampleSignFolderTextBox.Enabled = false;
            directoryBrowseButton.Enabled = false;
            sampleListFileTextBox.Enabled = true;
            sampleListBrowseButton.Enabled = true;
        }

        private void SampleListBrowseButton_Click(object sender, EventArgs e)
        {
            var openFileDlg = new OpenFileDialog();

            openFileDlg.FileName = "samples.txt";
            openFileDlg.InitialDirectory =
              Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            openFileDlg.Title = "サンプルリストファイルを選択してください";
            openFileDlg.RestoreDirectory = true;
            // CheckFileExists makes the dialog refuse a name that does not exist on disk.
            openFileDlg.CheckFileExists = true;
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                sampleListFileTextBox.Text = openFileDlg.FileName;
            }
        }

        private void ResultTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects the whole result text so it can be copied in one step.
            if (e.Control && e.KeyCode == Keys.A)
            {
                resultTextBox.SelectAll();
            }
        }

        private void SignFinderTestDialog_Load(object sender, EventArgs e)
        {
            // Overrides the designer's default of single-sign mode, and the CheckedChanged
            // handlers set the flag and enabled states to match.
            radioButtonSampleList.Checked = true;
        }
    }

    /// <summary>
    /// 手話単語識別テストの結果を保存する。
    /// </summary>
    public class SignFinderTestResult
    {
        /// <summary>
        /// Filled in by SignFinderTest.Test; the dialog formats these four fields into one line of
        /// resultTextBox.
        /// </summary>
        public string SwmlFileName;
        public DateTime LastWriteTime;
        public int Order;
        public double Similarity;

        public SignFinderTestResult(
            string swmlfileName, DateTime lastWriteTime, int order, double similarity)
        {
            SwmlFileName = swmlfileName;
            LastWriteTime = lastWriteTime;
            Order = order;
            Similarity = similarity;
        }
    }
}
