/*
 * Tests that drive the editor form through its palette, canvas clicks, keys and private menu
 * handlers, then check the signs, symbols, cursor and selection it ends up with. Each test starts
 * its own form with TestApp.Start and disposes it. The helpers stand in for user input:
 * PaletteClick sends a mouse-up to a palette cell, Place arms a symbol and clicks inside the
 * current sign box, and ClickSymbol clicks on a placed symbol to select it. The selected symbols
 * are read from Sign.SelectedSymbols rather than from a sign instance.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace DalveVex.Tests
{
    public class EditTests
    {
        /// <summary>
        /// Converts the palette sequence number to its cell with SeqToRect and sends a mouse-up 5
        /// px inside the cell's top-left corner to the private handler. A left click opens a group
        /// or arms a symbol; the right button is used below to return to the root menu.
        /// </summary>
        static void PaletteClick(Form1 form, int seq, MouseButtons button = MouseButtons.Left)
        {
            Rectangle r = form._palette.SeqToRect(seq);
            TestApp.Call(form, "PictureBoxPalette_MouseUp", null, new MouseEventArgs(button, 1, r.X + 5, r.Y + 5, 0));
        }

        // Places the symbol at (x, y) of the current sign box, as a palette pick and a click do.
        static ISWA Place(Form1 form, uint sss, int x, int y)
        {
            // Setting _armedSymbol directly skips the palette; the canvas click then uses the
            // armed symbol and clears it back to 0.
            form._armedSymbol = sss;
            Rectangle box = form._vlm.GetCurrentSignBoxRectangle(true);
            // The offsets are relative to the current sign box, so (20, 20) places the symbol with
            // Left and Top both 20. The new symbol is taken to be the last in the list, so this
            // relies on placement appending it.
            form.ClickCanvas(box.Left + x, box.Top + y, false);
            return form.CurrentSign.Symbols[form.CurrentSign.Symbols.Count - 1];
        }

        static void ClickSymbol(Form1 form, ISWA s, bool shift)
        {
            Rectangle box = form._vlm.GetCurrentSignBoxRectangle(true);
            // The +2 lands the click just inside the symbol's top-left corner rather than on its
            // edge. With shift true the click adds to the selection; the flip below changes both
            // symbols.
            form.ClickCanvas(box.Left + s.Left + 2, box.Top + s.Top + 2, shift);
        }

        // Job 2: open a group, arm a symbol, click in the sign box; right-click goes back to the root.
        [Fact]
        public void PaletteSymbolIsPlacedWhereTheSignBoxIsClicked()
        {
            using (Form1 form = TestApp.Start())
            {
                // Sequence 2 at the root opens group 2, so the palette then lists exactly the
                // entries of subMenus[2]. Sequence 3 inside that group arms subMenus[2][3].
                PaletteClick(form, 2);
                Assert.Equal(SymbolMenu.subMenus[2].Length, form._palette.MenuItemCount);
                PaletteClick(form, 3);
                Assert.Equal(SymbolMenu.subMenus[2][3], form._armedSymbol);

                Rectangle box = form._vlm.GetCurrentSignBoxRectangle(true);
                // A click at (40, 50) inside the box gives the symbol Left 40 and Top 50, and it
                // disarms the palette symbol.
                form.ClickCanvas(box.Left + 40, box.Top + 50, false);
                ISWA s = Assert.Single(form.CurrentSign.Symbols);
                Assert.Equal(SSS.ToString(SymbolMenu.subMenus[2][3]), s.ToString());
                Assert.Equal(new Point(40, 50), new Point(s.Left, s.Top));
                Assert.Equal(0u, form._armedSymbol);
                // The placed symbol gives the line a new empty slot after the sign.
                Assert.Equal(2, form._vlm.GetSignCount(0));

                PaletteClick(form, 0, MouseButtons.Right);
                // A right-click anywhere on the palette brings back the 30 root items.
                Assert.Equal(30, form._palette.MenuItemCount);
            }
        }

        // Job 3: select, rotate, flip, move and delete the symbols of the current sign.
        [Fact]
        public void SymbolCommandsActOnTheSelectedSymbols()
        {
            using (Form1 form = TestApp.Start())
            {
                ISWA a = Place(form, SymbolMenu.subMenus[0][0], 20, 20);
                ISWA b = Place(form, SymbolMenu.subMenus[0][1], 80, 80);

                ClickSymbol(form, a, false);
                Assert.Equal(new[] { a }, Sign.SelectedSymbols);
                // Rotate acts only on the selection: a goes to rotation 8 while b keeps 1.
                TestApp.Call(form, "RotateMenuItem_Click", null, null);
                Assert.Equal(8, a.Rotation);
                Assert.Equal(1, b.Rotation);

                ClickSymbol(form, b, true);
                // Flip adds 8 to each selected symbol's rotation: a goes from 8 to 16 and b from 1
                // to 9.
                TestApp.Call(form, "FlipHMenuItem_Click", null, null);
                Assert.Equal(new[] { 16, 9 }, new[] { a.Rotation, b.Rotation });

                // After Ctrl+A the selection is empty, and Tab then selects a, the first symbol.
                // Ctrl+Right nudges a by one pixel, from 20 to 21.
                Assert.True(form.HandleKey(Keys.Control | Keys.A));
                Assert.Empty(Sign.SelectedSymbols);
                Assert.True(form.HandleKey(Keys.Tab));
                Assert.Equal(new[] { a }, Sign.SelectedSymbols);
                form.HandleKey(Keys.Control | Keys.Right);
                Assert.Equal(21, a.Left);

                // Copy puts an image on the clipboard; Duplicate appends a third symbol.
                TestApp.Call(form, "CopySymbolsMenuItem_Click", null, null);
                Assert.True(Clipboard.ContainsImage());
                TestApp.Call(form, "DuplicateMenuItem_Click", null, null);
                Assert.Equal(3, form.CurrentSign.Symbols.Count);

                // Delete takes the selected symbols while there are any, and the sign after that.
                form.HandleKey(Keys.Delete);
                // Delete leaves only a and b, so the duplicate is what was selected after
                // Duplicate. Paste then appends a copy of the symbols copied earlier, which is a.
                Assert.Equal(new[] { a, b }, form.CurrentSign.Symbols);
                TestApp.Call(form, "PasteSymbolsMenuItem_Click", null, null);
                Assert.Equal(3, form.CurrentSign.Symbols.Count);
                Assert.Equal(a.ToString(), form.CurrentSign.Symbols[2].ToString());
            }
        }

        [Fact]
        public void HandAndOrderCommands()
        {
            using (Form1 form = TestApp.Start())
            {
                ISWA a = Place(form, SymbolMenu.subMenus[0][0], 20, 20);
                // b comes from group 10, so a and b are different kinds of symbol.
                ISWA b = Place(form, SymbolMenu.subMenus[10][0], 60, 60);
                Sign sign = form.CurrentSign;

                ClickSymbol(form, a, false);
                TestApp.Call(form, "LeftHandMenuItem_Click", null, null);
                Assert.Equal(ISWA.HAND_LEFT, a.Hand);
                // Bring Forward moves a one place up the drawing order, from index 0 to index 1.
                TestApp.Call(form, "BringForwardMenuItem_Click", null, null);
                Assert.Equal(a.ToString(), sign.Symbols[1].ToString());

                // Mirror appends a third symbol with rotation 9, that is 1 + 8, the same step that
                // Flip applies.
                TestApp.Call(form, "MirrorMenuItem_Click", null, null);
                Assert.Equal(3, sign.Symbols.Count);
                Assert.Equal(9, sign.Symbols[2].Rotation);
            }
        }

        // Job 4: the row of signs: a new slot, a new line, a marked region copied and pasted.
        [Fact]
        public void RowCommandsMoveTheCursorAndEditTheSigns()
        {
            using (Form1 form = TestApp.Start())
            {
                Place(form, SymbolMenu.subMenus[0][0], 20, 20);
                Sign first = form.CurrentSign;
                form.HandleKey(Keys.Right);
                Assert.Equal(1, form._vlm.CursorOffset);
                form.HandleKey(Keys.Insert);
                Assert.Equal(3, form._vlm.GetSignCount(0));
                form.HandleKey(Keys.Enter);
                Assert.Equal(2, form._vlm.LineCount);
                Assert.Equal(1, form._vlm.CursorLine);

                // Ctrl+Home goes to the first line and Home to offset 0, so the current sign is
                // again the one placed first.
                form.HandleKey(Keys.Control | Keys.Home);
                form.HandleKey(Keys.Home);
                Assert.Same(first, form.CurrentSign);
                // Clearing the clipboard first makes ContainsImage show that Copy itself wrote the
                // image.
                Clipboard.Clear();
                TestApp.Call(form, "CopyMenuItem_Click", null, null);
                Assert.True(Clipboard.ContainsImage());
                // Ctrl+End goes to the last line, where Paste puts a copy of the first sign at
                // offset 0.
                form.HandleKey(Keys.Control | Keys.End);
                TestApp.Call(form, "PasteMenuItem_Click", null, null);
                Assert.Equal(first.Symbols[0].ToString(), form._vlm.GetSignString(1)[0].Symbols[0].ToString());

                // Shift+arrow marks a region, which Cut takes whole.
                form.HandleKey(Keys.Control | Keys.Home);
                form.HandleKey(Keys.Home);
                form.HandleKey(Keys.Shift | Keys.Down);
                Assert.Equal(0, form._vlm.SelectStart);
                Assert.Equal(1000, form._vlm.SelectEnd);
                TestApp.Call(form, "CutMenuItem_Click", null, null);
                Assert.Equal(-1, form._vlm.SelectStart);
                Assert.DoesNotContain(first, form._vlm.GetSignString(0).SignList);
            }
        }

        // A region over four lines keeps their order: in its glosses, its signs, and cut and pasted.
        [Fact]
        public void MarkedRegionKeepsTheOrderOfItsLines()
        {
            using (Form1 form = TestApp.Start())
            {
                // Each gloss goes on a line of its own. The key 見る_目 is looked up, but its sign's
                // gloss reads 見る.
                foreach (string gloss in new[] { "父", "母", "見る_目", "両親" })
                {
                    form.LookupGloss(gloss);
                    form.HandleKey(Keys.Right);
                    form.HandleKey(Keys.Enter);
                }
                form.HandleKey(Keys.Control | Keys.Home);
                // Two Shift+Down presses mark three lines, so the glosses end with the third
                // line's 見る. A third press takes in all four lines, in document order.
                form.HandleKey(Keys.Shift | Keys.Down);
                form.HandleKey(Keys.Shift | Keys.Down);
                Assert.EndsWith("見る", form._vlm.GetGlossesInSelectedSigns());

                form.HandleKey(Keys.Shift | Keys.Down);
                string[] order = { "父", "母", "見る", "両親" };
                Assert.Equal(order, form._vlm.GetSignsInRegion().FindAll(s => !s.IsEmpty).ConvertAll(s => s.JJS.Gloss));
                TestApp.Call(form, "CutMenuItem_Click", null, null);
                form.HandleKey(Keys.Control | Keys.End);
                TestApp.Call(form, "PasteMenuItem_Click", null, null);
                Assert.Equal(order, form._docMgr.BufferManager.GetSignString(2).SignList.FindAll(s => !s.IsEmpty).ConvertAll(s => s.JJS.Gloss));
            }
        }

        // A dummy sign for line -1 goes to the last line, and line 0 is still found afterwards.
        [Fact]
        public void DummySignForTheLastLineLeavesTheFirstLineInPlace()
        {
            using (Form1 form = TestApp.Start())
            {
                form.LookupGloss("父");
                form.HandleKey(Keys.Right);
                form.HandleKey(Keys.Enter);
                form.LookupGloss("母");
                EditEngine engine = form._docMgr.BufferManager;
                engine.AppendDummySign(-1);
                Assert.Equal("父", engine.GetSignString(0)[0].JJS.Gloss);
            }
        }

        // In edit mode a click on a lower line picks the sign under it.
        [Fact]
        public void EditModeClickPicksTheSignUnderIt()
        {
            using (Form1 form = TestApp.Start())
            {
                form.HandleKey(Keys.Enter);
                form.LookupGloss("父");
                form.HandleKey(Keys.Right);
                form.LookupGloss("母");
                Rectangle box = form._vlm.GetSignBoxRectangle(1, 0, true);
                form._vlm.MoveCursorXY(box.Left + 10, box.Top + box.Height / 2, true);
                Assert.Equal(new[] { 1, 0 }, new[] { form._vlm.CursorLine, form._vlm.CursorOffset });
            }
        }

        // A symbol left of the sign box moves the others right; the sign keeps its width when
        // that symbol is edited.
        [Fact]
        public void SymbolLeftOfTheBoxKeepsTheSignWidth()
        {
            using (Form1 form = TestApp.Start())
            {
                string path = TestApp.TempFile(".swml");
                // The second symbol lies 30 px left of the box origin, so opening the file must
                // shift the others right to make room for it.
                System.IO.File.WriteAllText(path, "<swml><sign lane=\"0\"><gloss>父</gloss>\n<symbol x=\"50\" y=\"0\">01-01-001-01-01-01</symbol>\n" +
                    "<symbol x=\"-30\" y=\"0\">01-01-001-01-01-01</symbol>\n</sign></swml>");
                form.OpenDocument(path);
                Sign sign = form.CurrentSign;
                // The width is taken before the edit. Rotating the symbol left of the box must not
                // change it.
                int width = sign.Width;
                ClickSymbol(form, sign.Symbols[1], false);
                TestApp.Call(form, "RotateMenuItem_Click", null, null);
                Assert.Equal(width, sign.Width);
            }
        }

        // Delete with no symbol selected takes the sign; every line keeps its empty end slot.
        [Fact]
        public void DeleteKeepsTheEmptySlotOfEachLine()
        {
            using (Form1 form = TestApp.Start())
            {
                form.HandleKey(Keys.Delete);
                Assert.Equal(1, form._vlm.GetSignCount(0));

                form.LookupGloss("父");
                form.HandleKey(Keys.Right);
                form.HandleKey(Keys.Enter);
                form.HandleKey(Keys.Delete);
                Assert.Equal(new[] { 2, 1 }, new[] { form._vlm.GetSignCount(0), form._vlm.GetSignCount(1) });

                form.HandleKey(Keys.Control | Keys.Home);
                form.HandleKey(Keys.Home);
                // Deleting 父 with nothing selected removes the sign itself, leaving only the empty
                // slot.
                form.HandleKey(Keys.Delete);
                Assert.True(form.CurrentSign.IsEmpty);
                Assert.Equal(1, form._vlm.GetSignCount(0));
            }
        }

        // The current sign's widened box is pulled back inside the canvas, on its own line.
        [Fact]
        public void WidenedSignBoxStaysOnItsLineInsideTheCanvas()
        {
            using (Form1 form = TestApp.Start())
            {
                // A 380 px canvas is too narrow for the current sign's box to widen freely at the
                // end of the line.
                form._vlm.CanvasWidth = 380;
                for (int i = 0; i < 3; i++)
                {
                    form.LookupGloss("父");
                    form.HandleKey(Keys.Right);
                }
                form.HandleKey(Keys.Up);
                form.HandleKey(Keys.End);
                Rectangle box = form._vlm.GetCurrentSignBoxRectangle(true);
                Assert.Equal(form._vlm.GetTop(0), box.Top);
                Assert.True(box.Right <= 380);
            }
        }
    }
}
