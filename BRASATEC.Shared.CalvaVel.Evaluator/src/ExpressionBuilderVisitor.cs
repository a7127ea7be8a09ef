/*
 * Turns a type-checked script into LINQ expressions by visiting the tree from the bottom up. It
 * reads the ValueType and AllTypes that the type checker left on each expression's context.
 * Variables and function calls are handed to the logic object, and identifiers also receive the
 * shared parameter expression. A null result from any operand propagates upward, and VisitScript
 * turns a null statement into a typed null constant before gathering all statements into one
 * block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.Evaluator
{
    /// <summary>
    /// Builds one expression per statement. Numbers are doubles and booleans bools, both nullable
    /// when the logic says so; a value the logic cannot give (null) makes every expression above
    /// it null, and a statement that ends up null is a null constant.
    /// </summary>
    internal class ExpressionBuilderVisitor : CalvaVelParserBaseVisitor<Expression>
    {
        private readonly IExpressionBuilderLogic _logic;
        private readonly ParameterExpression _parameter;
        private readonly Type _numberType;
        private readonly Type _booleanType;

        public ExpressionBuilderVisitor(IExpressionBuilderLogic logic, ParameterExpression parameter)
        {
            _logic = logic;
            _parameter = parameter;
            // The number and boolean types are fixed once here, and constants and comparisons are
            // built to match them. This is needed because expression operators require both
            // operands to have the same type.
            _numberType = logic.NullableValueTypes ? typeof(double?) : typeof(double);
            _booleanType = logic.NullableValueTypes ? typeof(bool?) : typeof(bool);
        }

        public override Expression VisitMain([NotNull] CalvaVelParser.MainContext context) => Visit(context.script());

        public override Expression VisitScript([NotNull] CalvaVelParser.ScriptContext context)
        {
            var statements = new List<Expression>();
            // Empty statements are skipped. Any statement that is not an expression, such as a
            // branch, makes the whole script fail.
            foreach (var statement in context.scriptStatement().Where(s => s.ChildCount > 0))
            {
                if (!(statement.GetChild(0) is CalvaVelParser.ExpressionContext expression))
                {
                    throw new NotSupportedException("Only expressions can be evaluated.");
                }

                // A null statement becomes a null constant of a type that can hold null, taken
                // from the expression's ValueType through ResultType.
                statements.Add(Visit(expression) ?? Expression.Constant(null, ResultType(expression.ValueType)));
            }

            return Expression.Block(statements);
        }

        public override Expression VisitNumberLiteral([NotNull] CalvaVelParser.NumberLiteralContext context)
        {
            // The comma is swapped as in the type checker, so "2,5" becomes 2.5. Whole literals
            // become doubles too.
            var value = double.Parse(context.GetText().Replace(',', '.'), CultureInfo.InvariantCulture);
            return Expression.Constant(value, _numberType);
        }

        public override Expression VisitStringLiteral([NotNull] CalvaVelParser.StringLiteralContext context)
        {
            var literal = context.GetText();
            // The surrounding quotes are stripped and each doubled quote becomes one, so the
            // literal "say ""hi""" becomes the string say "hi".
            return Expression.Constant(literal.Substring(1, literal.Length - 2).Replace("\"\"", "\""), typeof(string));
        }

        public override Expression VisitBooleanLiteral([NotNull] CalvaVelParser.BooleanLiteralContext context)
        {
            return Expression.Constant(TokenUtilities.ConvertBooleanLiteral(context.GetText()), _booleanType);
        }

        public override Expression VisitParenthesesExpression([NotNull] CalvaVelParser.ParenthesesExpressionContext context) => Visit(context.expression());

        public override Expression VisitIdentifier([NotNull] CalvaVelParser.IdentifierContext context)
        {
            // Integer is passed as Number, because every number here is a double.
            var valueType = context.ValueType == CalvaVelType.Integer ? CalvaVelType.Number : context.ValueType;
            return _logic.IdentifierToExpressionTree(context.GetText(), valueType, _parameter);
        }

        public override Expression VisitFunctionCallExpression([NotNull] CalvaVelParser.FunctionCallExpressionContext context)
        {
            var arguments = context.expression();
            // Each argument's full set of types goes along with the built arguments, so the logic
            // object can choose the overload. Arguments are built in order.
            var argumentTypes = arguments.Select(a => (ISet<CalvaVelType>)new HashSet<CalvaVelType>(a.AllTypes)).ToArray();
            return _logic.FunctionCallToExpressionTree(context.Symbol().GetText(), argumentTypes, arguments.Select(Visit).ToArray());
        }

        public override Expression VisitTernaryExpression([NotNull] CalvaVelParser.TernaryExpressionContext context)
        {
            var expressions = context.expression();
            var test = Visit(expressions[0]);
            var ifTrue = Visit(expressions[1]);
            var ifFalse = Visit(expressions[2]);
            // If any of the three parts is null, the whole conditional is null.
            if (test == null || ifTrue == null || ifFalse == null)
            {
                return null;
            }

            // The false arm is converted to the true arm's type because Condition needs both arms
            // to have the same type. The test goes through IsTrue in case it is a nullable
            // boolean.
            return Expression.Condition(IsTrue(test), ifTrue, Expression.Convert(ifFalse, ifTrue.Type));
        }

        public override Expression VisitUnaryOpExpression([NotNull] CalvaVelParser.UnaryOpExpressionContext context)
        {
            var operand = Visit(context.expression());
            if (operand == null)
            {
                return null;
            }

            // Any unary operator other than Not and MinusSign leaves the operand as it is.
            switch (TokenUtilities.ConvertToOperatorToken(context.GetChild(0).GetText()))
            {
                case OperatorToken.Not:
                    return Expression.Not(operand);
                case OperatorToken.MinusSign:
                    return Expression.Negate(operand);
                default:
                    return operand;
            }
        }

        public override Expression VisitSixthLevelBinaryOpExpression([NotNull] CalvaVelParser.SixthLevelBinaryOpExpressionContext context) => BinaryLogic(context);

        public override Expression VisitFifthLevelBinaryOpExpression([NotNull] CalvaVelParser.FifthLevelBinaryOpExpressionContext context) => BinaryLogic(context);

        public override Expression VisitFourthLevelBinaryOpExpression([NotNull] CalvaVelParser.FourthLevelBinaryOpExpressionContext context) => BinaryLogic(context);

        public override Expression VisitThirdLevelBinaryOpExpression([NotNull] CalvaVelParser.ThirdLevelBinaryOpExpressionContext context) => BinaryLogic(context);

        public override Expression VisitSecondLevelBinaryOpExpression([NotNull] CalvaVelParser.SecondLevelBinaryOpExpressionContext context) => BinaryLogic(context);

        public override Expression VisitFirstLevelBinaryOpExpression([NotNull] CalvaVelParser.FirstLevelBinaryOpExpressionContext context) => BinaryLogic(context);

        public override Expression VisitZeroLevelBinaryOpExpression([NotNull] CalvaVelParser.ZeroLevelBinaryOpExpressionContext context) => BinaryLogic(context);

        private Expression BinaryLogic(CalvaVelParser.ExpressionContext context)
        {
            // Children 0 and 2 are the operands and child 1 is the operator, as in the type
            // checker.
            var left = Visit(context.GetChild(0));
            var right = Visit(context.GetChild(2));
            if (left == null || right == null)
            {
                return null;
            }

            var operatorToken = TokenUtilities.ConvertToOperatorToken(context.GetChild(1).GetText());
            var leftContext = (CalvaVelParser.ExpressionContext)context.GetChild(0);
            // The left side's ValueType decides this case, and the type checker may have narrowed
            // it to String for a comparison. For example, "a" < "b" becomes CompareOrdinal("a",
            // "b") < 0.
            if (leftContext.ValueType == CalvaVelType.String && operatorToken != OperatorToken.Concat)
            {
                // Strings compare by ordinal value, as Perl's eq/lt do.
                var compare = Expression.Call(typeof(string).GetMethod(nameof(string.CompareOrdinal), new[] { typeof(string), typeof(string) }), left, right);
                // Comparing ints yields a plain bool, so it is converted to the boolean type
                // chosen for this build.
                return Expression.Convert(Compare(operatorToken, compare, Expression.Constant(0)), _booleanType);
            }

            switch (operatorToken)
            {
                case OperatorToken.Power:
                    return Expression.Power(left, right);
                case OperatorToken.Mult:
                    return Expression.Multiply(left, right);
                case OperatorToken.Division:
                    return Expression.Divide(left, right);
                case OperatorToken.Mod:
                    return Expression.Modulo(left, right);
                case OperatorToken.Plus:
                    return Expression.Add(left, right);
                case OperatorToken.Minus:
                    return Expression.Subtract(left, right);
                case OperatorToken.Concat:
                    return Expression.Call(typeof(string).GetMethod(nameof(string.Concat), new[] { typeof(string), typeof(string) }), left, right);
                case OperatorToken.And:
                    // AndAlso and OrElse short-circuit, so the right side is not evaluated when
                    // the left side already decides the result.
                    return Expression.AndAlso(left, right);
                case OperatorToken.Or:
                    return Expression.OrElse(left, right);
                default:
                    return Compare(operatorToken, left, right);
            }
        }

        private Expression Compare(OperatorToken operatorToken, Expression left, Expression right)
        {
            // Lifting to null happens only when booleans are nullable and the left operand is
            // nullable. Then comparing null with 1 yields a null bool? rather than false.
            var liftToNull = _booleanType == typeof(bool?) && (Nullable.GetUnderlyingType(left.Type) != null);
            switch (operatorToken)
            {
                case OperatorToken.EqualTo:
                    return Expression.Equal(left, right, liftToNull, null);
                case OperatorToken.NotEqualTo:
                    return Expression.NotEqual(left, right, liftToNull, null);
                case OperatorToken.LessThan:
                    return Expression.LessThan(left, right, liftToNull, null);
                case OperatorToken.GreaterThan:
                    return Expression.GreaterThan(left, right, liftToNull, null);
                case OperatorToken.LessThanEqual:
                    return Expression.LessThanOrEqual(left, right, liftToNull, null);
                case OperatorToken.GreaterThanEqual:
                    return Expression.GreaterThanOrEqual(left, right, liftToNull, null);
                default:
                    // Only operators not handled earlier in BinaryLogic reach this method, so
                    // anything other than the six comparisons is rejected here.
                    throw new NotSupportedException($"'{operatorToken}' is not supported.");
            }
        }

        private Expression IsTrue(Expression test)
        {
            // A nullable test is compared with true, so a null test counts as false. Condition
            // needs a plain bool test.
            return test.Type == typeof(bool?) ? Expression.Equal(test, Expression.Constant(true, typeof(bool?))) : test;
        }

        private Type ResultType(CalvaVelType valueType)
        {
            switch (valueType)
            {
                case CalvaVelType.Number:
                case CalvaVelType.Integer:
                    // Numbers map to double? even when values are not nullable, because a null
                    // constant needs a type that can hold null. Booleans and every other type map
                    // to bool?.
                    return _numberType == typeof(double) ? typeof(double?) : _numberType;
                case CalvaVelType.String:
                    return typeof(string);
                default:
                    return typeof(bool?);
            }
        }
    }
}
