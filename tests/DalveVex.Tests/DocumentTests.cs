using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DalveVex.Tests
{
    public class DocumentTests
    {
        static List<string> Glosses(Form1 form, int line)
        {
            List<string> glosses = new List<string>();
            foreach (Sign s in form._vlm.GetSignString(line).SignList)
                if (!s.IsEmpty)
                    glosses.Add(s.JJS.Gloss);
            return glosses;
        }

        // Job 7: a two-line document saved and opened again shows the same signs.
        [Fact]
        public void SavedDocumentOpensWithTheSameSigns()
        {
            using (Form1 form = TestApp.Start())
            {
                form.LookupGloss("父");
                form.CurrentSign.Comment = "注";
                form.CurrentSign.Lane = 1;
                form.HandleKey(Keys.Right);
                form.HandleKey(Keys.Enter);
                form.LookupGloss("両親");
                string path = TestApp.TempFile(".swml");
                form.SaveDocument(path);
                Assert.Equal(path, form._docMgr.DocumentName);

                form.NewDocument();
                form.OpenDocument(path);
                Assert.Equal(2, form._vlm.LineCount);
                Sign father = form._vlm.GetSignString(0)[0];
                Assert.Equal(new[] { "父", "注", "1" }, new[] { father.JJS.Gloss, father.Comment, father.Lane.ToString() });
                Assert.Equal(3, father.Symbols.Count);
                Sign compound = form._vlm.GetSignString(1)[0];
                Assert.True(compound.IsCompound);
                Assert.Equal(2, compound.Constituents.Count);
            }
        }

        // SWML with no whitespace between its elements opens, inserts and exports every symbol;
        // its second line is inserted after the first.
        [Fact]
        public void CompactSwmlKeepsEverySymbol()
        {
            using (Form1 form = TestApp.Start())
            {
                string sign = "<sign lane=\"0\"><gloss>父</gloss><symbol x=\"20\" y=\"20\">01-01-001-01-01-01</symbol>" +
                    "<symbol x=\"60\" y=\"60\">02-03-001-01-01-01</symbol><comment>注</comment></sign>";
                string path = TestApp.TempFile(".swml");
                File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><swml>" + sign + sign +
                    "<sign lane=\"0\"><gloss>NEWLINE</gloss></sign>" + sign.Replace("父", "母") + "</swml>");
                form.OpenDocument(path);
                Assert.Equal(new[] { 2, 2, 0 }, form._vlm.GetSignString(0).SignList.ConvertAll(s => s.Symbols.Count));
                Assert.Equal("注", form._vlm.GetSignString(0)[1].Comment);

                form.NewDocument();
                form.InsertFile(path);
                Assert.Equal(new[] { 2, 2, 0, 0 }, form._vlm.GetSignString(0).SignList.ConvertAll(s => s.Symbols.Count));
                Assert.Equal(new[] { "母" }, Glosses(form, 1));
                Assert.Equal(2, Sign.SignFromSwmlString(File.ReadAllText(path)).Symbols.Count);
            }
        }

        // A damaged SWML file shows the error and keeps the signs read before it; the canvas
        // repaints behind the message box, and the main window stays.
        [Fact]
        public void DamagedSwmlKeepsTheSignsRead()
        {
            using (Form1 form = TestApp.Start())
            {
                string path = TestApp.TempFile(".swml");
                File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<swml>\n" +
                    "<sign lane=\"0\"><gloss>犬</gloss><symbol x=\"10\" y=\"20\">01-05-001-01-01-01</symbol></sign>\n" +
                    "<sign lane=\"0\"><gloss>猫</gloss><symbol x=\"30\" y=\"40\">02-03-001-01-01-01</symbol></sign>\n" +
                    "<sign lane=\"0\">\n<gloss>鳥</gloss>\n");
                List<string> messages = TestApp.Run(() => form.OpenDocument(path));
                Assert.Single(messages, m => m.Contains("XmlException"));
                Assert.False(form.IsDisposed);
                Assert.StartsWith(path + " - ", form.Text);
                Assert.Equal(new[] { "犬", "猫" }, Glosses(form, 0));
                string saved = TestApp.TempFile(".swml");
                form.SaveDocument(saved);
                Assert.Equal(new[] { "犬", "猫", "NEWLINE" }, SWGenTests.Glosses(File.ReadAllText(saved)));
            }
        }

        // A transcription goes through SWGen into SWML; saving it later writes a .swml beside it.
        [Fact]
        public void TranscriptionOpensThroughSWGen()
        {
            using (Form1 form = TestApp.Start())
            {
                string path = TestApp.Transcription("父 母\r\n");
                form.OpenDocument(path);
                Assert.Equal(new[] { "父", "母" }, Glosses(form, 0));
                Assert.Equal(3, form._vlm.GetSignString(0)[1].Symbols.Count);
                Assert.Equal(Path.ChangeExtension(path, ".swml"), form._docMgr.DocumentName);

                // Blank lines and trailing blanks give no sign; a chain a|b|c keeps all three.
                form.OpenDocument(TestApp.Transcription("父 母 \r\n\r\n父|母|父\r\n"));
                Assert.Equal(new[] { "父", "母", "父 | 母 | 父" }, Glosses(form, 0));
                // A gloss with several entries takes its plain form; arrows turn toward the
                // destination, and the hands after them follow.
                SWGenTests.AddSigns(Db.DbPath);
                Assert.Empty(TestApp.Run(() => form.OpenDocument(TestApp.Transcription("会う 渡す(2→R) 回す(1→R)\r\n"))));
                Assert.Equal(new[] { "会う", "渡す", "回す" }, Glosses(form, 0));
                SignString signs = form._vlm.GetSignString(0);
                Assert.Equal(new[] { "01-02-001-01-01-01", "01-03-001-01-01-01" }, new[] { signs[0].Symbols[0].ToString(), signs[1].Symbols[0].ToString() });
            }
        }

        [Fact]
        public void TranscriptionSyntaxErrorShowsTheGeneratorsMessage()
        {
            using (Form1 form = TestApp.Start())
            {
                form.LookupGloss("父");
                List<string> messages = TestApp.Run(() => form.OpenDocument(TestApp.Transcription("父 ) 母\r\n")));
                Assert.Equal(new[] { "入力手話文は手話表記法の構文に合っていません" }, messages);
                Assert.Equal("父", form.CurrentSign.JJS.Gloss);
            }
        }

        // Insert file at cursor reads a transcription in semantic mode, so its signs get the
        // dictionary's candidates by meaning; Export writes one SWML file per sign.
        [Fact]
        public void InsertedTranscriptionAndExportedSigns()
        {
            using (Form1 form = TestApp.Start())
            {
                form.LookupGloss("見る_目");
                form.HandleKey(Keys.Right);
                form.InsertFile(TestApp.Transcription("父 母\r\n"));
                Assert.Equal(new[] { "見る", "父", "母" }, Glosses(form, 0));
                Assert.NotNull(form._vlm.GetSignString(0)[1].JJS.Candidates);

                string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(folder);
                form.ExportSigns(folder);
                Assert.Equal(3, Directory.GetFiles(folder, "*.swml").Length);
                Sign exported = Sign.SignFromSwmlString(File.ReadAllText(Path.Combine(folder, "2.swml")));
                Assert.Equal("父", exported.JJS.Gloss);
                Assert.Equal(3, exported.Symbols.Count);
            }
        }

        // Job 8: an entry of a SignPuddle document becomes a new document: its term, then its text.
        [Fact]
        public void SignPuddleEntryIsImported()
        {
            using (Form1 form = TestApp.Start())
            {
                string spml = TestApp.TempFile(".spml");
                File.WriteAllText(spml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<spml>\n" +
                    "<entry id=\"7\"><term><![CDATA[M518x518S14c20482x483]]></term>" +
                    "<text><![CDATA[M518x518S14c20482x483S20500490x500 R518x518S2ff00482x483]]></text></entry>\n" +
                    "<entry id=\"8\"><term><![CDATA[M518x518S14c20482x483S2050]]></term><text><![CDATA[M518x518S14c20482x483]]></text></entry>\n" +
                    "<entry id=\"12345\"><term><![CDATA[M518x518S2ff00482x483]]></term></entry>\n</spml>\n");
                form.LookupGloss("父");
                form._puddleImport = new FormPuddleDocImport { SpmlPath = spml, Caller = form };
                form._puddleImport.Show();
                ListBox entries = (ListBox)form._puddleImport.Controls.Find("listBox1", true)[0];
                // Open with no entry selected leaves the document as it was.
                Assert.Equal(new[] { "No line selected" }, TestApp.Run(() => TestApp.Call(form._puddleImport, "ButtonOpen_Click", null, null)));
                Assert.Equal("父", form.CurrentSign.JJS.Gloss);

                // A malformed symbol key is reported; the entry's good symbols are still read.
                entries.SelectedIndex = 1;
                List<string> messages = TestApp.Run(() => TestApp.Call(form._puddleImport, "ButtonOpen_Click", null, null));
                Assert.Single(messages, m => m.Contains("entry 8") && m.Contains("S2050"));
                Assert.Single(form._vlm.GetSignString(0)[0].Symbols);

                entries.SelectedIndex = 0;
                TestApp.Call(form._puddleImport, "ButtonOpen_Click", null, null);

                Assert.Equal(3, form._vlm.LineCount);
                Assert.Equal("01-05-001-01-03-01", form._vlm.GetSignString(0)[0].Symbols[0].ToString());
                SignString text = form._vlm.GetSignString(1);
                Assert.Equal(2, text[0].Symbols.Count);
                Assert.Equal(1, text[1].Lane);
                Assert.Equal("04-01-001-01-01-01", text[1].Symbols[0].ToString());

                // An entry with a five-digit id opens that entry.
                entries.SelectedIndex = 2;
                TestApp.Call(form._puddleImport, "ButtonOpen_Click", null, null);
                Assert.Equal("04-01-001-01-01-01", form._vlm.GetSignString(0)[0].Symbols[0].ToString());
                form._puddleImport.Close();
            }
        }

        // Job 9: a long document is laid out over several pages, and each is printed.
        [Fact]
        public void LongDocumentPrintsOnSeveralPages()
        {
            using (Form1 form = TestApp.Start())
            {
                for (int i = 0; i < 12; i++)
                {
                    form.LookupGloss("父");
                    form.HandleKey(Keys.Right);
                    form.HandleKey(Keys.Enter);
                }
                var document = DrawingTests.Document(form);
                document.PrintController = new System.Drawing.Printing.PreviewPrintController();
                int printed = 0;
                document.PrintPage += (s, e) => printed++;
                document.Print();
                // Each print run makes its own layout manager.
                PrintManager Manager() => (PrintManager)typeof(Form1).GetField("_printMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.True(Manager().PageCount > 1);
                Assert.Equal(Manager().PageCount, printed);

                // On a paper too small for a sign and its spacing, each sign still gets a column or
                // row of its own, also the second sign of a line.
                form.LookupGloss("母");
                form.HandleKey(Keys.Right);
                form.LookupGloss("母");
                document.DefaultPageSettings.PaperSize = new System.Drawing.Printing.PaperSize("Label", 300, 300);
                foreach (bool vertical in new[] { true, false })
                {
                    Properties.Settings.Default.VerticalWriting = vertical;
                    printed = 0;
                    document.Print();
                    Assert.Equal(14, Manager().PageCount);
                    Assert.Equal(14, printed);
                }
            }
        }
    }
}
