/*
 * An exception for type errors in a script that also records, as a ScriptRegion, where in the
 * script the error lies. The internal constants are string.Format templates and the words filled
 * into them. A template's highest placeholder sets how many arguments it needs, and some templates
 * reuse a placeholder, as NotATypeFormat does with {1}.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Core
{
    public class TypeCheckException : CalvaVelException
    {
        internal const string NumberFillIn = "Number";
        internal const string StringFillIn = "String";
        internal const string BooleanFillIn = "Boolean";
        internal const string ElseIfBranchFillIn = "Else If Branch";
        internal const string IfBranchFillIn = "If Branch";
        internal const string TernaryFillIn = "If Function";

        internal const string LoopIndexFillIn = "[number]";

        /// <summary>
        /// Example: ("+", "a", "b", NumberFillIn) gives "'+' can't be used with 'a' and 'b' because
        /// they are not Numbers."; the trailing s comes from the template.
        /// </summary>
        internal const string InvalidOperandsFormat = "'{0}' can't be used with '{1}' and '{2}' because they are not {3}s.";
        internal const string NotMatchingOperandsNeitherSingleFormat = "'{0}' can only be used between two expressions of the same type (e.g., between two strings).";
        internal const string NotMatchingOperandsBothSingleFormat = "'{0}' can't compare a {1} and a {2}.";
        internal const string NotMatchingOperandsLeftSingleFormat = "'{0}' can't compare '{1}' to '{2}' because '{2}' is not a {3}.";
        internal const string NotMatchingOperandsRightSingleFormat = "'{0}' can't compare '{1}' to '{2}' because '{1}' is not a {3}.";
        internal const string InvalidOperandFormat = "'{0}' can't be used with '{1}' because it is not a {2}.";
        internal const string NotATypeFormat = "{0} is not a {1}. {2} expected a {1}.";
        internal const string FunctionNotFoundFormat = "'{0}' is not a valid function.";
        internal const string FunctionWrongTypesFormat = "The function '{0}' is being used with the wrong type or the wrong number of arguments.";
        internal const string InvalidIdentifierFormat = "'{0}' is not a valid identifier.";
        internal const string NotAValidTypeFormat = "'{0}' is not a valid {1}.";
        internal const string InvalidComparisonTypeMessage = "Invalid comparison type.";
        internal const string NotMatchingBranchesFormat = "{0} and {1} are not the same type. The {2} expects the true expression's type to match the false expression's type.";
        internal const string LoopOutOfBoundsFormat = "Loop index '{0}' is greater than the number of iterations in the loop ({1}).";
        internal const string IncorrectLoopIndexersFormat = "The question '{0}' is {1} loops deep. Your reference to it is {2} deep ('{3}'). Format the reference like this: {4}";
        internal const string LoopIndexTooLargeMessage = "Loop index is too large.";
        internal const string IndexNonLoopVariableMessage = "Non-Loop Variables cannot be indexed.";

        public TypeCheckException(string message, IParseTree tree) : base(message)
        {
            // Only a ParserRuleContext carries start and stop tokens. A terminal node or a null
            // tree falls through to the empty region, whose positions are all -1.
            if (tree is ParserRuleContext parserRuleContext)
            {
                // ScriptRegion throws IndexOutOfRangeException if the context's stop comes before
                // its start, so construction itself can fail.
                Region = new ScriptRegion(parserRuleContext);
            }
            else
            {
                Region = new ScriptRegion(null, null);
            }
        }

        /// <summary>
        /// This is used where no tree is at hand, such as the lookups in CalvaVelSymbolTable.
        /// Region still gets the empty region with all positions -1.
        /// </summary>
        public TypeCheckException(string message) : base(message)
        {
            Region = new ScriptRegion(null, null);
        }
    }
}
