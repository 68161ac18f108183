using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DalveVex.Tests
{
    // The Localizable forms take every caption, place and size from their .resx (ApplyResources);
    // without it they throw in InitializeComponent or open with every control at 0,0 and no text.
    // Needs a display (run under xvfb-run): two of the constructors call CreateGraphics.
    public class FormResourcesTests
    {
        static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        static T Find<T>(Form f, string name) where T : Control => (T)f.Controls.Find(name, true).Single();

        [Fact]
        public void FormsTakeTheirCaptionsPlacesSizesAndItemsFromResources()
        {
            var forms = new Form[]
            {
                new FormPref(), new FormPuddleDocImport(), new SignSelectionDialog(),
                new SWtoEnglishForm(), new JslJaDicDialog(),
            };
            foreach (Form f in forms)
            {
                using (f)
                {
                    Assert.False(string.IsNullOrEmpty(f.Text), f.Name + " has no title");
                    Assert.True(f.ClientSize.Width > 100 && f.ClientSize.Height > 100, f.Name + " " + f.ClientSize);
                    foreach (Control c in All(f))
                    {
                        string what = f.Name + "." + c.Name;
                        Assert.True(c.Width > 0 && c.Height > 0, what + " has no size");
                        if (c is ButtonBase || c is Label || c is GroupBox || c is TabPage)
                            Assert.False(string.IsNullOrEmpty(c.Text), what + " has no caption");
                        // Placed: no two controls side by side in one container share a place.
                        if (!(c is TabPage))
                            Assert.Single(c.Parent.Controls.Cast<Control>(), o => o.Location == c.Location);
                    }
                }
            }

            using (var pref = new FormPref())
            {
                var expected = new Dictionary<string, int>
                {
                    { "comboBoxMinSignsSep", 4 }, { "comboBoxLineSep", 9 },
                    { "comboBoxPrtSignSep", 20 }, { "comboBoxPrtLineSep", 14 },
                };
                foreach (var e in expected)
                {
                    var items = Find<ComboBox>(pref, e.Key).Items.Cast<object>().ToList();
                    Assert.Equal(e.Value, items.Count);
                    // OK parses the chosen spacing with int.Parse.
                    Assert.All(items, i => int.Parse((string)i));
                }
            }
            using (var dic = new JslJaDicDialog())
            {
                // Load closes the dialog unless this parses as a count.
                Assert.True(int.Parse(Find<ComboBox>(dic, "comboBoxNSigns").Text) > 0);
                Assert.Equal(4, Find<ComboBox>(dic, "comboBoxNSigns").Items.Count);
            }
            using (var sel = new SignSelectionDialog())
            {
                // Replace is enabled only once a candidate is clicked.
                Assert.False(Find<Button>(sel, "ReplaceButton").Enabled);
            }
        }
    }
}
