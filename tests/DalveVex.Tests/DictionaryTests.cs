/*
 * Drives Form1 through the dictionary. Each test opens a form from TestApp.Start, looks glosses
 * up, edits or draws the current sign, saves it with SaveSignToDictionary, and reads the results
 * back through Form1 and the static Db. Calls that raise a message or the candidates dialog run
 * inside TestApp.Run, whose returned list holds the messages and whose callback receives the
 * dialog. Private handlers and fields are reached through TestApp.Call or reflection. Tests that
 * add signs read Db.GetMaxSignID first and count the expected IDs from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DalveVex.Tests
{
    public class DictionaryTests
    {
        /// <summary>
        /// Searches child controls too for textBoxGloss and sets its text, which
        /// SaveSignToDictionary then saves the sign under.
        /// </summary>
        static void SetGloss(Form1 form, string gloss)
        {
            ((TextBox)form.Controls.Find("textBoxGloss", true)[0]).Text = gloss;
        }

        // Job 5: a gloss typed in the gloss box brings its dictionary sign in.
        [Fact]
        public void GlossLooksTheSignUp()
        {
            using (Form1 form = TestApp.Start())
            {
                // 父 is the sample's sign 1, spelled with three symbols, the first of category 04;
                // only one sign carries the gloss, so it is not ambiguous.
                Assert.True(form.LookupGloss("父"));
                Sign sign = form.CurrentSign;
                Assert.Equal(1, sign.JJS.SignId);
                Assert.Equal(3, sign.Symbols.Count);
                Assert.Equal("04-01-001-01-01-01", sign.Symbols[0].ToString());
                Assert.False(sign.JJS.IsAmbiguous);
            }
        }

        [Fact]
        public void AliasTagAndCompoundGlosses()
        {
            using (Form1 form = TestApp.Start())
            {
                // パパ is an alias, so the sign brought in carries 父's gloss and its three symbols.
                form.LookupGloss("パパ");
                Assert.Equal("父", form.CurrentSign.JJS.Gloss);
                Assert.Equal(3, form.CurrentSign.Symbols.Count);

                // A gloss and a tag joined by an underscore pick the sign whose gloss is 見る and
                // whose tag is 目.
                form.LookupGloss("見る_目");
                Assert.Equal(new[] { "見る", "目" }, new[] { form.CurrentSign.JJS.Gloss, form.CurrentSign.JJS.Tag });

                // 両親 is a compound of signs 1 and 2, so its symbols are the 3 + 3 = 6 of its
                // constituents.
                form.LookupGloss("両親");
                Sign compound = form.CurrentSign;
                Assert.True(compound.IsCompound);
                Assert.Equal(new[] { 1, 2 }, compound.ConstituentIDs);
                Assert.Equal(6, compound.Symbols.Count);
            }
        }

        [Fact]
        public void UnknownGlossShowsTheMessageAndChangesNothing()
        {
            using (Form1 form = TestApp.Start())
            {
                // 父 is looked up first so that there is a current sign to keep; the failed lookup
                // must return false, give only the one message naming the gloss, and leave the
                // same Sign object current.
                form.LookupGloss("父");
                Sign before = form.CurrentSign;
                bool found = true;
                List<string> messages = TestApp.Run(() => found = form.LookupGloss("存在しない"));
                Assert.False(found);
                Assert.Equal(new[] { "'存在しない' " + Properties.Resources.DoesNotExistInDictionary }, messages);
                Assert.Same(before, form.CurrentSign);
            }
        }

        // Job 6: a composed sign saved under a new gloss is found again in a new document; a second
        // sign of the same gloss makes the gloss ambiguous, and the candidates dialog replaces it.
        [Fact]
        public void SavedSignIsFoundAgain()
        {
            using (Form1 form = TestApp.Start())
            {
                // A save as a new sign takes the next ID, so the first save here gives maxId + 1.
                int maxId = Db.GetMaxSignID();
                // The next canvas click places _armedSymbol; subMenus[0][0] is the first symbol of
                // group 01-01, which the spelling later shows as 01-01-001-01-01-01.
                form._armedSymbol = SymbolMenu.subMenus[0][0];
                // Both clicks are offsets inside the current sign box, so both symbols land in the
                // one sign.
                Rectangle box = form._vlm.GetCurrentSignBoxRectangle(true);
                form.ClickCanvas(box.Left + 30, box.Top + 30, false);
                // Index 12 comes after the ten handshape groups at 0..9 and category 2's first two
                // groups, hence 02-03-001-01-01-01.
                form._armedSymbol = SymbolMenu.subMenus[12][0];
                form.ClickCanvas(box.Left + 60, box.Top + 90, false);
                SetGloss(form, "新しい");
                Assert.True(form.SaveSignToDictionary(false));
                Assert.Equal(maxId + 1, Db.GetMaxSignID());

                // After NewDocument the symbols compared come from the lookup, in the order they
                // were placed.
                form.NewDocument();
                Assert.True(form.LookupGloss("新しい"));
                Assert.Equal(maxId + 1, form.CurrentSign.JJS.SignId);
                Assert.Equal(new[] { "01-01-001-01-01-01", "02-03-001-01-01-01" },
                    form.CurrentSign.Symbols.ConvertAll(s => s.ToString()));

                // Saved again as a new sign, the gloss has two candidates.
                form.CurrentSign.Symbols.RemoveAt(1);
                // The same gloss is saved again with one symbol, which gives a second sign, maxId
                // + 2, so the gloss now has two candidates.
                SetGloss(form, "新しい");
                form.SaveSignToDictionary(false);
                form.NewDocument();
                Sign chosen = null;
                List<int> offered = null;
                // The callback reads the dialog's private candidate list, clicks at x = 170 and
                // presses Replace; the asserts expect this to pick the second candidate, maxId +
                // 2.
                TestApp.Run(() => form.LookupGloss("新しい"), dlg =>
                {
                    offered = (List<int>)dlg.GetType().GetField("candidateSignIDs_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
                    TestApp.Call(dlg, "PictureBox1_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 160 + 10, 10, 0));
                    TestApp.Call(dlg, "ReplaceButton_Click", null, null);
                    chosen = ((SignSelectionDialog)dlg).SelectedSign;
                });
                Assert.Equal(new List<int> { maxId + 1, maxId + 2 }, offered);
                // The Sign object the dialog chose becomes the form's current sign as it is.
                Assert.Same(chosen, form.CurrentSign);
                Assert.Equal(maxId + 2, form.CurrentSign.JJS.SignId);
                Assert.Single(form.CurrentSign.Symbols);
            }
        }

        // A candidate that cannot be loaded is left out; the one clicked is returned with its own ID.
        [Fact]
        public void CandidatesDialogReturnsTheIdOfTheClickedSign()
        {
            using (Form1 form = TestApp.Start())
            {
                // Three signs are saved under 似た: 父's spelling, an empty sign and 母's spelling;
                // the empty one has no spelling to load, so it is left out of the candidates.
                form.LookupGloss("父");
                SetGloss(form, "似た");
                form.SaveSignToDictionary(false);
                form.NewDocument();
                SetGloss(form, "似た");
                form.SaveSignToDictionary(false);   // an empty sign: no spelling to load
                form.LookupGloss("母");
                SetGloss(form, "似た");
                form.SaveSignToDictionary(false);
                // This lookup only fills JJS.Candidates; the dialog is then built and loaded by
                // hand.
                TestApp.Run(() => form.LookupGloss("似た"));
                using (SignSelectionDialog dlg = new SignSelectionDialog { CandidateSignIDs = form.CurrentSign.JJS.Candidates })
                {
                    TestApp.Run(() => TestApp.Call(dlg, "SignSelectionDialog_Load", null, EventArgs.Empty));
                    // Whichever sign the click at x = 170 reaches, SelectedSignID must equal that
                    // sign's own ID.
                    TestApp.Call(dlg, "PictureBox1_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 160 + 10, 10, 0));
                    TestApp.Call(dlg, "ReplaceButton_Click", null, null);
                    Assert.Equal(dlg.SelectedSign.JJS.SignId, dlg.SelectedSignID);
                }
            }
        }

        // A plain sign saved under the gloss of a handshape sign has its spelling found by the gloss.
        [Fact]
        public void PlainSignBesideAHandshapeSignOfTheSameGloss()
        {
            using (Form1 form = TestApp.Start())
            {
                // GetSpelling by gloss alone must reach the plain sign just saved, the one with
                // the highest ID, and its three symbols taken from 父; spelling?.Count turns a null
                // result into a failed assert.
                form.LookupGloss("父");
                SetGloss(form, "グー");
                form.SaveSignToDictionary(false);
                List<DbIswa> spelling = Db.GetSpelling(new DBSign { Gloss = "グー" });
                Assert.Equal(3, spelling?.Count);
                Assert.Equal(Db.GetMaxSignID(), spelling[0].SignId);
            }
        }

        // Saved as a new sign, a compound is added; the compound it came from stays.
        [Fact]
        public void CompoundSavedAsNewSignKeepsTheOneItCameFrom()
        {
            using (Form1 form = TestApp.Start())
            {
                // Saving 両親 under 親たち adds exactly one sign; 両親 must still be sign 3, and 親たち must
                // keep the constituents 1 and 2.
                int maxId = Db.GetMaxSignID();
                form.LookupGloss("両親");
                SetGloss(form, "親たち");
                Assert.True(form.SaveSignToDictionary(false));
                Assert.Equal(maxId + 1, Db.GetMaxSignID());

                form.NewDocument();
                Assert.True(form.LookupGloss("両親"));
                Assert.Equal(3, form.CurrentSign.JJS.SignId);
                Assert.True(form.LookupGloss("親たち"));
                Assert.Equal(new[] { 1, 2 }, form.CurrentSign.ConstituentIDs);
            }
        }

        // A save stamps the Unix time in any time zone; a save the dictionary refuses is not
        // reported as done.
        [Fact]
        public void SaveStampsTheUnixTimeAndReportsAFailure()
        {
            // TZ is set to a zone nine hours ahead of UTC and the cached zone data is cleared so
            // the change is seen; a stamp in local time would be 32400 seconds off the Unix time
            // and fall outside the 60 second window.
            string tz = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            try
            {
                using (Form1 form = TestApp.Start())
                {
                    int maxId = Db.GetMaxSignID();
                    form.LookupGloss("父");
                    SetGloss(form, "新父");
                    Assert.True(form.SaveSignToDictionary(false));
                    long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    Assert.InRange(Db.GetDbSign(maxId + 1).CreationTime, now - 60, now);

                    // The dictionary file has gone away: the insert fails and is rolled back.
                    File.Delete(Db.DbPath);
                    // With the file deleted, the save must return false and no further ID may
                    // appear.
                    bool saved = true;
                    TestApp.Run(() => saved = form.SaveSignToDictionary(false));
                    Assert.False(saved);
                    Assert.Equal(maxId + 1, Db.GetMaxSignID());
                }
            }
            finally
            {
                // Restores TZ, removing it when it was unset, because every test shares one
                // process.
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        // An alias given a spelling of its own (as the dictionary merger's Replace does) is looked up
        // as itself, no longer as the sign it stood for.
        [Fact]
        public void AliasUpdatedWithItsOwnSpellingIsLookedUpAsItself()
        {
            using (Form1 form = TestApp.Start())
            {
                // Sign 5 is the パパ alias; its standard gloss and meanings are cleared and it is
                // given sign 2's spelling.
                DBSign papa = Db.GetDbSign(5);
                papa.StdGloss = "";
                papa.Meanings = new List<string>();
                Assert.True(Db.UpdateSign(papa, Db.GetSpelling(2), true));
                // The lookup must now yield パパ itself, with a symbol of sign 2's spelling, and no
                // longer 父.
                Assert.True(form.LookupGloss("パパ"));
                Assert.Equal("パパ", form.CurrentSign.JJS.Gloss);
                Assert.Equal("01-02-001-01-01-01", form.CurrentSign.Symbols[1].ToString());
            }
        }

        [Fact]
        public void SaveToDictionaryOverwritesTheSignItCameFrom()
        {
            using (Form1 form = TestApp.Start())
            {
                // 母's third symbol is deleted and the sign is saved with true, which writes over
                // sign 2: the maximum ID stays the same and the reload finds two symbols.
                int maxId = Db.GetMaxSignID();
                form.LookupGloss("母");
                form.CurrentSign.SelectSymbol(form.CurrentSign.Symbols[2].Id);
                TestApp.Call(form, "DeleteSymbolMenuItem_Click", null, null);
                Assert.True(form.SaveSignToDictionary(true));
                Assert.Equal(maxId, Db.GetMaxSignID());

                form.NewDocument();
                form.LookupGloss("母");
                Assert.Equal(2, form.CurrentSign.JJS.SignId);
                Assert.Equal(2, form.CurrentSign.Symbols.Count);

                // A drawn sign under the gloss of another sign is not written over anything.
                form.NewDocument();
                // A freshly drawn sign came from no dictionary sign, so saving it with true under
                // 父 must be refused and return false.
                form._armedSymbol = SymbolMenu.subMenus[0][0];
                Rectangle box = form._vlm.GetCurrentSignBoxRectangle(true);
                form.ClickCanvas(box.Left + 30, box.Top + 30, false);
                SetGloss(form, "父");
                bool saved = true;
                TestApp.Run(() => saved = form.SaveSignToDictionary(true));
                Assert.False(saved);
            }
        }
    }
}
