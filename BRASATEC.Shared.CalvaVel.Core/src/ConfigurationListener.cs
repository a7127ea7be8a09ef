/*
 * Enforces an ICalvaVelConfiguration on a parse tree: each Enter override checks the setting for
 * its kind of node and, when that setting is off, throws a CalvaVelException carrying the node's
 * region. Constructs are gated by booleans. Operators are gated by testing their token against the
 * enabled unary or binary flag set, so one shared helper covers every binary precedence level.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Core
{
    /// <summary>
    /// Walks a parsed script and stops at the first part of the language the configuration does
    /// not enable.
    /// </summary>
    internal class ConfigurationListener : CalvaVelParserBaseListener
    {
        /// <summary>
        /// These texts become the messages of the exceptions thrown by Require.
        /// </summary>
        internal const string UnverifiedPerlNotEnabledMessage = "Unverified Perl is not allowed in this script.";
        internal const string FunctionCallsNotEnabledMessage = "Function calls are not allowed in this script.";
        internal const string IfStatementsNotEnabledMessage = "If statements are not allowed in this script.";
        internal const string HtmlBlocksNotEnabledMessage = "HTML blocks are not allowed in this script.";
        internal const string OperatorNotEnabledFormat = "The operator '{0}' is not allowed in this script.";

        private readonly ICalvaVelConfiguration _configuration;

        public ConfigurationListener(ICalvaVelConfiguration configuration)
        {
            _configuration = configuration;
        }

        public override void EnterUnverifiedBlock([NotNull] CalvaVelParser.UnverifiedBlockContext context)
        {
            Require(_configuration.EnableUnverifiedPerl, UnverifiedPerlNotEnabledMessage, context);
        }

        public override void EnterFunctionCallExpression([NotNull] CalvaVelParser.FunctionCallExpressionContext context)
        {
            Require(_configuration.EnableFunctionCalls, FunctionCallsNotEnabledMessage, context);
        }

        public override void EnterTernaryExpression([NotNull] CalvaVelParser.TernaryExpressionContext context)
        {
            // Ternary expressions are gated by the function-call setting, not by a setting of
            // their own.
            Require(_configuration.EnableFunctionCalls, FunctionCallsNotEnabledMessage, context);
        }

        public override void EnterBranch([NotNull] CalvaVelParser.BranchContext context)
        {
            Require(_configuration.EnableIfStatements, IfStatementsNotEnabledMessage, context);
        }

        public override void EnterHtmlBlock([NotNull] CalvaVelParser.HtmlBlockContext context)
        {
            Require(_configuration.EnableHtmlBlocks, HtmlBlocksNotEnabledMessage, context);
        }

        public override void EnterUnaryOpExpression([NotNull] CalvaVelParser.UnaryOpExpressionContext context)
        {
            // The operator of a unary expression is read from the node's first child.
            RequireOperator(_configuration.EnabledUnaryOperators, context.GetChild(0).GetText(), context);
        }

        /// <summary>
        /// All seven binary levels share one check; only their parse-tree types differ.
        /// </summary>
        public override void EnterSixthLevelBinaryOpExpression([NotNull] CalvaVelParser.SixthLevelBinaryOpExpressionContext context) => RequireBinary(context);

        public override void EnterFifthLevelBinaryOpExpression([NotNull] CalvaVelParser.FifthLevelBinaryOpExpressionContext context) => RequireBinary(context);

        public override void EnterFourthLevelBinaryOpExpression([NotNull] CalvaVelParser.FourthLevelBinaryOpExpressionContext context) => RequireBinary(context);

        public override void EnterThirdLevelBinaryOpExpression([NotNull] CalvaVelParser.ThirdLevelBinaryOpExpressionContext context) => RequireBinary(context);

        public override void EnterSecondLevelBinaryOpExpression([NotNull] CalvaVelParser.SecondLevelBinaryOpExpressionContext context) => RequireBinary(context);

        public override void EnterFirstLevelBinaryOpExpression([NotNull] CalvaVelParser.FirstLevelBinaryOpExpressionContext context) => RequireBinary(context);

        public override void EnterZeroLevelBinaryOpExpression([NotNull] CalvaVelParser.ZeroLevelBinaryOpExpressionContext context) => RequireBinary(context);

        private void RequireBinary(ParserRuleContext context)
        {
            // The operator text is read from the node's second child (index 1).
            RequireOperator(_configuration.EnabledBinaryOperators, context.GetChild(1).GetText(), context);
        }

        private static void RequireOperator(OperatorToken enabledOperators, string operatorText, ParserRuleContext context)
        {
            var operatorToken = TokenUtilities.ConvertToOperatorToken(operatorText);
            // The check passes when the token shares a bit with the enabled set. With Add and Mult
            // enabled (1 | 8 = 9), a Division token (16) gives 9 & 16 = 0 and throws "The operator
            // '/' is not allowed in this script." A token of zero, such as Invalid, never passes.
            Require((enabledOperators & operatorToken) != 0, string.Format(OperatorNotEnabledFormat, operatorText), context);
        }

        private static void Require(bool enabled, string message, ParserRuleContext context)
        {
            if (!enabled)
            {
                // Throwing ends the walk at this node, so later disallowed parts of the script are
                // not reported.
                throw new CalvaVelException(message, context);
            }
        }
    }
}
