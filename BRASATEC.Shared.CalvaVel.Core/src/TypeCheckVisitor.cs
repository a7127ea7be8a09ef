/*
 * Type-checks a parsed script by visiting its statements in order and typing each expression from
 * the bottom up. Each expression gets a set of possible types. A whole-number literal, for
 * example, is both Integer and Number. SetTypes writes that set and its first type onto the
 * expression's context, where later visitors read them; comparisons may then narrow that first
 * type. Errors raised by the symbol table are thrown again with the context of the script text
 * that caused them, so the position reported is the place in the script. This visitor must run
 * before any visitor that reads those context types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Core
{
    /// <summary>
    /// Gives each expression its types, from the literals, the symbol table's variables and
    /// function overloads, and the operators, and throws a <see cref="TypeCheckException"/> at
    /// the first expression whose types do not fit. The result of a script is the result of its
    /// last statement.
    /// </summary>
    internal class TypeCheckVisitor : CalvaVelParserBaseVisitor<ExpressionTypeCheckResult>
    {
        /// <summary>
        /// These are the value types an unchecked block may stand for, and the only types a
        /// comparison accepts. Their order decides which shared type a comparison picks: Number
        /// first, then String, then Boolean.
        /// </summary>
        private static readonly CalvaVelType[] ValueTypes = { CalvaVelType.Number, CalvaVelType.String, CalvaVelType.Boolean };

        private readonly ICalvaVelSymbolTable _symbolTable;
        private readonly bool _enableExpandedVariableNames;

        public TypeCheckVisitor(ICalvaVelSymbolTable symbolTable, bool enableExpandedVariableNames)
        {
            _symbolTable = symbolTable;
            _enableExpandedVariableNames = enableExpandedVariableNames;
        }

        public override ExpressionTypeCheckResult VisitMain([NotNull] CalvaVelParser.MainContext context) => Visit(context.script());

        public override ExpressionTypeCheckResult VisitScript([NotNull] CalvaVelParser.ScriptContext context) => StatementsLogic(context.scriptStatement());

        public override ExpressionTypeCheckResult VisitBlock([NotNull] CalvaVelParser.BlockContext context) => StatementsLogic(context.blockStatement());

        public override ExpressionTypeCheckResult VisitScriptStatement([NotNull] CalvaVelParser.ScriptStatementContext context) => StatementLogic(context);

        public override ExpressionTypeCheckResult VisitBlockStatement([NotNull] CalvaVelParser.BlockStatementContext context) => StatementLogic(context);

        /// <summary>
        /// Every condition and block is checked, but the branch itself always yields Void. A script
        /// whose last statement is a branch therefore has a Void result, whatever its blocks end
        /// with.
        /// </summary>
        public override ExpressionTypeCheckResult VisitBranch([NotNull] CalvaVelParser.BranchContext context)
        {
            Visit(context.ifBranch());
            foreach (var elseIfBranch in context.elseIfBranch())
            {
                Visit(elseIfBranch);
            }

            if (context.elseBranch() != null)
            {
                Visit(context.elseBranch());
            }

            return new ExpressionTypeCheckResult(CalvaVelType.Void);
        }

        public override ExpressionTypeCheckResult VisitIfBranch([NotNull] CalvaVelParser.IfBranchContext context)
        {
            // ExpectType visits the condition, so the condition's context gets its types even
            // though only the block's result is returned.
            ExpectType(context.expression(), CalvaVelType.Boolean, TypeCheckException.IfBranchFillIn);
            return Visit(context.block());
        }

        public override ExpressionTypeCheckResult VisitElseIfBranch([NotNull] CalvaVelParser.ElseIfBranchContext context)
        {
            ExpectType(context.expression(), CalvaVelType.Boolean, TypeCheckException.ElseIfBranchFillIn);
            return Visit(context.block());
        }

        public override ExpressionTypeCheckResult VisitElseBranch([NotNull] CalvaVelParser.ElseBranchContext context) => Visit(context.block());

        /// <summary>
        /// Unverified Perl is not checked, so it may stand for any value.
        /// </summary>
        public override ExpressionTypeCheckResult VisitUnverifiedBlock([NotNull] CalvaVelParser.UnverifiedBlockContext context)
        {
            // Offering all three value types lets the block fit wherever a number, a string or a
            // boolean is expected, and a comparison with it can narrow it to one of them.
            return new ExpressionTypeCheckResult(ValueTypes);
        }

        public override ExpressionTypeCheckResult VisitHtmlBlock([NotNull] CalvaVelParser.HtmlBlockContext context)
        {
            // Each embedded script is checked for errors, but its result is dropped, because the
            // block as a whole always counts as a string.
            foreach (var script in context.script())
            {
                Visit(script);
            }

            return new ExpressionTypeCheckResult(CalvaVelType.String);
        }

        public override ExpressionTypeCheckResult VisitNumberLiteral([NotNull] CalvaVelParser.NumberLiteralContext context)
        {
            var numberText = context.NumberToken().GetText();
            // NumberStyles.None accepts only digits, with no sign, separator or space. For
            // example, "42" gives {Integer, Number}. "3000000000" overflows int and falls through
            // to the double parse, so it is typed as Number only.
            if (int.TryParse(numberText, NumberStyles.None, CultureInfo.InvariantCulture, out _))
            {
                return SetTypes(context, new ExpressionTypeCheckResult(CalvaVelType.Integer, CalvaVelType.Number));
            }

            // The comma is swapped for a dot so that either decimal separator parses under the
            // invariant culture, and "1,5" parses as 1.5. Text that still fails, such as "1,2,3"
            // with two separators, is reported as not a valid number.
            if (!double.TryParse(numberText.Replace(',', '.'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out _))
            {
                throw new TypeCheckException(string.Format(TypeCheckException.NotAValidTypeFormat, numberText, TypeCheckException.NumberFillIn), context);
            }

            return SetTypes(context, new ExpressionTypeCheckResult(CalvaVelType.Number));
        }

        public override ExpressionTypeCheckResult VisitStringLiteral([NotNull] CalvaVelParser.StringLiteralContext context)
        {
            return SetTypes(context, new ExpressionTypeCheckResult(CalvaVelType.String));
        }

        public override ExpressionTypeCheckResult VisitBooleanLiteral([NotNull] CalvaVelParser.BooleanLiteralContext context)
        {
            return SetTypes(context, new ExpressionTypeCheckResult(CalvaVelType.Boolean));
        }

        public override ExpressionTypeCheckResult VisitParenthesesExpression([NotNull] CalvaVelParser.ParenthesesExpressionContext context)
        {
            return SetTypes(context, Visit(context.expression()));
        }

        public override ExpressionTypeCheckResult VisitIdentifier([NotNull] CalvaVelParser.IdentifierContext context)
        {
            var symbol = context.Symbol().GetText();

            // Constants are looked up before variables and are always numbers, so a constant hides
            // a variable of the same name.
            if (_symbolTable.ConstantTable.ContainsKey(symbol))
            {
                return SetTypes(context, new ExpressionTypeCheckResult(CalvaVelType.Number));
            }

            // A name declared whole (such as a column "Q1.r1") is taken as it is; otherwise the
            // parts after the first dot are loop indexes.
            if (_enableExpandedVariableNames || _symbolTable.VariableSymbolTable.ContainsKey(symbol))
            {
                return SetTypes(context, new ExpressionTypeCheckResult(LookUpVariable(symbol, context).Types));
            }

            // Only the first part is looked up as a declared name. Any further parts are checked
            // as loop indexes against that declaration.
            var parts = TokenUtilities.SplitSymbol(symbol);
            var declaration = LookUpVariable(parts[0], context);
            var indexes = parts.Skip(1).ToArray();

            if (indexes.Length > 0)
            {
                // Indexes on a variable that is declared but is not a loop variable are an error
                // on their own, whatever their values are.
                if (!(declaration is LoopVariableDeclaration loopVariable))
                {
                    throw new TypeCheckException(TypeCheckException.IndexNonLoopVariableMessage, context);
                }

                CheckLoopIndexes(loopVariable, indexes, symbol, context);
            }

            // Without indexes, the declaration's types are used as they stand, for loop and
            // non-loop variables alike.
            return SetTypes(context, new ExpressionTypeCheckResult(declaration.Types));
        }

        public override ExpressionTypeCheckResult VisitFunctionCallExpression([NotNull] CalvaVelParser.FunctionCallExpressionContext context)
        {
            // Arguments are typed first and in order, so each argument's context holds its types
            // before the overload is chosen. A failure in an argument is thrown from that
            // argument, before the function is looked up.
            var argumentTypes = context.expression().Select(Visit).ToArray();
            try
            {
                return SetTypes(context, _symbolTable.TypeCheckFunctionSymbol(context.Symbol().GetText(), argumentTypes));
            }
            catch (TypeCheckException exception)
            {
                // The symbol table's message is kept, but the error is moved to the call's context
                // so that it points at the call in the script.
                throw new TypeCheckException(exception.Message, context);
            }
        }

        public override ExpressionTypeCheckResult VisitTernaryExpression([NotNull] CalvaVelParser.TernaryExpressionContext context)
        {
            var expressions = context.expression();
            ExpectType(expressions[0], CalvaVelType.Boolean, TypeCheckException.TernaryFillIn);

            var trueTypes = Visit(expressions[1]);
            var falseTypes = Visit(expressions[2]);
            // Asked both ways, as a whole number on one side counts as a number on the other.
            var commonTypes = trueTypes.Where(falseTypes.Contains).Concat(falseTypes.Where(trueTypes.Contains)).ToList();
            if (commonTypes.Count == 0)
            {
                // Each side's types are joined with "or" in the message, so a side typed {Integer,
                // Number} names the number fill-in twice.
                throw new TypeCheckException(string.Format(TypeCheckException.NotMatchingBranchesFormat,
                    TypeName(trueTypes), TypeName(falseTypes), TypeCheckException.TernaryFillIn), context);
            }

            return SetTypes(context, new ExpressionTypeCheckResult(commonTypes));
        }

        public override ExpressionTypeCheckResult VisitUnaryOpExpression([NotNull] CalvaVelParser.UnaryOpExpressionContext context)
        {
            // The operator is the first child. The operand is typed before the operator is
            // checked, so an error inside the operand is raised first.
            var operatorText = context.GetChild(0).GetText();
            var operand = context.expression();
            var operandTypes = Visit(operand);

            if (TokenUtilities.IsUnaryBooleanOperator(operatorText))
            {
                CheckOperand(operatorText, operand, operandTypes, CalvaVelType.Boolean, TypeCheckException.BooleanFillIn);
                return SetTypes(context, new ExpressionTypeCheckResult(CalvaVelType.Boolean));
            }

            CheckOperand(operatorText, operand, operandTypes, CalvaVelType.Number, TypeCheckException.NumberFillIn);
            // A number operator keeps a whole operand whole, but the result is Integer alone, not
            // Integer plus Number as for a whole literal.
            return SetTypes(context, new ExpressionTypeCheckResult(operandTypes.Contains(CalvaVelType.Integer) ? CalvaVelType.Integer : CalvaVelType.Number));
        }

        /// <summary>
        /// All seven precedence levels share one check. The level only fixes how the grammar groups
        /// operands, not how they are typed.
        /// </summary>
        public override ExpressionTypeCheckResult VisitSixthLevelBinaryOpExpression([NotNull] CalvaVelParser.SixthLevelBinaryOpExpressionContext context) => BinaryLogic(context, context.expression());

        public override ExpressionTypeCheckResult VisitFifthLevelBinaryOpExpression([NotNull] CalvaVelParser.FifthLevelBinaryOpExpressionContext context) => BinaryLogic(context, context.expression());

        public override ExpressionTypeCheckResult VisitFourthLevelBinaryOpExpression([NotNull] CalvaVelParser.FourthLevelBinaryOpExpressionContext context) => BinaryLogic(context, context.expression());

        public override ExpressionTypeCheckResult VisitThirdLevelBinaryOpExpression([NotNull] CalvaVelParser.ThirdLevelBinaryOpExpressionContext context) => BinaryLogic(context, context.expression());

        public override ExpressionTypeCheckResult VisitSecondLevelBinaryOpExpression([NotNull] CalvaVelParser.SecondLevelBinaryOpExpressionContext context) => BinaryLogic(context, context.expression());

        public override ExpressionTypeCheckResult VisitFirstLevelBinaryOpExpression([NotNull] CalvaVelParser.FirstLevelBinaryOpExpressionContext context) => BinaryLogic(context, context.expression());

        public override ExpressionTypeCheckResult VisitZeroLevelBinaryOpExpression([NotNull] CalvaVelParser.ZeroLevelBinaryOpExpressionContext context) => BinaryLogic(context, context.expression());

        private ExpressionTypeCheckResult BinaryLogic(CalvaVelParser.ExpressionContext context, CalvaVelParser.ExpressionContext[] operands)
        {
            // The operator is the middle child. Both sides are typed before the operator's
            // category is known, so errors in the left operand come before errors in the right,
            // and both come before the operator's own check.
            var operatorText = context.GetChild(1).GetText();
            var left = operands[0];
            var right = operands[1];
            var leftTypes = Visit(left);
            var rightTypes = Visit(right);

            // Categories are tried in this order: number, string, boolean. Any other operator
            // falls through to the comparison check.
            if (TokenUtilities.IsBinaryNumberOperator(operatorText))
            {
                CheckOperands(operatorText, left, leftTypes, right, rightTypes, CalvaVelType.Number, TypeCheckException.NumberFillIn);

                // Whole numbers stay whole under everything but division and powers.
                var op = TokenUtilities.ConvertToOperatorToken(operatorText);
                // For example, subtracting one whole literal from another stays Integer, while
                // dividing or raising them gives Number. A side that lacks Integer makes the
                // result Number.
                var isWhole = leftTypes.Contains(CalvaVelType.Integer) && rightTypes.Contains(CalvaVelType.Integer)
                              && (op == OperatorToken.Plus || op == OperatorToken.Minus || op == OperatorToken.Mult || op == OperatorToken.Mod);
                return SetTypes(context, new ExpressionTypeCheckResult(isWhole ? CalvaVelType.Integer : CalvaVelType.Number));
            }

            if (TokenUtilities.IsBinaryStringOperator(operatorText))
            {
                CheckOperands(operatorText, left, leftTypes, right, rightTypes, CalvaVelType.String, TypeCheckException.StringFillIn);
                return SetTypes(context, new ExpressionTypeCheckResult(CalvaVelType.String));
            }

            if (TokenUtilities.IsBinaryBooleanOperator(operatorText))
            {
                CheckOperands(operatorText, left, leftTypes, right, rightTypes, CalvaVelType.Boolean, TypeCheckException.BooleanFillIn);
                return SetTypes(context, new ExpressionTypeCheckResult(CalvaVelType.Boolean));
            }

            // A comparison always yields a boolean, whatever the types it compared.
            CheckComparison(operatorText, left, leftTypes, right, rightTypes, context);
            return SetTypes(context, new ExpressionTypeCheckResult(CalvaVelType.Boolean));
        }

        /// <summary>
        /// Both sides must share a value type, which a side of more than one type is then given
        /// (Number before String); the message says which side is at fault when one side can only
        /// be one type.
        /// </summary>
        private void CheckComparison(string operatorText, CalvaVelParser.ExpressionContext left, ExpressionTypeCheckResult leftTypes,
            CalvaVelParser.ExpressionContext right, ExpressionTypeCheckResult rightTypes, ParserRuleContext context)
        {
            // Only value types count here, so a side typed only Void gives an empty list and the
            // invalid-comparison error.
            var leftValueTypes = ValueTypes.Where(leftTypes.Contains).ToList();
            var rightValueTypes = ValueTypes.Where(rightTypes.Contains).ToList();
            if (leftValueTypes.Count == 0 || rightValueTypes.Count == 0)
            {
                throw new TypeCheckException(TypeCheckException.InvalidComparisonTypeMessage, context);
            }

            if (leftValueTypes.Any(rightValueTypes.Contains))
            {
                // The shared type is the first of the left side's value types, in ValueTypes
                // order, that the right side also has. For example, an unverified block {Number,
                // String, Boolean} compared with a string literal shares String, so the block's
                // ValueType becomes String while the literal keeps its own. The expression builder
                // reads this ValueType to choose a string comparison.
                var shared = leftValueTypes.First(rightValueTypes.Contains);
                left.ValueType = leftValueTypes.Count > 1 ? shared : left.ValueType;
                right.ValueType = rightValueTypes.Count > 1 ? shared : right.ValueType;
                return;
            }

            // From here on no value type is shared. The message depends on which sides could only
            // ever be one type.
            var leftSingle = leftValueTypes.Count == 1;
            var rightSingle = rightValueTypes.Count == 1;
            string message;
            if (leftSingle && rightSingle)
            {
                // When both sides have one type each, the message just names the two types in
                // lower case.
                message = string.Format(TypeCheckException.NotMatchingOperandsBothSingleFormat, operatorText,
                    FillIn(leftValueTypes[0]).ToLowerInvariant(), FillIn(rightValueTypes[0]).ToLowerInvariant());
            }
            else if (leftSingle)
            {
                message = string.Format(TypeCheckException.NotMatchingOperandsLeftSingleFormat, operatorText, left.GetText(), right.GetText(), FillIn(leftValueTypes[0]));
            }
            else if (rightSingle)
            {
                message = string.Format(TypeCheckException.NotMatchingOperandsRightSingleFormat, operatorText, left.GetText(), right.GetText(), FillIn(rightValueTypes[0]));
            }
            else
            {
                message = string.Format(TypeCheckException.NotMatchingOperandsNeitherSingleFormat, operatorText);
            }

            throw new TypeCheckException(message, context);
        }

        private void CheckOperands(string operatorText, CalvaVelParser.ExpressionContext left, ExpressionTypeCheckResult leftTypes,
            CalvaVelParser.ExpressionContext right, ExpressionTypeCheckResult rightTypes, CalvaVelType expected, string fillIn)
        {
            var leftFits = leftTypes.Contains(expected);
            var rightFits = rightTypes.Contains(expected);
            // When neither side fits, one error covers the whole binary expression and quotes both
            // operands. Otherwise, the first side that fails gets its own error, checked left
            // before right.
            if (!leftFits && !rightFits)
            {
                throw new TypeCheckException(string.Format(TypeCheckException.InvalidOperandsFormat, operatorText, left.GetText(), right.GetText(), fillIn),
                    (ParserRuleContext)left.Parent);
            }

            CheckOperand(operatorText, left, leftTypes, expected, fillIn);
            CheckOperand(operatorText, right, rightTypes, expected, fillIn);
        }

        /// <summary>
        /// The error is placed on the operand itself, not on the whole operator expression.
        /// </summary>
        private static void CheckOperand(string operatorText, CalvaVelParser.ExpressionContext operand, ExpressionTypeCheckResult operandTypes, CalvaVelType expected, string fillIn)
        {
            if (!operandTypes.Contains(expected))
            {
                throw new TypeCheckException(string.Format(TypeCheckException.InvalidOperandFormat, operatorText, operand.GetText(), fillIn), operand);
            }
        }

        /// <summary>
        /// The user argument names the construct that needs the type, such as an if, an else-if or
        /// a ternary, so the message can say where the type was expected.
        /// </summary>
        private void ExpectType(CalvaVelParser.ExpressionContext expression, CalvaVelType expected, string user)
        {
            var types = Visit(expression);
            if (!types.Contains(expected))
            {
                throw new TypeCheckException(string.Format(TypeCheckException.NotATypeFormat, expression.GetText(), FillIn(expected), user), expression);
            }
        }

        private VariableDeclaration LookUpVariable(string name, ParserRuleContext context)
        {
            try
            {
                // The symbol table's error is thrown again with the identifier's context, so that
                // the reported position is the name in the script.
                return _symbolTable.TypeCheckVariableSymbol(name);
            }
            catch (TypeCheckException exception)
            {
                throw new TypeCheckException(exception.Message, context);
            }
        }

        /// <summary>
        /// A loop variable is used without indexes (the current iteration) or with one index per
        /// loop, each within that loop's iterations.
        /// </summary>
        private static void CheckLoopIndexes(LoopVariableDeclaration loopVariable, string[] indexes, string symbol, ParserRuleContext context)
        {
            // The count of MaxDotNotation entries sets how many indexes are needed. For example,
            // with [3, 5], "v.2.4" passes, "v.2" fails on the count and "v.4.1" fails because 4 is
            // greater than 3.
            var depth = loopVariable.MaxDotNotation.Count;
            var numbers = new List<int>();
            foreach (var index in indexes)
            {
                // An index with a non-digit character abandons the number list. It is then
                // reported like a wrong count of indexes, with an example of the right form.
                if (!index.All(char.IsDigit))
                {
                    numbers = null;
                    break;
                }

                // All-digit text that overflows int, such as "99999999999", cannot be within any
                // loop's range and is reported as too large.
                if (!int.TryParse(index, NumberStyles.None, CultureInfo.InvariantCulture, out var number))
                {
                    throw new TypeCheckException(TypeCheckException.LoopIndexTooLargeMessage, context);
                }

                numbers.Add(number);
            }

            if (numbers == null || indexes.Length != depth)
            {
                // The example repeats the fill-in once per loop. For a variable "v" with two
                // loops, it gives "v" followed by two dot-and-fill-in parts.
                var example = loopVariable.Name + string.Concat(Enumerable.Repeat("." + TypeCheckException.LoopIndexFillIn, depth));
                throw new TypeCheckException(string.Format(TypeCheckException.IncorrectLoopIndexersFormat,
                    loopVariable.Name, depth, indexes.Length, symbol, example), context);
            }

            // Each index is compared with the bound of its own loop, in order. The bound itself is
            // allowed.
            for (var i = 0; i < depth; i++)
            {
                if (numbers[i] > loopVariable.MaxDotNotation[i])
                {
                    throw new TypeCheckException(string.Format(TypeCheckException.LoopOutOfBoundsFormat, numbers[i], loopVariable.MaxDotNotation[i]), context);
                }
            }
        }

        private ExpressionTypeCheckResult StatementsLogic(IEnumerable<IParseTree> statements)
        {
            // An empty list gives Void. Otherwise the result is that of the last statement that
            // has content, and empty statements are skipped so they cannot reset it.
            var result = new ExpressionTypeCheckResult(CalvaVelType.Void);
            foreach (var statement in statements.Where(s => s.ChildCount > 0))
            {
                result = Visit(statement);
            }

            return result;
        }

        private ExpressionTypeCheckResult StatementLogic(ParserRuleContext context)
        {
            // An empty statement counts as Void rather than being visited.
            return context.ChildCount > 0 ? Visit(context.GetChild(0)) : new ExpressionTypeCheckResult(CalvaVelType.Void);
        }

        private static ExpressionTypeCheckResult SetTypes(CalvaVelParser.ExpressionContext context, ExpressionTypeCheckResult result)
        {
            // Both properties are written from the same result, so ValueType starts as the first
            // type of the set. Only CheckComparison later changes ValueType alone.
            context.AllTypes = result;
            context.ValueType = result.ValueType;
            return result;
        }

        /// <summary>
        /// FillIn maps Integer and Number to the same fill-in, so {Integer, Number} shows that
        /// fill-in twice, joined by "or".
        /// </summary>
        private static string TypeName(ExpressionTypeCheckResult types) => string.Join(" or ", types.Select(FillIn));

        private static string FillIn(CalvaVelType type)
        {
            switch (type)
            {
                case CalvaVelType.Number:
                case CalvaVelType.Integer:
                    return TypeCheckException.NumberFillIn;
                case CalvaVelType.String:
                    return TypeCheckException.StringFillIn;
                case CalvaVelType.Boolean:
                    return TypeCheckException.BooleanFillIn;
                default:
                    // Any other type, such as Void, is shown by its enum name.
                    return type.ToString();
            }
        }
    }
}
