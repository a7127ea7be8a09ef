using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using CalvaVel.Tools.Parser;
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.Verifier.Visitors
{
    /// <summary>
    /// Visitor that can be used to verify that a script will be valid for a Constructed List
    /// in a MaxDiff exercise.
    /// </summary>
    /// <seealso cref="CalvaVel.Tools.Parser.CalvaVelParserBaseVisitor{CalvaVelResult}" />
    public class MaxDiffConstructedListVerifierVisitor : CalvaVelParserBaseVisitor<CalvaVelResult>
    {
        public readonly string ConstructedListRequiresSetLength =
            "The last command in the constructed list '{0}' must be SetListLength.";
        public readonly string IntegerSetLength =
            "The last {0} command in the constructed list '{1}' must use a constant integer " +
            "to be used in a MaxDiff exercise.";

        /// <summary>
        /// This is matched with TokenUtilities.StringComparer, so its case rules decide which
        /// spellings are accepted.
        /// </summary>
        private readonly string _setListLengthFunctionName = "SetListLength";
        private readonly string _listName;

        /// <summary>
        /// Stays null unless the last statement is a SetListLength call whose single numeric
        /// argument parses as an int.
        /// </summary>
        public int? SetListLengthArgument { get; private set; }

        public MaxDiffConstructedListVerifierVisitor(string listName)
        {
            _listName = listName;
        }

        /// <summary>
        /// Visit the root node of the parse tree.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// This should be null to indicate everything is good to go (ie, the last
        /// statement is a SetListLength with a constant integer). Otherwise it'll return
        /// <see cref="CalvaVelResult" /> with verification information.
        /// </returns>
        public override CalvaVelResult VisitMain([NotNull]CalvaVelParser.MainContext context)
        {
            return Visit(context.script());
        }

        /// <summary>
        /// Visits the script.
        /// </summary>
        /// <param name="context">The context of the script.</param>
        /// <returns>
        /// This should be null to indicate everything is good to go (ie, the last
        /// statement is a SetListLength with a constant integer). Otherwise it'll return
        /// <see cref="CalvaVelResult" /> with verification information.
        /// </returns>
        public override CalvaVelResult VisitScript([NotNull]CalvaVelParser.ScriptContext context)
        {
            // Statements with no children are skipped, and the last child of the last remaining
            // statement is the one checked. If every statement is empty, the missing
            // SetListLength error is returned.
            var lastNonEmptyStatement = context.scriptStatement()
                .Where(s => s.ChildCount > 0)
                .LastOrDefault();

            if (lastNonEmptyStatement == null)
            {
                return GetNoSetListLengthCallResult(context);
            }

            var lastStatement = (ParserRuleContext)lastNonEmptyStatement
                .children
                .Last();

            // Only the final statement is visited, so SetListLength calls that come earlier in the
            // script are ignored.
            if (lastStatement is CalvaVelParser.FunctionCallExpressionContext)
            {
                return Visit(lastStatement);
            }

            return GetNoSetListLengthCallResult(lastStatement);
        }

        /// <summary>
        /// Visits the function call expression.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// This should be null to indicate everything is good to go (ie, the call is
        /// a SetListLength with a constant integer). Otherwise it'll return
        /// <see cref="CalvaVelResult"/> with verification information.
        /// </returns>
        public override CalvaVelResult VisitFunctionCallExpression(
            [NotNull]CalvaVelParser.FunctionCallExpressionContext context)
        {
            var args = context.expression();

            // Any call that does not have exactly one argument is reported as a missing
            // SetListLength.
            if (args.Length == 1)
            {
                var arg = args[0];

                if (TokenUtilities.StringComparer.Compare(context.Symbol().GetText(),
                        _setListLengthFunctionName) == 0 &&
                    arg.ValueType == CalvaVelType.Number)
                {
                    // A numeric literal that int.TryParse rejects, such as 2.5 or a value beyond
                    // int range, is an error even though its type is Number. The parse uses the
                    // current culture.
                    if (int.TryParse(arg.GetText(), out var argument))
                    {
                        SetListLengthArgument = argument;
                        return null;
                    }

                    return new CalvaVelResult(Severity.Error, arg,
                        string.Format(IntegerSetLength, _setListLengthFunctionName, _listName));
                }
            }

            // This is also reached for SetListLength with a non-numeric argument, which reports a
            // missing call rather than a non-integer one.
            return GetNoSetListLengthCallResult(context);
        }

        private CalvaVelResult GetNoSetListLengthCallResult(ParserRuleContext context)
        {
            return new CalvaVelResult(Severity.Error, context,
                string.Format(ConstructedListRequiresSetLength, _listName));
        }
    }
}
