using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DalveVex.Tests
{
    public class DictionaryTests
    {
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
                form.LookupGloss("パパ");
                Assert.Equal("父", form.CurrentSign.JJS.Gloss);
                Assert.Equal(3, form.CurrentSign.Symbols.Count);

                form.LookupGloss("見る_目");
                Assert.Equal(new[] { "見る", "目" }, new[] { form.CurrentSign.JJS.Gloss, form.CurrentSign.JJS.Tag });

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
                int maxId = Db.GetMaxSignID();
                form._armedSymbol = SymbolMenu.subMenus[0][0];
                Rectangle box = form._vlm.GetCurrentSignBoxRectangle(true);
                form.ClickCanvas(box.Left + 30, box.Top + 30, false);
                form._armedSymbol = SymbolMenu.subMenus[12][0];
                form.ClickCanvas(box.Left + 60, box.Top + 90, false);
                SetGloss(form, "新しい");
                Assert.True(form.SaveSignToDictionary(false));
                Assert.Equal(maxId + 1, Db.GetMaxSignID());

                form.NewDocument();
                Assert.True(form.LookupGloss("新しい"));
                Assert.Equal(maxId + 1, form.CurrentSign.JJS.SignId);
                Assert.Equal(new[] { "01-01-001-01-01-01", "02-03-001-01-01-01" },
                    form.CurrentSign.Symbols.ConvertAll(s => s.ToString()));

                // Saved again as a new sign, the gloss has two candidates.
                form.CurrentSign.Symbols.RemoveAt(1);
                SetGloss(form, "新しい");
                form.SaveSignToDictionary(false);
                form.NewDocument();
                Sign chosen = null;
                List<int> offered = null;
                TestApp.Run(() => form.LookupGloss("新しい"), dlg =>
                {
                    offered = (List<int>)dlg.GetType().GetField("candidateSignIDs_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
                    TestApp.Call(dlg, "PictureBox1_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 160 + 10, 10, 0));
                    TestApp.Call(dlg, "ReplaceButton_Click", null, null);
                    chosen = ((SignSelectionDialog)dlg).SelectedSign;
                });
                Assert.Equal(new List<int> { maxId + 1, maxId + 2 }, offered);
                Assert.Same(chosen, form.CurrentSign);
                Assert.Equal(maxId + 2, form.CurrentSign.JJS.SignId);
                Assert.Single(form.CurrentSign.Symbols);
            }
        }

        [Fact]
        public void SaveToDictionaryOverwritesTheSignItCameFrom()
        {
            using (Form1 form = TestApp.Start())
            {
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
