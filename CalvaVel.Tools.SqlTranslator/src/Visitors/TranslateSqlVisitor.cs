/*
 * Walks a parsed script tree and builds SQL text as a single string, with one override per
 * supported grammar rule. Literals and identifiers come back wrapped in single quotes, and range
 * expressions become RANGE calls. Unverified blocks pass their raw text through after quote and
 * newline cleanup. Any rule without an override reaches VisitChildren and throws, so unsupported
 * syntax fails instead of yielding partial SQL.
 */
using System;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using CalvaVel.Tools.Parser;
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.SqlTranslator.Visitors
{
    public class TranslateSqlVisitor : CalvaVelParserBaseVisitor<string>
    {
        /// <summary>
        /// Identifiers are resolved against this table, which the translator passes in after type
        /// checking.
        /// </summary>
        private readonly ISymbolTable _symbolTable;
        private readonly string _newline = "\n";

        public TranslateSqlVisitor(ISymbolTable symbolTable)
        {
            _symbolTable = symbolTable;
        }

        public override string VisitMain(CalvaVelParser.MainContext context)
        {
            var outputLines = Visit(context.script());

            return outputLines;
        }

        public override string VisitScriptStatement(CalvaVelParser.ScriptStatementContext context)
        {
            // Only the first child is translated; any further children of the statement contribute
            // nothing.
            return Visit(context.GetChild(0));
        }

        public override string VisitUnverifiedBlock(CalvaVelParser.UnverifiedBlockContext context)
        {
            // An unverified block with no text yields an empty string rather than failing.
            if (context.perlText() == null)
            {
                return "";
            }
            return TokenUtilities.CleanUnverifiedNewLines(TokenUtilities.ReplaceSlantedQuotes(context.perlText().GetText()));
        }

        public override string VisitStringLiteral(CalvaVelParser.StringLiteralContext context)
        {
            return  "'" + TokenUtilities.ConvertStringLiteralToCSharpString(context.GetText()) + "'";
        }

        public override string VisitNumberLiteral(CalvaVelParser.NumberLiteralContext context)
        {
            return "'" + context.GetText() + "'";
        }

        public override string VisitIdentifier(CalvaVelParser.IdentifierContext context)
        {
            var identifier = context.GetText();
            // The emitted name comes from the resolved symbol, not the source text.
            var variableSymbol = _symbolTable.TypeCheckVariableSymbol(identifier);
            identifier = variableSymbol.Name;
            return "'" + identifier + "'";
        }

        public override string VisitFourthLevelBinaryOpExpression(CalvaVelParser.FourthLevelBinaryOpExpressionContext context)
        {
            // Child 1 is the operator and children 0 and 2 are the operands, so identifiers x and
            // y give RANGE('x', 'y').
            if (TokenUtilities.ConvertToOperatorToken(context.GetChild(1).GetText()) == OperatorToken.Range)
            {
                return "RANGE(" + Visit(context.GetChild(0)) + ", " + Visit(context.GetChild(2)) + ")";
            }
            throw new NotSupportedException("Support more operators.");
        }

        public override string VisitUnaryOpExpression(CalvaVelParser.UnaryOpExpressionContext context)
        {
            
            if (TokenUtilities.ConvertToOperatorToken(context.GetChild(0).GetText()) == OperatorToken.Range)
            {
                return "(-" + Visit(context.expression()) + ")";
            }
            throw new NotSupportedException("Support more operators.");
        }

        public override string VisitChildren(IRuleNode node)
        {
            throw new NotSupportedException("Support more contexts.");
        }
    }
}
