/*
 * Drives FindAndReplaceEngine over in-memory texts whose items get the ids Q0, Q1 and so on by
 * position. Each test sets SearchSettings and calls PrepareSearch before any search, because that
 * call checks the pattern and returns a success flag with an error message. Matches are then
 * walked with FindNext and Replace. Alternatively, InitializeReplaceAll collects the matches per
 * item and FinalizeReplaceAll applies them.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Core;
using Xunit;

namespace ProjectData.Tests
{
    public class FindAndReplaceTests
    {
        /// <summary>
        /// The smallest text the engine accepts: a settable id and value.
        /// </summary>
        private class Text : IFindAndReplaceableText
        {
            public string Id { get; set; }
            public string Value { get; set; }
        }

        private static FindAndReplaceEngine Engine(params string[] values)
        {
            var engine = new FindAndReplaceEngine();
            engine.AppendTexts(values.Select((v, i) => new Text { Id = "Q" + i, Value = v }));
            return engine;
        }

        [Fact]
        public void ReplaceAllChangesEveryItemThatMatches()
        {
            // The lower-case find text also hits "BRAND", so matching ignores case by default. The
            // middle item has no match and gets no replacement entry.
            var engine = Engine("Pick a brand", "No match here", "Which BRAND? brand!");
            engine.SearchSettings.FindText = "brand";
            engine.SearchSettings.ReplaceText = "product";
            Assert.True(engine.PrepareSearch().success);

            var replacements = engine.InitializeReplaceAll();
            // The keys are sorted before comparing so the dictionary's order does not matter.
            Assert.Equal(new[] { "Q0", "Q2" }, replacements.Keys.OrderBy(k => k));
            engine.FinalizeReplaceAll(replacements);

            Assert.Equal(new[] { "Pick a product", "No match here", "Which product? product!" }, engine.FindAndReplaceableTexts.Select(t => t.Value));
            Assert.True(engine.IsDirty);
        }

        [Fact]
        public void FindNextMovesAcrossItemsAndEndsAfterTheLastMatch()
        {
            var engine = Engine("one cat", "dog", "cat two");
            engine.SearchSettings.FindText = "cat";
            engine.SearchSettings.MatchWholeWord = true;
            engine.PrepareSearch();

            Assert.Equal(FindResult.Success, engine.FindNext());
            // Index 0 holds the item the engine is in after the move; "cat" starts at offset 4 of
            // "one cat".
            Assert.Equal(("Q0", 4), (engine.FindAndReplaceableTexts[0].Id, engine.Selection.Offset));
            Assert.Equal(FindResult.Success, engine.FindNext());
            Assert.Equal(("Q2", 0), (engine.FindAndReplaceableTexts[0].Id, engine.Selection.Offset));
            // There are only two whole-word matches, "dog" being skipped, so the third call
            // reports the wrap.
            Assert.Equal(FindResult.Looped, engine.FindNext());
        }

        [Fact]
        public void WildcardsMatchAndBadPatternsAreRefused()
        {
            var engine = Engine("colour", "color");
            engine.SearchSettings.FindText = "col*r";
            engine.SearchSettings.UseWildcards = true;
            engine.PrepareSearch();
            // With wildcards on, "col*r" matches both "colour" and "color", giving one entry per
            // item.
            Assert.Equal(2, engine.InitializeReplaceAll().Count);

            engine.SearchSettings.FindText = "(";
            engine.SearchSettings.UseRegularExpressions = true;
            Assert.Equal((false, FindAndReplaceErrorMessages.InvalidRegularExpressionMessage), engine.PrepareSearch());

            engine.SearchSettings.FindText = "";
            Assert.Equal((false, FindAndReplaceErrorMessages.EmptyStringMessage), engine.PrepareSearch());
        }

        [Fact]
        public void AfterWrappingTheFirstMatchIsNotFoundAgainWhenItLiesInAnotherItemBeforeTheStartCaret()
        {
            var engine = Engine("x abc", "x zz x");
            // As the test name says, the start caret lies past the first item's only x. The three
            // matches are the second item's two and, after wrapping, the first item's one. Each is
            // found once before the fourth call loops.
            engine.Selection = new Selection(3, 0, 3);
            engine.SearchSettings.FindText = "x";
            engine.PrepareSearch();

            Assert.Equal(FindResult.Success, engine.FindNext());
            Assert.Equal(FindResult.Success, engine.FindNext());
            Assert.Equal(FindResult.Success, engine.FindNext());
            Assert.Equal(FindResult.Looped, engine.FindNext());
        }

        [Fact]
        public void ReverseReplacingAMatchAtTheStartWithNothingLetsTheSearchGoOn()
        {
            var engine = Engine("ab");
            engine.SearchSettings.FindText = "a";
            engine.SearchSettings.ReplaceText = "";
            engine.SearchSettings.ReverseSearch = true;
            engine.PrepareSearch();

            Assert.Equal(FindResult.Success, engine.FindNext());
            Assert.True(engine.Replace());
            Assert.Equal("b", engine.FindAndReplaceableTexts[0].Value);
            // Replacing the only "a" with nothing leaves "b", which holds no further match, so the
            // next search loops.
            Assert.Equal(FindResult.Looped, engine.FindNext());
        }

        [Fact]
        public void NothingFoundIsReported()
        {
            var engine = Engine("abc", "def");
            engine.SearchSettings.FindText = "xyz";
            engine.PrepareSearch();
            Assert.Equal(FindResult.NoMatches, engine.FindNext());
        }
    }
}
