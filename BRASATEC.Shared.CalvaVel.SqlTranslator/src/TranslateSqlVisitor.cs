/*
 * Walks a parsed CalvaVel tree and builds SQL bottom-up: each visit returns a string fragment that
 * its parent splices in. Statements are joined by newlines, and literals and identifiers become
 * single-quoted values, with identifiers renamed through the symbol table. A closed-range binary
 * operator becomes a RANGE call. Any rule without its own handler reaches VisitChildren and throws
 * NotSupportedException.
 */
using System;
using System.Linq;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions.OperatorFunctions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.SqlTranslator
{
    public class TranslateSqlVisitor : CalvaVelParserBaseVisitor<string>
    {
        private readonly ICalvaVelSymbolTable _symbolTable;
        /// <summary>
        /// Separator placed between statement outputs in VisitScript; it is a line feed only.
        /// </summary>
        private readonly string _newline = "\n"; 

        public TranslateSqlVisitor(ICalvaVelSymbolTable symbolTable)
        {
            _symbolTable = symbolTable;
        }

        public override string VisitMain(CalvaVelParser.MainContext context)
        {
            return Visit(context.script());
        }

        public override string VisitScript(CalvaVelParser.ScriptContext context)
        {
            // One line of SQL per statement that is not empty.
            return string.Join(_newline, context.scriptStatement().Where(s => s.ChildCount > 0).Select(Visit));
        }

        public override string VisitScriptStatement(CalvaVelParser.ScriptStatementContext context)
        {
            // The statement's content is its first child, and that child's handler produces the
            // SQL.
            return Visit(context.GetChild(0));
        }

        public override string VisitUnverifiedBlock(CalvaVelParser.UnverifiedBlockContext context)
        {
            // A block with no perl text yields an empty string instead of failing.
            if (context.perlText() == null)
            {
                return "";
            }

            // Slanted quotes are replaced first, and newline cleanup runs on that result.
            return TokenUtilities.CleanUnverifiedNewLines(TokenUtilities.ReplaceSlantedQuotes(context.perlText().GetText()));
        }

        public override string VisitStringLiteral(CalvaVelParser.StringLiteralContext context)
        {
            // Embedded single quotes are doubled, so content it's becomes 'it''s'.
            return "'" + TokenUtilities.ConvertStringLiteralToCSharpString(context.GetText()).Replace("'", "''") + "'";
        }

        public override string VisitNumberLiteral(CalvaVelParser.NumberLiteralContext context)
        {
            // Numbers are emitted as quoted text exactly as written, so 12.5 becomes '12.5'.
            return "'" + context.GetText() + "'";
        }

        public override string VisitIdentifier(CalvaVelParser.IdentifierContext context)
        {
            var variableName = context.GetText();
            // The emitted name comes from the symbol returned by the type-check lookup, not
            // necessarily from the spelling in the script.
            variableName = _symbolTable.TypeCheckVariableSymbol(variableName).Name;

            return "'" + variableName + "'";
        }

        public override string VisitFourthLevelBinaryOpExpression(CalvaVelParser.FourthLevelBinaryOpExpressionContext context)
        {
            var op = context.GetChild(1).GetText().ConvertToOperatorToken();
            switch (op)
            {
                case OperatorToken.ClosedRangeToken:
                    // With number operands 1 and 5 this renders as RANGE('1', '5').
                    return $"RANGE({Visit(context.GetChild(0))}, {Visit(context.GetChild(2))})";

                default:
                    // Any other operator at this level throws, so Translate fails instead of
                    // returning partial SQL.
                    throw new NotSupportedException("Support more operators.");
            }
        }

        public override string VisitUnaryOpExpression(CalvaVelParser.UnaryOpExpressionContext context)
        {
            var op = context.GetChild(0).GetText().ConvertToOperatorToken();
            switch (op)
            {
                case OperatorToken.ClosedRangeToken:
                    return $"(-{Visit(context.expression())})";
                default:
                    // Only the token checked above is translated; every other unary operator
                    // throws.
                    throw new NotSupportedException("Support more operators.");
            }
        }

        public override string VisitChildren(IRuleNode node)
        {
            // Catch-all for contexts without an override, so any unhandled grammar construct makes
            // the whole translation fail.
            throw new NotSupportedException("Support more contexts.");
        }
    }
}
