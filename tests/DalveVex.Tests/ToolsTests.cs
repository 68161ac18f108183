/*
 * Drives the main window's tool commands end to end. Each test starts a fresh Form1 through
 * TestApp.Start and invokes a private menu handler by reflection inside TestApp.Run. A callback
 * answers every dialog the handler opens by setting controls and calling button handlers. Where a
 * command makes Db read its tables again, the run is wrapped in TestApp.ReadingTables so the
 * asserts wait for the background spelling table. Results are read back from dialog fields,
 * settings, the view, or straight from the SQLite file through Sql.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DalveVex.Tests
{
    public class ToolsTests
    {
        // Runs SQL on a dictionary; returns the first column of the first row, if any.
        static object Sql(string dbPath, string sql)
        {
            using (var conn = new SQLiteConnection("Data Source=" + dbPath + "; Version=3;"))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    // Callers pass UPDATE statements, which return no result set, so they ignore
                    // the value. With no explicit transaction each statement commits before the
                    // connection closes, so the application sees the change when it opens the
                    // file.
                    return cmd.ExecuteScalar();
                }
            }
        }

        static T Field<T>(object o, string name)
        {
            // The cast must match the field's actual type. A name that GetField cannot find makes
            // it return null, and the call then throws.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        static Control Find(Form f, string name)
        {
            // Controls.Find with true searches every nested level; indexing [0] throws when no
            // control has that name.
            return f.Controls.Find(name, true)[0];
        }

        // Job 10: Preferences' OK re-lays the view out and points Db at the chosen dictionary.
        [Fact]
        public void PreferencesChangeTheViewAndTheDictionary()
        {
            using (Form1 form = TestApp.Start())
            {
                string alt = TestApp.CopyOfDictionary();
                Sql(alt, "UPDATE Signs SET Gloss='祖父' WHERE SignID=1");
                // The whole dialog run sits inside ReadingTables because OK points Db at another
                // dictionary. The wait ends once the spelling table object differs from the one
                // held before.
                TestApp.ReadingTables(() => TestApp.Run(() => TestApp.Call(form, "PrefMenuItem_Click", null, null), dlg =>
                {
                    // Any window other than FormPref is the one the colour button opens. Its
                    // ColorDialog is reached through the window's owner field.
                    if (!(dlg is FormPref))
                    {
                        // The colour dialog of the print gloss colour button: pick a colour, OK.
                        Field<ColorDialog>(dlg, "owner").Color = Color.FromArgb(255, 128, 128);
                        foreach (Control c in dlg.Controls)
                            if (c is Button && c.Text == "OK")
                                ((Button)c).PerformClick();
                        return;
                    }
                    // This call opens the colour window modally. Run's timer, which keeps ticking,
                    // answers that window, so the lines below run only after a colour has been
                    // picked.
                    TestApp.Call(dlg, "ButtonPrtGlossColor_Click", null, null);
                    Find(dlg, "textBoxSignBoxWidth").Text = "200";
                    Find(dlg, "comboBoxLineSep").Text = "";
                    Find(dlg, "textBoxDB2Path").Text = alt;
                    ((RadioButton)Find(dlg, "secondaryDicRadioButton")).Checked = true;
                    TestApp.Call(dlg, "ButtonOK_Click", null, null);
                }));
                Assert.Equal(200, form._vlm.GetCurrentSignBoxRectangle(true).Width);
                // The field left empty keeps its value.
                Assert.Equal(20, Properties.Settings.Default.LineSpace);
                Assert.Equal(alt, Db.DbPath);
                // The alternative copy's SignID 1 was renamed 祖父 above, so finding that gloss
                // shows the lookup reads the new file.
                Assert.True(form.LookupGloss("祖父"));
                // The colour is stored as an "R, G, B" string.
                Assert.Equal("255, 128, 128", Properties.Settings.Default.PrtGlossColorStr);

                // The dialog opens on the saved colour, and OK keeps it.
                TestApp.Run(() => TestApp.Call(form, "PrefMenuItem_Click", null, null), dlg => TestApp.Call(dlg, "ButtonOK_Click", null, null));
                Assert.Equal("255, 128, 128", Properties.Settings.Default.PrtGlossColorStr);

                // Default then Cancel keeps the saved preferences, in memory and on disk.
                TestApp.Run(() => TestApp.Call(form, "PrefMenuItem_Click", null, null), dlg =>
                {
                    TestApp.Call(dlg, "ButtonDefault_Click", null, null);
                    ((Button)Find(dlg, "buttonCancel")).PerformClick();
                });
                // Reload reads the saved settings file again, so the second check proves the
                // stored value, and not only memory, is still 200.
                Assert.Equal(200, Properties.Settings.Default.SignBoxWidth);
                Properties.Settings.Default.Reload();
                Assert.Equal(200, Properties.Settings.Default.SignBoxWidth);
                Assert.Equal(alt, Properties.Settings.Default.AltDictPath);

                // Default then OK stores the defaults, the print gloss colour among them.
                TestApp.ReadingTables(() => TestApp.Run(() => TestApp.Call(form, "PrefMenuItem_Click", null, null), dlg =>
                {
                    TestApp.Call(dlg, "ButtonDefault_Click", null, null);
                    TestApp.Call(dlg, "ButtonOK_Click", null, null);
                }));
                Assert.Equal(150, Properties.Settings.Default.SignBoxWidth);
                // A default colour is stored by name, while a picked one is stored as an RGB
                // triple.
                Assert.Equal("Gray", Properties.Settings.Default.PrtGlossColorStr);
            }
        }

        // Job 11: the dictionary's own sign ranks first among the similar signs.
        [Fact]
        public void SimilarSignsRankTheSameSignFirst()
        {
            using (Form1 form = TestApp.Start())
            {
                // LookupGloss makes 母 the current sign, which FindSimilar compares against the
                // dictionary.
                form.LookupGloss("母");
                List<SFResult> results = null;
                List<string> messages = TestApp.Run(() => TestApp.Call(form, "FindSimilarMenuItem_Click", null, null), dlg =>
                {
                    // The dialog's result list is read before Close; its first element is the
                    // best-ranked match.
                    results = Field<List<SFResult>>(dlg, "dictResults");
                    dlg.Close();
                });
                Assert.Empty(messages);
                Assert.Equal(2, results[0].SignID);
                Assert.Equal("母", results[0].Gloss);
            }
        }

        // A sign of a movement symbol alone, saved to the dictionary, is found first again.
        [Fact]
        public void SimilarSignsOfMovementsAlone()
        {
            using (Form1 form = TestApp.Start())
            {
                // Arming the first symbol of submenu 12 makes the next canvas click place it
                // inside the sign box.
                form._armedSymbol = SymbolMenu.subMenus[12][0];
                Rectangle box = form._vlm.GetCurrentSignBoxRectangle(true);
                form.ClickCanvas(box.Left + 60, box.Top + 90, false);
                ((TextBox)Find(form, "textBoxGloss")).Text = "動き";
                // The save adds a new row, whose SignID is the largest in the dictionary, so the
                // later assert can compare against GetMaxSignID.
                Assert.True(form.SaveSignToDictionary(false));
                List<SFResult> results = null;
                TestApp.Run(() => TestApp.Call(form, "FindSimilarMenuItem_Click", null, null), dlg =>
                {
                    results = Field<List<SFResult>>(dlg, "dictResults");
                    dlg.Close();
                });
                Assert.Equal(Db.GetMaxSignID(), results[0].SignID);
                // This range rejects a zero score for the top match without fixing its exact
                // value.
                Assert.InRange(results[0].Similarity, 0.01, 1);
            }
        }

        // Job 12: each sign of the region gets the gloss of its closest dictionary sign.
        [Fact]
        public void TranslateGlossesTheMarkedSigns()
        {
            using (Form1 form = TestApp.Start())
            {
                form.LookupGloss("見る_目");
                // Right moves on to a second sign position, so 父 becomes the second sign of the
                // line.
                form.HandleKey(Keys.Right);
                form.LookupGloss("父");
                form.HandleKey(Keys.Home);
                // Home returns to the first sign, and Shift+Right stretches the region over both
                // signs, which gives two results in sign order.
                form.HandleKey(Keys.Shift | Keys.Right);
                List<SFResult> results = null;
                TestApp.Run(() => TestApp.Call(form, "TranslateMenuItem_Click", null, null), dlg =>
                {
                    results = Field<List<SFResult>>(dlg, "_dictResults");
                    dlg.Close();
                });
                // These are the SignIDs of the matching entries in the sample dictionary, listed
                // in the order of the marked signs.
                Assert.Equal(new[] { 4, 1 }, results.ConvertAll(r => r.SignID));
                Assert.StartsWith("お父さん", results[1].Meaning);
            }
        }

        // Job 13: the signs of another dictionary are merged in, and can be looked up afterwards.
        [Fact]
        public void MergedDictionarySignsCanBeLookedUp()
        {
            using (Form1 form = TestApp.Start())
            {
                string src = TestApp.CopyOfDictionary();
                // In the source copy SignID 4 gets a new gloss and an empty Tag, and its spelling
                // row 2 gets new Sign and changeableHand values. The other rows match the
                // destination's.
                Sql(src, "UPDATE Signs SET Gloss='聞く', Tag='' WHERE SignID=4; UPDATE Spelling SET Sign='聞く', changeableHand=1 WHERE SignID=4 AND SubID=2");
                bool started = false;
                List<string> messages = null;
                // Two kinds of window reach this callback. DialogMerging asks about one sign at a
                // time: duplicates are skipped and new signs are added. The first other window is
                // the merger, which gets the source path and Merge, and the started flag keeps it
                // from being answered twice.
                TestApp.ReadingTables(() => messages = TestApp.Run(() => TestApp.Call(form, "MergeDicMenuItem_Click", null, null), dlg =>
                {
                    if (dlg is DialogMerging merging)
                        TestApp.Call(merging, Field<bool>(merging, "duplicated_") ? "ButtonSkip_Click" : "ButtonAdd_Click", null, null);
                    else if (!started)
                    {
                        started = true;
                        Find(dlg, "textBoxOSrcDictionary").Text = src;
                        TestApp.Call(dlg, "ButtonMerge_Click", null, null);
                        // The merge runs inside the Merge handler, with the DialogMerging windows
                        // answered meanwhile, so closing the merger afterwards ends the command.
                        dlg.Close();
                    }
                }));
                Assert.Contains(Properties.Resources.MergingCompleted, messages);
                Assert.True(form.LookupGloss("聞く"));
                Assert.Equal(3, form.CurrentSign.Symbols.Count);
                // The merged spelling keeps the source's Sign and changeableHand columns.
                Assert.Equal("聞く1", Sql(Db.DbPath, "SELECT Sign || changeableHand FROM Spelling WHERE SubID=2 AND SignID=(SELECT SignID FROM Signs WHERE Gloss='聞く')"));
            }
        }

        // Job 14: the sign finder test runs on sample files that Export wrote; Browse lists the
        // dictionary's signs.
        [Fact]
        public void SignFinderTestRunsOnExportedSamples()
        {
            using (Form1 form = TestApp.Start())
            {
                form.LookupGloss("父");
                string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(folder);
                // ExportSigns writes the sample files the finder test reads, 1.swml among them.
                form.ExportSigns(folder);

                string result = null;
                int picked = 0;
                bool okEnabled = false;
                List<string> messages = TestApp.Run(() => TestApp.Call(form, "SignFinderTestMenuItem_Click", null, null), dlg =>
                {
                    if (dlg is FormSignList list)
                    {
                        ListView view = (ListView)Find(list, "listViewSigns");
                        Assert.Equal(6, view.Items.Count);
                        view.Items[0].Selected = true;
                        TestApp.Call(list, "ButtonOK_Click", null, null);
                        // The selection is read after OK, and the test expects the first listed
                        // sign to have SignID 1.
                        picked = list.SelectedSignID;
                    }
                    else if (result == null)
                    {
                        // The empty string marks the finder dialog as handled, so a later window
                        // that is not the sign list skips this branch.
                        result = "";
                        ((RadioButton)Find(dlg, "radioButtonSingleSign")).Checked = true;
                        // Browse opens FormSignList modally; Run answers it through the branch
                        // above while this call waits.
                        TestApp.Call(dlg, "SignBrowseButton_Click", null, null);
                        Find(dlg, "sampleSignFolderTextBox").Text = folder;
                        // A rank limit that is not a number falls back to 100.
                        Find(dlg, "lowestOrderComboBox").Text = "abc";
                        TestApp.Call(dlg, "OkButton_ClickAsync", null, null);
                        // The test runs in the background; the dialog writes the result when done.
                        for (int i = 0; i < 200 && Find(dlg, "resultTextBox").Text == ""; i++)
                        {
                            // DoEvents lets the async handler's continuations run on this UI
                            // thread; the loop gives up after 200 × 50 ms, about 10 seconds.
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(50);
                        }
                        result = Find(dlg, "resultTextBox").Text;
                        // A sample that holds no sign fails the run: reported, and OK works again.
                        File.WriteAllText(Path.Combine(folder, "empty.swml"), "<swml />");
                        TestApp.Call(dlg, "OkButton_ClickAsync", null, null);
                        // The OK button is disabled while a run is in progress, so waiting for it
                        // to be enabled waits for the failing run to finish.
                        for (int i = 0; i < 200 && !Find(dlg, "okButton").Enabled; i++)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(50);
                        }
                        okEnabled = Find(dlg, "okButton").Enabled;
                        dlg.Close();
                    }
                });
                Assert.Equal(1, picked);
                Assert.StartsWith("1, ", result);
                Assert.Contains("1.swml", result);
                Assert.True(okEnabled);
                // The one message box is the report of the failed run on the empty sample.
                Assert.Single(messages);
            }
        }

        // Job 15: a SignPuddle dictionary becomes a dictionary database beside it, which
        // Preferences can select.
        [Fact]
        public void SpmlDictionaryIsConverted()
        {
            using (Form1 form = TestApp.Start())
            {
                string spml = TestApp.TempFile(".spml");
                File.WriteAllText(spml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<spml>\n" +
                    "<entry id=\"1\"><term><![CDATA[M518x518S14c20482x483S2ff00482x450]]></term><term><![CDATA[犬]]></term><text><![CDATA[動物]]></text></entry>\n" +
                    "<entry id=\"2\"><term><![CDATA[M518x518S10000482x483S100]]></term><term><![CDATA[猫]]></term></entry>\n</spml>\n");
                // Conversion runs inside ButtonConvert_Click, so the database exists once the
                // callback returns.
                List<string> messages = TestApp.Run(() => TestApp.Call(form, "ConvertSpmlMenuItem_Click", null, null), dlg =>
                {
                    Find(dlg, "textBoxPath").Text = spml;
                    TestApp.Call(dlg, "ButtonConvert_Click", null, null);
                    // Two entries with one id fail their conversion; Convert and Close work again.
                    string twice = TestApp.TempFile(".spml");
                    string entry = "<entry id=\"1\"><term>M518x518S14c20482x483</term><term>犬</term></entry>";
                    File.WriteAllText(twice, "<spml>" + entry + entry + "</spml>");
                    Find(dlg, "textBoxPath").Text = twice;
                    TestApp.Call(dlg, "ButtonConvert_Click", null, null);
                    Assert.True(Find(dlg, "buttonClose").Enabled);
                    dlg.Close();
                });
                // The database is written beside the source with the same name and the .db
                // extension.
                string db = Path.ChangeExtension(spml, ".db");
                // The collected messages become the failure text, so a conversion error shows when
                // the file is missing.
                Assert.True(File.Exists(db), string.Join("; ", messages));
                // The malformed key is reported once; the rest of its entry is converted.
                Assert.Single(messages, m => m.Contains("entry 2") && m.Contains("S100"));

                Properties.Settings.Default.DefaultDictPath = db;
                // ApplyPreferences makes Db read the new default dictionary, and ReadingTables
                // waits until its spelling table has been read.
                TestApp.ReadingTables(form.ApplyPreferences);
                Assert.True(form.LookupGloss("犬"));
                Assert.Equal(2, form.CurrentSign.Symbols.Count);
                Assert.Equal("01-05-001-01-03-01", form.CurrentSign.Symbols[0].ToString());

                // SWGen finds the sizes of its symbols there too.
                form.OpenDocument(TestApp.Transcription("犬 猫\r\n"));
                Assert.Equal(2, form._vlm.GetSignString(0)[0].Symbols.Count);
                Assert.Single(form._vlm.GetSignString(0)[1].Symbols);
            }
        }
    }
}
