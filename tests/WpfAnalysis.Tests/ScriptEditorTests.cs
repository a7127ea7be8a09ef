/*
 * Exercises two editor extension methods on a fresh SyntaxEditor: wrapping and unwrapping the
 * selection in a tag pair, and dropping one default key binding.
 */
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using Xunit;

namespace WpfAnalysis.Tests
{
    public class ScriptEditorTests
    {
        [Fact]
        public void ToggleTagsWrapsTheSelectionAndASecondToggleUnwrapsIt()
        {
            using (var editor = new SyntaxEditor { Text = "say hello now" })
            {
                // Offset 4 and length 5 select "hello", since "say " takes four characters.
                editor.SelectedView.Selection.SelectRange(4, 5);

                editor.ToggleTagsAroundSelection("<b>", "</b>");
                Assert.Equal("say <b>hello</b> now", editor.Text);
                // The wrapped selection includes both tags, so the next toggle sees them at its
                // edges.
                Assert.Equal("<b>hello</b>", editor.SelectedView.SelectedText);

                editor.ToggleTagsAroundSelection("<b>", "</b>");
                // The second identical call strips the tags and restores the text, so the toggle
                // is its own inverse.
                Assert.Equal("say hello now", editor.Text);
                Assert.Equal("hello", editor.SelectedView.SelectedText);
            }
        }

        [Fact]
        public void RemovingTheLowerCaseBindingLeavesTheUpperCaseOne()
        {
            using (var editor = new SyntaxEditor())
            {
                // The count taken first lets the test check that exactly one command link is
                // removed.
                int before = editor.CommandLinks.Count;
                editor.RemoveDefaultLowerCaseBinding();
                Assert.Equal(before - 1, editor.CommandLinks.Count);
                // No Control+U link may remain after removal.
                Assert.DoesNotContain(editor.CommandLinks, l => l.KeyBinding.Modifiers == ActiproSoftware.WinUICore.Input.ModifierKeys.Control && l.KeyBinding.Key == System.Windows.Forms.Keys.U);
            }
        }
    }
}
