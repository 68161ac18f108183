using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DalveVex.Tests
{
    public class DrawingTests
    {
        // The placeholder symbols are black outlines; rules and frames are lighter.
        static bool IsSymbol(Color c) { return c.A > 0 && c.R < 100 && c.G < 100 && c.B < 100; }

        // The antialiased text of a (255, 128, 128) gloss.
        static bool IsPink(Color c) { return c.R > 240 && c.G < 230 && c.G > 100 && Math.Abs(c.G - c.B) < 10; }

        static int Count(Bitmap bmp, Rectangle r, Func<Color, bool> match)
        {
            int n = 0;
            r.Intersect(new Rectangle(0, 0, bmp.Width, bmp.Height));
            for (int x = r.Left; x < r.Right; x++)
                for (int y = r.Top; y < r.Bottom; y++)
                    if (match(bmp.GetPixel(x, y)))
                        n++;
            return n;
        }

        static Bitmap Canvas(Form1 form)
        {
            Bitmap bmp = new Bitmap(form._vlm.CanvasWidth, 600);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                TestApp.Call(form, "PictureBoxCanvas_Paint", null, new PaintEventArgs(g, new Rectangle(0, 0, bmp.Width, bmp.Height)));
            }
            return bmp;
        }

        internal static PrintDocument Document(Form1 form)
        {
            return (PrintDocument)typeof(Form1).GetField("printDocument1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        // Prints the document through Form1's print document; returns the first page.
        static Bitmap PrintedPage(Form1 form)
        {
            var document = Document(form);
            var preview = new PreviewPrintController();
            document.PrintController = preview;
            document.Print();
            return new Bitmap(preview.GetPreviewPageInfo()[0].Image);
        }

        // The groups of symbol pixels along one axis of the page, apart by a gap of 8 or more.
        static int Groups(Bitmap page, bool alongY)
        {
            int length = alongY ? page.Height : page.Width, groups = 0, gap = 8;
            for (int i = 0; i < length; i++)
            {
                bool any = false;
                for (int j = 0; j < (alongY ? page.Width : page.Height) && !any; j++)
                    any = IsSymbol(alongY ? page.GetPixel(j, i) : page.GetPixel(i, j));
                if (any && gap >= 8)
                    groups++;
                gap = any ? 0 : gap + 1;
            }
            return groups;
        }

        // Job 1: a compound is drawn inside its own box in both writing directions, and the gloss
        // in the colour of the preferences, named or not.
        [Fact]
        public void CanvasDrawsCompoundsInTheirBoxAndGlossesInTheirColour()
        {
            using (Form1 form = TestApp.Start())
            {
                Properties.Settings.Default.GlossColorStr = "255, 128, 128";
                form.LookupGloss("両親");
                form.HandleKey(Keys.Right);
                foreach (bool vertical in new[] { true, false })
                {
                    Properties.Settings.Default.VerticalWriting = vertical;
                    form.ApplyPreferences();
                    Rectangle compound = form._vlm.GetSignBoxRectangle(0, 0, false);
                    Rectangle next = form._vlm.GetCurrentSignBoxRectangle(true);
                    next.Inflate(-2, -2);
                    using (Bitmap canvas = Canvas(form))
                    {
                        Assert.True(Count(canvas, compound, IsSymbol) > 0);
                        Assert.Equal(0, Count(canvas, next, IsSymbol));
                        Assert.True(Count(canvas, new Rectangle(compound.Left, compound.Bottom, compound.Width, 20), IsPink) > 0);
                    }
                }
            }
        }

        // Job 9: a compound prints constituent by constituent, looked up or read from SWML, in
        // both writing directions; the glosses print in the colour of the preferences.
        [Fact]
        public void CompoundsPrintApartAndGlossesInTheirColour()
        {
            using (Form1 form = TestApp.Start())
            {
                Properties.Settings.Default.PrtGlossColorStr = "255, 128, 128";
                form.LookupGloss("両親");
                string path = TestApp.TempFile(".swml");
                form.SaveDocument(path);
                foreach (bool vertical in new[] { true, false })
                {
                    Properties.Settings.Default.VerticalWriting = vertical;
                    form.ApplyPreferences();
                    using (Bitmap page = PrintedPage(form))
                    {
                        Assert.Equal(2, Groups(page, vertical));
                        Assert.True(Count(page, new Rectangle(0, 0, page.Width, page.Height), IsPink) > 0);
                    }
                }
                form.OpenDocument(path);
                using (Bitmap page = PrintedPage(form))
                    Assert.Equal(2, Groups(page, false));
            }
        }

        // Job 9: a horizontal row starts at the left margin, whatever the top margin is.
        [Fact]
        public void HorizontalRowsStartAtTheLeftMargin()
        {
            using (Form1 form = TestApp.Start())
            {
                Properties.Settings.Default.VerticalWriting = false;
                form.ApplyPreferences();
                form.LookupGloss("父");
                Document(form).DefaultPageSettings.Margins = new Margins(50, 50, 400, 50);
                using (Bitmap page = PrintedPage(form))
                {
                    int left = 0;
                    while (Count(page, new Rectangle(left, 0, 1, page.Height), IsSymbol) == 0)
                        left++;
                    // The first sign starts half the minimum sign spacing (40) right of the margin.
                    Assert.Equal(70, left);
                }
            }
        }
    }
}
