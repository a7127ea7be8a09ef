using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

namespace BRASATEC.Shared.CalvaVel.Core
{
    /// <summary>
    /// Counts the statements on the longest path through a script: each statement counts one, a
    /// branch counts its condition and then its longest block.
    /// </summary>
    internal class LongestStatementPathVisitor : CalvaVelParserBaseVisitor<int>
    {
        public override int VisitMain([NotNull] CalvaVelParser.MainContext context) => Visit(context.script());

        public override int VisitScript([NotNull] CalvaVelParser.ScriptContext context) => StatementsPath(context.scriptStatement());

        public override int VisitBlock([NotNull] CalvaVelParser.BlockContext context) => StatementsPath(context.blockStatement());

        public override int VisitBranch([NotNull] CalvaVelParser.BranchContext context)
        {
            var paths = new List<int> { Visit(context.ifBranch().block()) };
            paths.AddRange(context.elseIfBranch().Select(b => Visit(b.block())));
            // Without an else the path may skip every block.
            paths.Add(context.elseBranch() != null ? Visit(context.elseBranch().block()) : 0);
            return 1 + context.elseIfBranch().Length + paths.Max();
        }

        private int StatementsPath(IEnumerable<IParseTree> statements)
        {
            var size = 0;
            foreach (var statement in statements.Where(s => s.ChildCount > 0))
            {
                size += statement.GetChild(0) is CalvaVelParser.BranchContext branch ? Visit(branch) : 1;
            }

            return size;
        }
    }
}
