/*
 * Checks the CalvaVel syntax language, and a few other languages from LanguageSyntaxSingletons,
 * inside an Actipro SyntaxEditor. It covers token kinds and colours, the member list, quick info,
 * parameter info and the editor's reaction to typed keys. CreateEditor assigns the language, sets
 * the text and puts the caret at an offset with an empty selection, where the IntelliPrompt calls
 * look for their word. Typed keys go through OnSyntaxEditorKeyTyped, which is not public on
 * SyntaxLanguage. The tests therefore look it up and call it through reflection.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using Xunit;

namespace ScriptEditor.Tests
{
    public class CalvaVelLanguageTests
    {
        /// <summary>
        /// A zero-length Select at caret places the caret without selecting text.
        /// </summary>
        private static ActiproSoftware.SyntaxEditor.SyntaxEditor CreateEditor(string text, int caret)
        {
            var editor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            editor.Document.Language = LanguageSyntaxSingletons.CalvaVelLanguage;
            editor.Text = text;
            editor.Select(caret, 0);
            return editor;
        }

        [Fact]
        public void CalvaVelTokensAreColouredByKind()
        {
            const string text = "If Abs(Q1) > 2 And \"a\" // note";
            var editor = CreateEditor(text, 0);
            // At returns the token at the first ordinal occurrence of part. Each part used here
            // occurs once in the text, so it names one token.
            IToken At(string part) => editor.Document.Tokens.GetTokenAtOffset(text.IndexOf(part, StringComparison.Ordinal));

            // IDs are CalvaVelDynamicSyntaxLanguage.Tokens: 403 "(", 406 operator word, 407 script word,
            // 408 identifier, 411 integer, 413 string start, 417 comment start.
            Assert.Equal(407, At("Abs").ID);
            Assert.Equal(Color.Blue.ToArgb(), At("Abs").HighlightingStyle.ForeColor.ToArgb());
            Assert.Equal(403, At("(").ID);
            Assert.Equal(408, At("Q1").ID);
            Assert.Equal(411, At("2").ID);
            Assert.Equal(406, At("And").ID);
            Assert.Equal(413, At("\"a").ID);
            Assert.Equal(Color.Maroon.ToArgb(), At("\"a").HighlightingStyle.ForeColor.ToArgb());
            Assert.Equal(417, At("//").ID);
            // Checking "note" rather than "//" shows that the comment's text, not only its opening
            // mark, is coloured green.
            Assert.Equal(Color.Green.ToArgb(), At("note").HighlightingStyle.ForeColor.ToArgb());
        }

        [Fact]
        public void MemberListHoldsTheLanguageFunctionsMatchingTheTypedWord()
        {
            // Caret 3 sits just after "len", the word that is typed.
            var editor = CreateEditor("len", 3);
            var language = LanguageSyntaxSingletons.CalvaVelLanguage;

            Assert.True(language.ShowIntelliPromptMemberList(editor));

            // Expected holds every CalvaVel function name that contains "len", compared without
            // case.
            var expected = DynamicLanguageResources.GetFunctionNames(LanguageResourcesFunctionInfoType.CalvaVel)
                .Where(n => n.IndexOf("len", StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            var shown = editor.IntelliPrompt.MemberList.Select(i => i.Text).ToList();
            Assert.NotEmpty(expected);
            // Subset makes shown the superset, so every expected name must appear in the list.
            // NotEmpty keeps the check from passing on an empty expectation.
            Assert.Subset(shown.ToHashSet(), expected.ToHashSet());
            Assert.True(editor.IntelliPrompt.MemberList.Visible);
        }

        [Fact]
        public void QuickInfoOnAScriptWordShowsItsSummary()
        {
            // Offset 5 is inside "Abs" (x, space, =, space, then A at 4). Quick info must report
            // 4, the start of the word, not the caret.
            var editor = CreateEditor("x = Abs(1)", 5);

            Assert.True(LanguageSyntaxSingletons.CalvaVelLanguage.ShowIntelliPromptQuickInfo(editor));
            Assert.Equal("Returns the absolute value.", editor.IntelliPrompt.QuickInfo.Text);
            Assert.Equal(4, editor.IntelliPrompt.QuickInfo.Offset);
        }

        [Fact]
        public void QuickInfoWithTheCaretAtTheStartOfAWordShowsItsSummary()
        {
            // The caret sits on the first letter, just after a space, so the second lookup one
            // character back finds nothing and must not replace the first.
            void Check(SyntaxLanguage language, string text, string word, string summary)
            {
                var editor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
                editor.Document.Language = language;
                editor.Text = text;
                editor.Select(text.IndexOf(word, StringComparison.Ordinal), 0);

                Assert.True(language.ShowIntelliPromptQuickInfo(editor), word);
                Assert.Equal(summary, editor.IntelliPrompt.QuickInfo.Text);
            }

            // The leading space puts each word at offset 1, so the caret lands on the word's first
            // letter while the character before it is a space.
            Check(LanguageSyntaxSingletons.DataGeneratorLanguage, " Mask(1)", "Mask", "Create random input based on a specified mask format.");
            Check(LanguageSyntaxSingletons.PerlLanguage, " print(1)", "print", "Output a list to a file handle.");
        }

        [Fact]
        public void ParameterInfoInsideACallShowsTheFunctionOverloads()
        {
            // Caret 5 is after "1" in a call left open. Single requires exactly one overload
            // entry, and it must mention "Abs".
            var editor = CreateEditor("Abs(1", 5);

            Assert.True(LanguageSyntaxSingletons.CalvaVelLanguage.ShowIntelliPromptParameterInfo(editor));
            Assert.Equal("Abs", editor.IntelliPrompt.ParameterInfo.Context);
            Assert.Contains("Abs", editor.IntelliPrompt.ParameterInfo.Info.Single());
        }

        [Fact]
        public void TypingACommaInsideACallReopensTheParameterInfo()
        {
            // Caret 6 follows the comma, which is passed as the typed key.
            var editor = CreateEditor("Abs(1,", 6);
            var keyTyped = typeof(SyntaxLanguage).GetMethod("OnSyntaxEditorKeyTyped", BindingFlags.Instance | BindingFlags.NonPublic);

            keyTyped.Invoke(LanguageSyntaxSingletons.CalvaVelLanguage, new object[] { editor, new KeyTypedEventArgs(Keys.Oemcomma, ',') });

            Assert.True(editor.IntelliPrompt.ParameterInfo.Visible);
            Assert.Equal("Abs", editor.IntelliPrompt.ParameterInfo.Context);
        }

        [Fact]
        public void TypingAnUpperCaseTagNameShowsTheTagList()
        {
            var editor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            editor.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
            editor.Text = "<D";
            editor.Select(2, 0);
            var keyTyped = typeof(SyntaxLanguage).GetMethod("OnSyntaxEditorKeyTyped", BindingFlags.Instance | BindingFlags.NonPublic);

            // Shift+D with 'D' types an upper-case letter as the start of a tag name after "<".
            keyTyped.Invoke(LanguageSyntaxSingletons.HtmlLanguage, new object[] { editor, new KeyTypedEventArgs(Keys.D | Keys.Shift, 'D') });

            Assert.True(editor.IntelliPrompt.MemberList.Visible);
        }

        [Fact]
        public void ParameterInfoIsNotShownOutsideACall()
        {
            // Caret 10 is at the end of the text, after the call's closing parenthesis, so no call
            // is open there.
            var editor = CreateEditor("Abs(1) + 2", 10);

            Assert.False(LanguageSyntaxSingletons.CalvaVelLanguage.ShowIntelliPromptParameterInfo(editor));
        }
    }
}
