/*
 * Builds Perl source from a type-checked parse tree in one bottom-up pass: each Visit returns the
 * Perl text for its node, and each parent joins the text of its children. Variable reads become
 * VALUE("name") calls, HTML and script output go through PRINT, and ternaries become IF calls with
 * deferred branches. The symbol table shared with the translator supplies variable casing,
 * constant values and function overloads. Expressions are wrapped in parentheses and conditions
 * are prefixed with !!, so precedence and truthiness carry over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using static BRASATEC.Shared.CalvaVel.Core.CalvaVelParser;


namespace BRASATEC.Shared.CalvaVel.PerlWriter
{
    internal class WritePerlVisitor : CalvaVelParserBaseVisitor<string> 
    {
        /// <summary>
        /// The same table the translator type-checked against; it is read here for name casing,
        /// constants and overload signatures.
        /// </summary>
        readonly ICalvaVelSymbolTable _symbolTable;

        public WritePerlVisitor(ICalvaVelSymbolTable symbolTable) 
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

        /// <summary>
        /// Leading zeros are stripped because Perl reads a literal such as 010 as octal. The pad
        /// restores a single 0 when nothing is left, so 007 gives 7, 000 gives 0, and 0.5 gives .5.
        /// </summary>
        public override string VisitNumberLiteral([NotNull] CalvaVelParser.NumberLiteralContext context)
        {
            return context.NumberToken().GetText().TrimStart('0').PadLeft(1, '0');
        }

        public override string VisitStringLiteral([NotNull] CalvaVelParser.StringLiteralContext context)
        {
            var value = ((ITerminalNode)context.GetChild(0)).Symbol.Text;
            value = TokenUtilities.ConvertStringLiteralToCSharpString(value);
            // Escaped because the literal is put in double quotes, where Perl would interpolate a
            // $ or @ as a variable. Backslashes and quotes are already escaped by the conversion.
            value = value.Replace("$", "\\$").Replace("@", "\\@");
            value = '\"' + value + '\"';

            return value;
        }

        public override string VisitBooleanLiteral(CalvaVelParser.BooleanLiteralContext context)
        {
            // Perl has no boolean literals, so true becomes 1 and false becomes 0.
            var booleanString = "0";
            if (TokenUtilities.IsTrueLiteral(context.BooleanToken().GetText()))
            {
                booleanString = "1";
            }
            return booleanString;
        }

        public override string VisitUnaryOpExpression([NotNull] CalvaVelParser.UnaryOpExpressionContext context)
        {
            var unaryOp = context.GetChild(0).GetText();
            var opToken = TokenUtilities.ConvertToOperatorToken(unaryOp);
            // Not maps to Perl's !, a unary plus is dropped, and a minus keeps its own text; any
            // other operator throws NotSupportedException.
            switch (opToken)
            {
                case OperatorToken.Not:
                    unaryOp = "!";
                    break;
                case OperatorToken.PlusSign:
                    unaryOp = $"";
                    break;
                case OperatorToken.MinusSign:
                    break;
                default:
                    throw new NotSupportedException($"Support more unary operators.");
            }

            // The outer parentheses keep the operator bound to its operand, so -X yields
            // (-VALUE("X")).
            return '(' + unaryOp + Visit(context.expression()) + ')';
        }

        public override string VisitParenthesesExpression([NotNull] CalvaVelParser.ParenthesesExpressionContext context)
        {
            return '(' + Visit(context.expression()) + ')';
        }

        /// <summary>
        /// All seven precedence levels share this shape, with the operands in expression() and the
        /// operator token as child 1. The grammar's nesting already fixes precedence, so each level
        /// only defers to OperatorExpressionHelper.
        /// </summary>
        public override string VisitSixthLevelBinaryOpExpression([NotNull] CalvaVelParser.SixthLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            var op = context.GetChild(1).GetText();
            return OperatorExpressionHelper(expressions[0], expressions[1], op);
        }

        public override string VisitFifthLevelBinaryOpExpression([NotNull] CalvaVelParser.FifthLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            var op = context.GetChild(1).GetText();
            return OperatorExpressionHelper(expressions[0], expressions[1], op);
        }

        public override string VisitFourthLevelBinaryOpExpression([NotNull] CalvaVelParser.FourthLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            var op = context.GetChild(1).GetText();
            return OperatorExpressionHelper(expressions[0], expressions[1], op);
        }

        public override string VisitThirdLevelBinaryOpExpression([NotNull] CalvaVelParser.ThirdLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            var op = context.GetChild(1).GetText();
            return OperatorExpressionHelper(expressions[0], expressions[1], op);
        }

        public override string VisitSecondLevelBinaryOpExpression([NotNull] CalvaVelParser.SecondLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            var op = context.GetChild(1).GetText();
            return OperatorExpressionHelper(expressions[0], expressions[1], op);
        }

        public override string VisitFirstLevelBinaryOpExpression([NotNull] CalvaVelParser.FirstLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            var op = context.GetChild(1).GetText();
            return OperatorExpressionHelper(expressions[0], expressions[1], op);
        }

        public override string VisitZeroLevelBinaryOpExpression([NotNull] CalvaVelParser.ZeroLevelBinaryOpExpressionContext context)
        {
            var expressions = context.expression();
            var op = context.GetChild(1).GetText();
            return OperatorExpressionHelper(expressions[0], expressions[1], op);
        }

        public override string VisitFunctionCallExpression([NotNull] CalvaVelParser.FunctionCallExpressionContext context)
        {
            // Built-in names are mapped to Perl names here. The arguments are visited lazily, each
            // on its own, when StringifyExpressions joins them.
            var functionName = _symbolTable.GetCaseSensitiveFunctionSymbol(context.Symbol().GetText());

            var expressions = context.expression().Select(e => Visit(e));
            var stringifiedExpressions = StringifyExpressions(expressions);

            return functionName + "(" + stringifiedExpressions + ")";
        }

        public override string VisitTernaryExpression([NotNull] CalvaVelParser.TernaryExpressionContext context)
        {
            var expressions = context.expression();
            // Every operand after the condition is wrapped in an anonymous sub, so IF receives
            // code references rather than evaluated values; a ? b : c becomes IF(!!(a), sub { b },
            // sub { c }).
            var stringifiedResults = StringifyExpressions(expressions.Skip(1).Select(e => "sub { " + Visit(e) + " }"));
            return "IF(!!(" + Visit(expressions[0]) + "), " + stringifiedResults + ")";
        }

        public override string VisitIdentifier([NotNull] CalvaVelParser.IdentifierContext context)
        {
            string symbol = context.Symbol().GetText();

            // A constant recorded through AssignConstantValue replaces the identifier outright,
            // and no VALUE call is emitted.
            string constant = _symbolTable.GetConstantValue(symbol);
            if (constant != null)
            {
                return constant;
            }

            // For a split symbol, occurrences of its first part are replaced with the table's
            // casing; a single-part symbol becomes the cased name itself. An undeclared base name
            // throws KeyNotFoundException here.
            string[] splitSymbol = TokenUtilities.SplitSymbol(symbol);
            string variable = _symbolTable.GetCaseSensitiveVariableSymbol(splitSymbol[0]);
            symbol = splitSymbol.Length > 1 ? symbol.Replace(splitSymbol[0], variable) : variable;

            if (!DoesFunctionCallArgumentRequireQuestion(context))
            {
                // Identifiers are wrapped in double quotes to avoid ambiguity in case of a conflict with reserved keyword.
                // See: https://stackoverflow.com/a/3517011/6196133
                return $"VALUE(\"{symbol}\")";
            }
            // An argument slot that accepts only non-value types gets the bare quoted name, so the
            // function receives the name rather than its value.
            return "\"" + symbol + "\"";
        }

        public override string VisitUnverifiedBlock([NotNull] CalvaVelParser.UnverifiedBlockContext context)
        {
            // When perlText is absent the block emits nothing; otherwise the Perl text passes
            // through with only its newlines cleaned.
            var unverifiedText = context.perlText()?.GetText();

            if (unverifiedText is null)
                return "";

            return TokenUtilities.CleanUnverifiedNewLines(unverifiedText);
        }

        /// <summary>
        /// Visits the <see cref="CalvaVelParser.HtmlBlockContext"/>, which is
        /// comprised of either sections of HTML text (as indicated by the 
        /// <see cref="CalvaVelParser.HtmlTextContext"/>) or Calvavel sections.
        /// </summary>
        /// <param name="context">
        /// The context for the <see cref="CalvaVelParser.HtmlBlockContext"/>.
        /// </param>
        /// <returns>
        /// The generated Perl script for the encapsulated HTML.
        /// </returns>
        public override string VisitHtmlBlock([NotNull] CalvaVelParser.HtmlBlockContext context)
        {
            var htmlBlockStringBuilder = new StringBuilder();
            foreach (var child in context.children)
            {
                // Handle each type of child accordingly, expecting only these three types of children
                if (child is HtmlTextContext htmlContext)
                {
                    // Each child starts on a fresh line, so emitted statements never share a line.
                    htmlBlockStringBuilder.Append("\n");
                    htmlBlockStringBuilder.Append(Visit(htmlContext));
                }
                else if (child is ScriptContext scriptContext)
                {
                    htmlBlockStringBuilder.Append("\n");
                    // The script part runs inside a do block whose final value is printed; a
                    // script holding only X yields PRINT(do{ VALUE("X"); }) spread over three
                    // lines.
                    htmlBlockStringBuilder.Append($"PRINT(do{{\n{Visit(scriptContext)}\n}});");
                }
                else if (child is ITerminalNode)
                {
                    // Skip, these contain the matched "{" and "}" characters
                    // ITerminalNode is also the super interface for ErrorNodes, but
                    // since we are traversing the children of a context, we expect there
                    // to be 0 errors (i.e. never see an ErrorNode)
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            return htmlBlockStringBuilder.ToString();
        }

        public override string VisitHtmlText([NotNull] CalvaVelParser.HtmlTextContext context)
        {
            var htmlText = context.GetText();
            // The text becomes a single-quoted Perl string, where only backslash and quote are
            // special. Backslashes are doubled first so that the backslash added before each quote
            // isn't doubled again; for example, it's gives PRINT('it\'s');. Carriage returns are
            // dropped, so CRLF input leaves plain newlines.
            htmlText = htmlText.Replace("\\", "\\\\");
            htmlText = htmlText.Replace("\r", "");
            htmlText = htmlText.Replace("'", "\\'");
            return $"PRINT('{htmlText}');";
        }

        public override string VisitBranch([NotNull] CalvaVelParser.BranchContext context)
        {
            // The branches are joined with newlines into one if/elsif/else chain, each part
            // opening on the line after the previous closing brace.
            var branchStringBuilder = new StringBuilder(Visit(context.ifBranch()));

            var elseIfBranchContexts = context.elseIfBranch();
            if (elseIfBranchContexts.Length > 0)
            {
                branchStringBuilder.Append("\n");
                branchStringBuilder.Append(string.Join("\n", elseIfBranchContexts.Select(b => Visit(b))));
            }

            var elseBranchContext = context.elseBranch();
            if (elseBranchContext != null)
            {
                branchStringBuilder.Append("\n");
                branchStringBuilder.Append(Visit(elseBranchContext));
            }

            return branchStringBuilder.ToString();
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
            // A null expression tells BranchLogic to emit no condition, which yields else followed
            // by the block.
            return BranchLogic(null, context.block(), "else");
        }

        public override string VisitBlock([NotNull] CalvaVelParser.BlockContext context)
        {
            return StatementListLogic(context.blockStatement());
        }

        string BranchLogic(CalvaVelParser.ExpressionContext expression, CalvaVelParser.BlockContext block, string branchName)
        {
            // !! forces the condition to Perl's canonical boolean; with A == 1 the header reads if
            // (!!(VALUE("A") == 1)).
            var conditional = expression == null ? "" : " (!!" + Visit(expression) + ")";
            return $"{branchName}{conditional}\n{{\n{Visit(block)}\n}}";
        }

        string OperatorExpressionHelper(CalvaVelParser.ExpressionContext leftContext, CalvaVelParser.ExpressionContext rightContext, string operatorText)
        {
            // Visiting the left and right and wrapping all results in parenthesis because the evaluation of the
            // expression should not impact results of results even in the case of an embedded, gobal expression (e.g. A == 1 OR B == 2)

            string left = Visit(leftContext);
            string right = Visit(rightContext);

            // Only the left operand's ValueType chooses between numeric and string comparison,
            // because Perl's ==, < and the like compare numerically; a string left side uses eq,
            // ne, lt, gt, le or ge instead. Operators without a case keep their source text.
            var op = TokenUtilities.ConvertToOperatorToken(operatorText);
            switch (op)
            {
                case OperatorToken.EqualsEquals:
                    operatorText = leftContext.ValueType == CalvaVelType.String ? "eq" : "==";
                    break;

                case OperatorToken.NotEquals:
                    operatorText = leftContext.ValueType == CalvaVelType.String ? "ne" : "!=";
                    break;
                case OperatorToken.LessThan:
                    operatorText = leftContext.ValueType == CalvaVelType.String ? "lt" : operatorText;
                    break;

                case OperatorToken.GreaterThan:
                    operatorText = leftContext.ValueType == CalvaVelType.String ? "gt" : operatorText;
                    break;

                case OperatorToken.LessThanEquals:
                    operatorText = leftContext.ValueType == CalvaVelType.String ? "le" : operatorText;
                    break;

                case OperatorToken.GreaterThanEquals:
                    operatorText = leftContext.ValueType == CalvaVelType.String ? "ge" : operatorText;
                    break;
                case OperatorToken.Exponent:
                    operatorText = "**";
                    break;
                case OperatorToken.Concatenate:
                    operatorText = ".";
                    break;
                case OperatorToken.Modulo:
                    operatorText = "%";
                    break;
                case OperatorToken.And:
                    operatorText = "&&";
                    break;
                case OperatorToken.Or:
                    operatorText = "||";
                    break;
            }

            // A == 1 OR B == 2 is traced to ((VALUE("A") == 1) || (VALUE("B") == 2)).
            return "(" + left + " " + operatorText + " " + right + ")";
        }

        /// <summary>
        /// Only an identifier that is itself a direct argument of a call is checked. One nested
        /// deeper, for example inside parentheses or another operator, gets a VALUE call.
        /// </summary>
        bool DoesFunctionCallArgumentRequireQuestion(IdentifierContext context)
        {
            bool identifierRequiresQuestion = false;
            if (context.Parent is FunctionCallExpressionContext functionCallExpressionContext)
            {
                var functionName = functionCallExpressionContext.Symbol().GetText();
                IReadOnlyList<IParseTree> arguments = functionCallExpressionContext.expression();
                var argumentsCount = arguments.Count;

                // The arguments are the call's own expression nodes, so the identifier's position
                // is found by reference.
                var argumentIndex = GetArgumentIndex(context, arguments);
                identifierRequiresQuestion = IsFunctionCallArgumentAQuestion(functionName, argumentIndex, argumentsCount);
            }

            return identifierRequiresQuestion;
        }

        bool IsFunctionCallArgumentAQuestion(string functionName, int argumentIndex, int numArguments)
        {
            // Every overload with this arity is checked at this position. A single Number, String
            // or Boolean slot makes the argument a value; otherwise it is treated as a question,
            // including when no overload is returned.
            var functionSymbols = _symbolTable.GetFunctionSymbols(functionName, numArguments);
            var isArgumentAQuestion = true;
            foreach (var functionSymbol in functionSymbols)
            {
                var argumentType = functionSymbol.ArgumentTypeList[argumentIndex];

                if (argumentType == CalvaVelType.Number || argumentType == CalvaVelType.String || argumentType == CalvaVelType.Boolean)
                {
                    isArgumentAQuestion = false;
                }
                if (!isArgumentAQuestion)
                {
                    break;
                }
            }
            return isArgumentAQuestion;
        }

        int GetArgumentIndex(IdentifierContext argument, IReadOnlyList<IParseTree> argumentExpressions)
        {
            // Nodes are compared by reference, and -1 means the identifier is not one of the
            // arguments.
            int argumentIndex = -1;
            for (int i = 0; i < argumentExpressions.Count; i++)
            {
                if (argumentExpressions[i] == argument)
                {
                    argumentIndex = i;
                    break;
                }
            }
            return argumentIndex;
        }

        string StatementListLogic(IReadOnlyList<IParseTree> statements)
        {
            var visitedStatements = new List<string>();
            foreach (var statement in statements)
            {
                // Statements with no children produce no output line. Those starting with an
                // expression get a terminating semicolon, while other statements keep their
                // visited text as it is, and a null result becomes an empty line.
                if (statement.ChildCount > 0)
                {
                    if (statement.GetChild(0) is ExpressionContext)
                    {
                        visitedStatements.Add(Visit(statement) + ";");
                    }
                    else
                    {
                        visitedStatements.Add(Visit(statement) ?? "");
                    }
                }

            }
            return string.Join("\n", visitedStatements);
        }

        string StringifyExpressions(IEnumerable<string> expressions)
        {
            // Arguments are separated by a comma and a space, e.g. F(VALUE("A"), 2).
            return string.Join(ArgsSeparator, expressions);
        }

        const string NewLine = "\n";
        const string ArgsSeparator = ", ";
    }
}
