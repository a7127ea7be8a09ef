/*
 * Builds an expression tree from a script, compiles it into a function over the value table, runs
 * it once and reduces the result to a bool. The nested builder logic turns each identifier into a
 * read of the table's indexer, cast to the typed value class for its declared type, and rejects
 * every function call. The type-checking base class gets the same symbol table, configuration and
 * locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.Evaluator
{
    /// <summary>
    /// Evaluates a script against the values of a <see cref="SymbolValueTable"/>.
    /// </summary>
    public class LogicEvaluator : TypeChecker, ILogicEvaluator
    {
        private readonly SymbolValueTable _symbolValueTable;
        private readonly ICalvaVelConfiguration _configuration;
        private readonly CultureInfo _locale;

        public LogicEvaluator(SymbolValueTable symbolValueTable, ICalvaVelConfiguration configuration, CultureInfo locale = null)
            : base(symbolValueTable.SymbolTable, configuration, locale)
        {
            _symbolValueTable = symbolValueTable;
            _configuration = configuration;
            _locale = locale;
        }

        /// <summary>
        /// The last statement decides: a boolean as it is, a number when it is not zero, a string
        /// when it is not empty.
        /// </summary>
        public bool Evaluate(string script)
        {
            // The builder logic reads every identifier through this parameter, and the compiled
            // lambda binds it to _symbolValueTable.
            var parameter = Expression.Parameter(typeof(SymbolValueTable), "values");
            var block = new ExpressionBuilder(new SymbolValueExpressionBuilderLogic(), parameter, SymbolTable, _configuration, _locale).Build(script);
            // The block is boxed to object so that one delegate type serves every result type;
            // each Evaluate call builds and compiles the script again.
            var result = Expression.Lambda<Func<SymbolValueTable, object>>(Expression.Convert(block, typeof(object)), parameter).Compile()(_symbolValueTable);

            switch (result)
            {
                case bool boolean:
                    return boolean;
                case double number:
                    // For example, 0.5 gives true, while 0 or -0 gives false; NaN is not equal to
                    // zero, so it gives true.
                    return number != 0;
                case string text:
                    return text.Length > 0;
                // Any other result, including null, counts as false.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Reads each variable's value from the table; the table holds no functions.
        /// </summary>
        private class SymbolValueExpressionBuilderLogic : IExpressionBuilderLogic
        {
            public bool NullableValueTypes => false;

            public Expression IdentifierToExpressionTree(string identifierName, CalvaVelType valueType, ParameterExpression parameter)
            {
                // Reads values[identifierName] through the indexer, which Expression.Property
                // finds under the name Item.
                var value = Expression.Property(parameter, "Item", Expression.Constant(identifierName));
                switch (valueType)
                {
                    case CalvaVelType.Number:
                        // The cast throws at run time if the stored value is not a NumberValue.
                        return Expression.Property(Expression.Convert(value, typeof(NumberValue)), nameof(NumberValue.Value));
                    case CalvaVelType.String:
                        return Expression.Property(Expression.Convert(value, typeof(StringValue)), nameof(StringValue.Value));
                    case CalvaVelType.Boolean:
                        return Expression.Property(Expression.Convert(value, typeof(BooleanValue)), nameof(BooleanValue.Value));
                    default:
                        throw new NotSupportedException($"'{identifierName}' has no value type.");
                }
            }

            public Expression FunctionCallToExpressionTree(string functionName, ISet<CalvaVelType>[] argumentTypes, Expression[] expressions)
            {
                throw new NotSupportedException($"'{functionName}' is not a defined function.");
            }
        }
    }
}
