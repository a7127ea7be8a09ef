/*
 * Walks a type-checked parse tree and returns Perl source text, with each visit method returning
 * the text for its node and callers joining the text of its children. Statements are joined by
 * newlines, binary expressions are fully parenthesized, and conditions are forced to booleans with
 * !!. An identifier becomes a constant's digits, a quoted name or a VALUE("name") call, depending
 * on the constant map and on the argument types of an enclosing function call. HTML blocks become
 * PRINT calls, and unverified Perl blocks pass through with only newline cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using CalvaVel.Tools.Parser;
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.PerlWriter.Visitors
{
    public class WritePerlVisitor : CalvaVelParserBaseVisitor<string>
    {
        /// <summary>
        /// Source of constant values, output spellings and function overloads used while writing.
        /// </summary>
        private readonly IWritePerlSymbolTable _symbolTable;

        /// <summary>
        /// Separator between statements and branches, fixed to \n whatever the platform.
        /// </summary>
        private const string NewLine = "\n";
        private const string ArgsSeparator = ", ";

        public WritePerlVisitor(IWritePerlSymbolTable symbolTable)
        {
            _symbolTable = symbolTable;
        }

        public override string VisitMain([NotNull] CalvaVelParser.MainContext context)
        {
            return Visit(context.script());
        }

        public override string VisitScript([NotNull] CalvaVelParser.ScriptContext context)
        {
            return StatementListLogic(context.scriptStatement());
        }

        public override string VisitNumberLiteral([NotNull] CalvaVelParser.NumberLiteralContext context)
        {
            // Leading zeros are stripped and an empty result is padded back to one zero: "007"
            // gives "7" and "000" gives "0".
            return context.NumberToken().GetText().TrimStart(new[] {'0'}).PadLeft(1, '0');
        }

        public override string VisitStringLiteral([NotNull] CalvaVelParser.StringLiteralContext context)
        {
            var literal = ((ITerminalNode) context.GetChild(0)).Symbol.Text;
            literal = TokenUtilities.ConvertStringLiteralToCSharpString(literal);
            // Dollar and at signs are escaped because Perl interpolates variables inside
            // double-quoted strings.
            literal = literal.Replace("$", "\\$").Replace("@", "\\@");
            return "\"" + literal + "\"";
        }

        public override string VisitBooleanLiteral(CalvaVelParser.BooleanLiteralContext context)
        {
            // Perl has no boolean literals, so true is written as 1 and false as 0.
            var literal = "0";
            if (TokenUtilities.IsTrueLiteral(context.BooleanToken().GetText()))
            {
                literal = "1";
            }
            return literal;
        }

        public override string VisitUnaryOpExpression([NotNull] CalvaVelParser.UnaryOpExpressionContext context)
        {
            var op = context.GetChild(0).GetText();

            // Not becomes !, plus keeps its own text, and operator tokens not listed here throw
            // NotSupportedException.
            switch (TokenUtilities.ConvertToOperatorToken(op))
            {
                case OperatorToken.LogicalNotOp:
                    op = "!";
                    break;
                case OperatorToken.UnaryMinusOp:
                    op = "";
                    break;
                case OperatorToken.UnaryPlusOp:
                    break;
                default:
                    throw new NotSupportedException("Support more unary operators.");
            }
            // The whole unary result is parenthesized so it binds as one unit inside any enclosing
            // expression.
            return "(" + op + Visit(context.expression()) + ")";
        }

        public override string VisitParenthesesExpression([NotNull] CalvaVelParser.ParenthesesExpressionContext context)
        {
            return "(" + Visit(context.expression()) + ")";
        }

        /// <summary>
        /// Every precedence level has the same shape: operands at expression indices 0 and 1 and
        /// operator text at child 1; the tree already encodes precedence, and
        /// OperatorExpressionHelper adds the parentheses.
        /// </summary>
        public override string VisitSixthLevelBinaryOpExpression([NotNull] CalvaVelParser.SixthLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            return OperatorExpressionHelper(expressions[0], expressions[1], context.GetChild(1).GetText());
        }

        public override string VisitFifthLevelBinaryOpExpression([NotNull] CalvaVelParser.FifthLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            return OperatorExpressionHelper(expressions[0], expressions[1], context.GetChild(1).GetText());
        }

        public override string VisitFourthLevelBinaryOpExpression([NotNull] CalvaVelParser.FourthLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            return OperatorExpressionHelper(expressions[0], expressions[1], context.GetChild(1).GetText());
        }

        public override string VisitThirdLevelBinaryOpExpression([NotNull] CalvaVelParser.ThirdLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            return OperatorExpressionHelper(expressions[0], expressions[1], context.GetChild(1).GetText());
        }

        public override string VisitSecondLevelBinaryOpExpression([NotNull] CalvaVelParser.SecondLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            return OperatorExpressionHelper(expressions[0], expressions[1], context.GetChild(1).GetText());
        }

        public override string VisitFirstLevelBinaryOpExpression([NotNull] CalvaVelParser.FirstLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            return OperatorExpressionHelper(expressions[0], expressions[1], context.GetChild(1).GetText());
        }

        public override string VisitZeroLevelBinaryOpExpression([NotNull] CalvaVelParser.ZeroLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            return OperatorExpressionHelper(expressions[0], expressions[1], context.GetChild(1).GetText());
        }
        
        public override string VisitFunctionCallExpression([NotNull] CalvaVelParser.FunctionCallExpressionContext context)
        {
            // The callee name is mapped to its Perl spelling and each argument is visited in
            // order, so Abs with one argument gives abs(...) with the argument's text inside.
            var functionName = _symbolTable.GetCaseSensitiveFunctionSymbol(context.Symbol().GetText());
            var expressions = StringifyExpressions(context.expression().Select(e => Visit(e)));
            return functionName + "(" + expressions + ")";
        }

        public override string VisitTernaryExpression([NotNull] CalvaVelParser.TernaryExpressionContext context)
        {
            // The first expression is the condition, and the rest are wrapped as anonymous subs
            // passed to IF, so a ? b : c gives IF(!!(A), sub { B }, sub { C }), where A, B and C
            // are the visited texts.
            var expressions = context.expression();
            var procedures = StringifyExpressions(expressions.Skip(1)
                .Select(e => "sub { " + Visit(e) + " }"));
            return $"IF(!!({Visit(expressions[0])}), {procedures})";
        }

        public override string VisitIdentifier([NotNull] CalvaVelParser.IdentifierContext context)
        {
            var identifier = context.Symbol().GetText();
            // Constants take priority over variables: a name in the constant map is replaced by
            // its digits, and no variable lookup is made.
            var constantValue = _symbolTable.GetConstantValue(identifier);
            if (constantValue != null)
            {
                return constantValue;
            }

            // Only the first token of a split symbol gets case correction; with several tokens
            // every occurrence of that token's text in the identifier is replaced, and otherwise
            // the corrected name stands alone. An undeclared first token makes the lookup throw
            // KeyNotFoundException.
            var symbolNameTokens = TokenUtilities.SplitSymbol(identifier);
            var variableSymbol =
                _symbolTable.GetCaseSensitiveVariableSymbol(symbolNameTokens[0]);
            identifier =
                symbolNameTokens.Length > 1 ? identifier.Replace(symbolNameTokens[0], variableSymbol) : variableSymbol;

            // If the identifier's parent is a function call expression, we need to know the type of the parent in the
            // function call argument list to determine if it's a string literal
            return DoesFunctionCallArgumentRequireQuestion(context) ? ("\"" + identifier + "\"") : ("VALUE(\"" + identifier + "\")");
        }

        public override string VisitUnverifiedBlock([NotNull] CalvaVelParser.UnverifiedBlockContext context)
        {
            // Text in an unverified block is emitted as-is apart from newline cleanup; a block
            // with no perlText gives an empty string.
            var innerText = context.perlText()?.GetText();
            return innerText == null ? "" : TokenUtilities.CleanUnverifiedNewLines(innerText);
        }

        public override string VisitHtmlBlock([NotNull] CalvaVelParser.HtmlBlockContext context)
        {
            var builder = new StringBuilder();
            // Each HTML text and each embedded script starts on a new line. Script output is
            // wrapped in PRINT(do{...}), so the do block's value, which is the result of its last
            // statement, is handed to PRINT. Terminal tokens are dropped, and any other child kind
            // throws NotSupportedException.
            foreach (var child in context.children)
            {
                switch (child)
                {
                    case CalvaVelParser.HtmlTextContext _:
                        builder.Append(NewLine);
                        builder.Append(Visit(child));
                        break;
                    case CalvaVelParser.ScriptContext _:
                        builder.Append(NewLine);                        
                        builder.Append("PRINT(do{\n" + Visit(child) + "\n});");
                        break;
                    case ITerminalNode _:
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            return builder.ToString();
        }

        public override string VisitHtmlText([NotNull] CalvaVelParser.HtmlTextContext context)
        {
            // Escaping targets a single-quoted Perl string: backslashes are doubled first, so the
            // backslashes later added before quotes are not doubled again, carriage returns are
            // removed, and It's becomes PRINT('It\'s');.
            var html = context.GetText();
            html = html.Replace("\\", "\\\\");
            html = html.Replace("\r", "");
            html = html.Replace("'", "\\'");
            return "PRINT('" + html + "');";
        }
        public override string VisitBranch([NotNull] CalvaVelParser.BranchContext context)
        {
            // The if branch comes first, then each elsif, then the optional else, each starting on
            // its own line.
            var builder = new StringBuilder(Visit(context.ifBranch()));
            var elseIfBranches = context.elseIfBranch();
            if (elseIfBranches.Length > 0)
            {
                builder.Append(NewLine);
                builder.Append(string.Join(NewLine, elseIfBranches.Select(b => Visit(b))));   
            }
            var elseBranch = context.elseBranch();
            if (elseBranch != null)
            {
                builder.Append(NewLine);
                builder.Append(Visit(elseBranch));
            }
            return builder.ToString();
        }

        public override string VisitIfBranch([NotNull] CalvaVelParser.IfBranchContext context)
        {
            return BranchLogic(context.expression(), context.block(), "if");
        }

        public override string VisitElseIfBranch([NotNull] CalvaVelParser.ElseIfBranchContext context)
        {
            return BranchLogic(context.expression(), context.block(), "elsif");
        }
        
        public override string VisitElseBranch([NotNull] CalvaVelParser.ElseBranchContext context)
        {
            return BranchLogic(null, context.block(), "else");
        }
        
        public override string VisitBlock([NotNull] CalvaVelParser.BlockContext context)
        {
            return StatementListLogic(context.blockStatement());
        }

        private string BranchLogic(CalvaVelParser.ExpressionContext expression,
            CalvaVelParser.BlockContext block, string branchName)
        {
            // The !! prefix coerces the condition to a Perl boolean, and else passes no
            // expression, so it gets no condition text. For if with condition text (a == b) the
            // output is if (!!(a == b)), followed by the block in braces on separate lines.
            var expressionText = expression == null ? "" : " (!!" + Visit(expression) + ")";
            return $"{branchName}{expressionText}\n{{\n{Visit(block)}\n}}";
        }

        private string OperatorExpressionHelper(CalvaVelParser.ExpressionContext leftContext,
            CalvaVelParser.ExpressionContext rightContext, string operatorText)
        {
            var left = Visit(leftContext);
            var right = Visit(rightContext);
            // The left operand's ValueType decides between string and numeric comparisons: with a
            // string left side = gives eq and < gives lt, while with a number left side equality
            // becomes == and < keeps its source text. Power, concatenation, mod, and, and or get
            // fixed Perl spellings, and any operator not listed keeps its source text.
            var op = TokenUtilities.ConvertToOperatorToken(operatorText);
            switch (op) {
                case OperatorToken.EqualsOp:
                    operatorText = leftContext.ValueType == CalvaVelType.StringType ? "eq" : "==";
                    break;
                case OperatorToken.NotEqualsOp:
                    operatorText = leftContext.ValueType == CalvaVelType.StringType ? "ne" : "!=";
                    break;
                case OperatorToken.LessThanOp:
                    if (leftContext.ValueType == CalvaVelType.StringType)
                        operatorText = "lt";
                    break;
                case OperatorToken.GreaterThanOp:
                    if (leftContext.ValueType == CalvaVelType.StringType)
                        operatorText = "gt";
                    break;
                case OperatorToken.LessEqualsOp:
                    if (leftContext.ValueType == CalvaVelType.StringType)
                        operatorText = "le";
                    break;
                case OperatorToken.GreaterEqualsOp:
                    if (leftContext.ValueType == CalvaVelType.StringType)
                        operatorText = "ge";
                    break;
                case OperatorToken.PowerOp:
                    operatorText = "**";
                  break;
                case OperatorToken.ConcatOp:
                    operatorText = ".";
                    break;
                case OperatorToken.ModOp:
                    operatorText = "%";
                    break;
                case OperatorToken.AndOp:
                    operatorText = "&&";
                    break;
                case OperatorToken.OrOp:
                    operatorText = "||";
                    break;
            }
            // Every binary result is wrapped in parentheses, so the nesting in the tree, not
            // Perl's precedence, sets the evaluation order.
            return "(" + left + " " + operatorText + " " + right + ")";
        }

        /// <summary>
        /// Only an identifier that is a direct argument of a function call can need the quoted-name
        /// form; anywhere else the result is false and the caller writes VALUE(...).
        /// </summary>
        private bool DoesFunctionCallArgumentRequireQuestion(CalvaVelParser.IdentifierContext context)
        {
            bool requiresQuestionMark = false;
            var parentContext = context.Parent as CalvaVelParser.FunctionCallExpressionContext;
            if (parentContext != null)
            {
                string functionName = parentContext.Symbol().GetText();
                IReadOnlyList<IParseTree> expressions = parentContext.expression();
                int numArgs = expressions.Count;
                int argIdx = GetArgumentIndex(context, expressions);
                requiresQuestionMark = IsFunctionCallArgumentAQuestion(functionName, argIdx, numArgs);
            }
            return requiresQuestionMark;
        }

        /// <summary>
        /// Looks up overloads by name and argument count. The result stays true unless some
        /// overload has String, Boolean or Number at this position, and the loop stops at the first
        /// overload that does. With no matching overloads the result is true.
        /// </summary>
        private bool IsFunctionCallArgumentAQuestion(string functionName, int argumentIndex, int numArguments)
        {
            IEnumerable<TypeCheckFunctionSymbol> functionSymbols =
                _symbolTable.GetFunctionSymbols(functionName, numArguments);
            bool retVal = true;
            foreach (var functionSymbol in functionSymbols)
            {
                var argType = functionSymbol.ArgumentTypeList[argumentIndex];
                // Unknown, multiple variable, and variable types can be outputted via a string
                if (argType == CalvaVelType.StringType ||
                    argType == CalvaVelType.BooleanType 
                    || argType == CalvaVelType.NumberType)
                {
                    retVal = false;
                }
                if (!retVal)
                {
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Matches by reference against the argument nodes and returns -1 when the identifier is
        /// not one of them.
        /// </summary>
        private int GetArgumentIndex(CalvaVelParser.IdentifierContext argument,
            IReadOnlyList<IParseTree> argumentExpressions)
        {
            int argIdx = -1;
            for (int i = 0; i < argumentExpressions.Count; i++)
            {
                if (argumentExpressions[i] == argument)
                {
                    argIdx = i;
                    break;
                }
            }
            return argIdx;
        }

        /// <summary>
        /// Statement nodes with no children are skipped. A statement whose first child is an
        /// expression gets a trailing semicolon, and any other statement is taken as written, with
        /// a null visit result turned into an empty string. The results are joined by newlines.
        /// </summary>
        private string StatementListLogic(IReadOnlyList<IParseTree> statements)
        {
            var results = new List<string>();
            foreach (var statement in statements)
            {
                if (statement.ChildCount > 0)
                {
                    results.Add(statement.GetChild(0) is CalvaVelParser.ExpressionContext
                        ? Visit(statement) + ";"
                        : (Visit(statement) ?? ""));
                }
            }
            return string.Join(NewLine, results);
        }

        /// <summary>
        /// Joins argument texts with a comma and space; an empty sequence yields an empty string.
        /// </summary>
        private string StringifyExpressions(IEnumerable<string> expressions)
        {
            return string.Join(ArgsSeparator, expressions);
        }
    }
}
