using System.Linq;
using Xunit;

namespace DalveVex.Tests
{
    public class StartTests
    {
        // Job 1: the main window opens on an empty document and the palette's root menu.
        [Fact]
        public void MainWindowStartsWithAnEmptyDocumentAndThePalette()
        {
            using (Form1 form = TestApp.Start())
            {
                Assert.Equal(TestApp.BinDir, Properties.Settings.Default.BaseDir);
                Assert.Equal(Properties.Settings.Default.DefaultDictPath, Db.DbPath);
                Assert.Equal(30, form._palette.MenuItemCount);
                Assert.Equal(SymbolHints.hintsMainJa, form._palette.CurrentHints);
                Assert.Equal(1, form._vlm.LineCount);
                Assert.Equal(1, form._vlm.GetSignCount(0));
                Assert.True(form.CurrentSign.IsEmpty);
                Assert.StartsWith(Properties.Resources.DefaultDocumentName, form.Text);
            }
        }

        // Each submenu holds every base symbol and variation that SSS.cs numbers for its group.
        [Fact]
        public void SubmenusHoldTheSymbolsOfTheirGroup()
        {
            SymbolMenu.InitSubMenu();
            Assert.Equal(30, SymbolMenu.rootMenu.Length);
            Assert.Equal(652, SymbolMenu.subMenus.Sum(m => m.Length));
            Assert.All(SymbolMenu.subMenus, m => Assert.InRange(m.Length, 1, Palette.MENU_NCOLUMNS * Palette.MENU_NROWS));

            // Group 1 of the movement category starts at serial 262 and the next group at 279.
            uint[] contact = SymbolMenu.subMenus[10];
            Assert.Equal(279 - 262, contact.Length);
            foreach (uint sss in contact)
            {
                SSS.UInt2Fields(sss, out int cat, out int grp, out int sym, out int var, out int fill, out int rot);
                Assert.Equal(new[] { ISWA.CAT_MOVEMENT, 1, 1, 1 }, new[] { cat, grp, fill, rot });
                Assert.InRange(SSS.SerialBaseSymbol(cat, grp, sym, var), 262, 278);
            }
            Assert.Equal(contact.Length, contact.Distinct().Count());
            Assert.Equal(SymbolMenu.subMenus[10][0], SymbolMenu.rootMenu[10]);
        }
    }
}
