/*
 * Builds four tool windows from their constructors and checks each one through CheckForm. A form
 * must have a title and a client area of at least 400 by 140. It must hold an exact number of
 * nested controls, and each of those must be placed off its parent's corner with a positive size
 * inside the parent. Buttons, labels and group boxes must also carry a caption. Checks that only
 * one form needs run last, on the form while it is still open.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DalveVex.Tests
{
    public class ToolDialogResourcesTests
    {
        // Labels whose text only the code sets (at Load or while merging).
        private static readonly string[] CodeFilledLabels = { "labelPrompt", "labelProgress", "logPathLabel" };

        [Fact]
        public void FormsBuildWithTheirResources()
        {
            // The counts take in every nested control, because All walks the whole tree, so a
            // control added inside a group box or panel changes the number as well.
            CheckForm(() => new FormDicMerger("dest.db"), 11);
            CheckForm(() => new DialogMerging(false, null, new Sign()), 13);
            CheckForm(() => new SignFinderTestDialog(), 20, form =>
            {
                var combo = (ComboBox)form.Controls.Find("lowestOrderComboBox", true).Single();
                Assert.Equal(new[] { "10", "100", "1000" }, combo.Items.Cast<string>());
                Assert.Equal("100", combo.Text);
            });
            CheckForm(() => new Spml2swdic.SignPuddleDictConv(), 11, form =>
            {
                Assert.Equal("150", form.Controls.Find("textBoxSignboxWidth", true).Single().Text);
                Assert.Equal("150", form.Controls.Find("textBoxSignboxHeight", true).Single().Text);
            });
        }

        private static void CheckForm(Func<Form> create, int controlCount, Action<Form> more = null)
        {
            // The using block disposes each form before the next one is built, and the per-form
            // checks in more run before that disposal.
            using (var form = create())
            {
                Assert.False(string.IsNullOrEmpty(form.Text));
                Assert.True(form.ClientSize.Width >= 400 && form.ClientSize.Height >= 140, form.Name);
                var controls = All(form).ToList();
                Assert.Equal(controlCount, controls.Count);
                foreach (var c in controls)
                {
                    // Placed: off the parent's corner, with a size, and inside the parent.
                    Assert.True(c.Location != Point.Empty, form.Name + "." + c.Name);
                    Assert.True(c.Width > 0 && c.Height > 0, form.Name + "." + c.Name);
                    // Bounds is in the parent's client coordinates, so a control that crosses the
                    // parent's right or bottom edge fails here.
                    Assert.True(new Rectangle(Point.Empty, c.Parent.ClientSize).Contains(c.Bounds), form.Name + "." + c.Name);
                    // Captioned.
                    if ((c is ButtonBase || c is Label || c is GroupBox) && !CodeFilledLabels.Contains(c.Name))
                    {
                        Assert.False(string.IsNullOrEmpty(c.Text), form.Name + "." + c.Name);
                    }
                }
                more?.Invoke(form);
            }
        }

        /// <summary>
        /// Depth-first flattening: each control is yielded just before its own children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
