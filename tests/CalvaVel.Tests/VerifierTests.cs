/*
 * Checks ConstructedListVerifier and MaxDiffConstructedListVerifier on list-building scripts.
 * ListLogic answers the verifier's list questions from fixed data. ListA's parent is Brands with
 * five items and ListB's parent is Colors with three. Every function except ListLength is allowed.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Verifier;
using Xunit;

namespace CalvaVel.Tests
{
    public class VerifierTests
    {
        private class ListLogic : IConstructedListCheckerLogic
        {
            private readonly Dictionary<string, string> _parents = new Dictionary<string, string> { { "ListA", "Brands" }, { "ListB", "Colors" } };

            public string ParentListNameFunctionName => "ParentListName";
            public string MirrorFunctionName => "Mirror";
            public bool IsLoopFunction(string functionName) => false;
            public string GetLoopSymbol(string argument) => argument;
            public string GetListNameFromLoopSymbol(string symbol) => symbol;
            public string GetListNameFromQuestionSymbol(string symbol) => symbol;
            /// <summary>
            /// A list with no recorded parent gives null.
            /// </summary>
            public string GetParentListNameFromListName(string list) => _parents.TryGetValue(list, out var parent) ? parent : null;
            /// <summary>
            /// Any name other than Brands counts three items, so Colors has 3 against the 5 of
            /// Brands.
            /// </summary>
            public int GetListCount(string list) => list == "Brands" ? 5 : 3;
            public bool IsAllowedFunction(string function) => function != "ListLength";
        }

        [Fact]
        public void ListBuildingScriptIsVerified()
        {
            var verifier = new ConstructedListVerifier(TestScripts.SymbolTable(), new FullConfiguration());

            // The constructed list MyList is verified against the source list Brands.
            var results = verifier.Verify("AddList(ListA)\nAddList(ListB)\nMirror(ListB)\nListLength(ListA)", new ListLogic(), "MyList", "Brands");

            // Exactly three results come back in this order, and none concerns AddList(ListA).
            // ListB is not built from Brands. Mirror(ListB) pairs a 3-item parent with a 5-item
            // one. ListLength is not an allowed function.
            Assert.Equal(new[]
            {
                (CalvaVelResultStatus.Undefined, "The referenced symbol 'ListB' does not use the same source list."),
                (CalvaVelResultStatus.Inconsistent, "The constructed list 'MyList' is using MIRROR on a list ('ListB'), but their parents ('Colors' and 'Brands') do not have the same number of items."),
                (CalvaVelResultStatus.Inconsistent, "Function 'ListLength' does not add, remove, or sort items in the constructed list.")
            }, results.Select(r => (r.Severity, r.Message)));
        }

        [Fact]
        public void MaxDiffListMustEndWithAConstantSetListLength()
        {
            var verifier = new MaxDiffConstructedListVerifier("MyList", TestScripts.SymbolTable(), new FullConfiguration());

            // SetListLength must be the last command. The good script gives a single Consistent
            // result and outputs 4. The bad script gives the error message and outputs null.
            var good = verifier.Verify("AddList(ListA)\nSetListLength(4)", out var length);
            var bad = verifier.Verify("SetListLength(4)\nAddList(ListA)", out var noLength);

            Assert.Equal(CalvaVelResultStatus.Consistent, good.Single().Severity);
            Assert.Equal(4, length);
            Assert.Equal("The last command in the constructed list 'MyList' must be SetListLength.", bad.Single().Message);
            Assert.Null(noLength);
        }

        [Fact]
        public void MaxDiffListOfOnlyACommentLacksSetListLength()
        {
            var verifier = new MaxDiffConstructedListVerifier("MyList", TestScripts.SymbolTable(), new FullConfiguration());

            // A script holding only a comment has no commands, so it fails the same last-command
            // rule.
            var result = verifier.Verify("// no commands yet\n", out var length);

            Assert.Equal("The last command in the constructed list 'MyList' must be SetListLength.", result.Single().Message);
            Assert.Null(length);
        }
    }
}
