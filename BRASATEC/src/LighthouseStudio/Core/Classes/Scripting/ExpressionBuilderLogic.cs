using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.Evaluator;
using BRASATEC.ZaldeVia.Data;

namespace LighthouseStudio.Core.Classes.Scripting
{
    public class ExpressionBuilderLogic : IExpressionBuilderLogic
    {
        /// <summary>
        /// A list of available column names.
        /// </summary>
        private readonly IReadOnlyList<string> _columnNames;

        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="columnNames">The column names.</param>
        public ExpressionBuilderLogic(IEnumerable<string> columnNames)
        {
            _columnNames = columnNames.ToArray();
            MissingColumnNames = new List<string>();
        }

        public List<string> MissingColumnNames { get; }

        public bool NullableValueTypes => true;

        /// <summary>
        /// Translate the call in C# corresponding the function.
        /// </summary>
        /// <param name="functionName">The ClikScript function name to use.</param>
        /// <param name="argumentTypes">Each argument can be specified as multiple types (an empty string matching request).</param>
        /// <param name="expressions">The input expressions.</param>
        /// <returns>The expression to use in place of calling the function.</returns>
        public Expression FunctionCallToExpressionTree(string functionName, ISet<CalvaVelType>[] argumentTypes, Expression[] expressions)
        {
            // Upper-casing makes the name match the error message form. The comparisons below
            // ignore case in any event.
            functionName = functionName.ToUpper();
            if (StringComparer.InvariantCultureIgnoreCase.Compare(functionName, "CONTAINS") == 0)
            {
                var string1 = expressions[0];
                var string2 = expressions[1];

                // A null argument expression stops the translation of this call, and null is
                // returned to the caller.
                if (string1 == null || string2 == null)
                {
                    return null;
                }

                MethodInfo indexOfMethod = typeof(string).GetMethod("IndexOf", new Type[] { typeof(string), typeof(int), typeof(StringComparison) });
                // This is the expression form of string1.IndexOf(string2, 0, OrdinalIgnoreCase) !=
                // -1, lifted to bool? so that it mixes with the other nullable results. For
                // example, "Hello" contains "ELL" is true.
                return Expression.Convert(Expression.NotEqual(Expression.Call(string1, indexOfMethod, string2, Expression.Constant(0), Expression.Constant(StringComparison.OrdinalIgnoreCase)), Expression.Constant(-1)), typeof(bool?));
            }
            else if (StringComparer.InvariantCultureIgnoreCase.Compare(functionName, "BLANK") == 0)
            {
                var argument = expressions[0];

                if (argument == null)
                {
                    return null;
                }

                var toStringMethod = typeof(object).GetMethod("ToString");
                var firstExpression = Expression.Equal(argument, Expression.Constant(null, argument.Type));
                // OrElse short-circuits, so ToString is called only when the value is not null. A
                // value is blank when it is null or its text is "".
                var secondExpression = Expression.Equal(Expression.Call(argument, toStringMethod), Expression.Constant(""));
                return Expression.Convert(Expression.OrElse(firstExpression, secondExpression), typeof(bool?));
            }
            else
            {
                throw new ArgumentException(functionName + " is not a defined function.");
            }
        }

        /// <summary>
        /// Constructs a call to a run-time helper function.
        ///
        /// _####_ are ignored. You need to preprocess them to ignore.
        /// </summary>
        /// <param name="identifierName">The name of the identifier.</param>
        /// <param name="valueType">The value type.</param>
        /// <param name="respondentRecordParameterExpression">The parameter of the respondent record.</param>
        public Expression IdentifierToExpressionTree(string identifierName, CalvaVelType valueType, ParameterExpression respondentRecordParameterExpression)
        {
            // Unknown names are recorded for reporting rather than rejected at once, except for
            // Number columns below. sys_SequentialRespNum maps to a record property instead of a
            // column.
            if (!_columnNames.Contains(identifierName, TokenUtilities.StringComparer) && identifierName != "sys_SequentialRespNum")
            {
                MissingColumnNames.Add(identifierName);
            }

            string method;
            switch (valueType)
            {
                case CalvaVelType.Number:
                    if (identifierName == "sys_SequentialRespNum")
                    {
                        return Expression.Convert(Expression.Property(respondentRecordParameterExpression, "SequentialRespondentNumber"), typeof(double?));
                    }

                    // Number identifiers must exist as columns. String and Boolean lookups go
                    // ahead with the missing name after it is recorded.
                    if (!_columnNames.Contains(identifierName, TokenUtilities.StringComparer))
                    {
                        throw new InvalidOperationException(identifierName + " is not a column in _columnNames");
                    }

                    method = (nameof(RespondentRecord.GetNullableDouble));
                    break;

                case CalvaVelType.String:
                    method = (nameof(RespondentRecord.GetNonNullString));
                    break;

                case CalvaVelType.Boolean:
                    method = (nameof(RespondentRecord.GetNullableBoolean));
                    break;

                // Other value types return null, and no missing-column entry is undone.
                default:
                    return null;
            }

            Expression identifierNameExpression = Expression.Constant(identifierName, typeof(string));
            MethodInfo getMethod = typeof(RespondentRecord).GetMethod(method, new[] { typeof(string) });

            return Expression.Call(respondentRecordParameterExpression, getMethod, new Expression[] { identifierNameExpression });
        }

        /// <summary>
        /// Converts a nullable bool expression to a not nullable bool.
        /// </summary>
        /// <param name="nullableBoolExpression">The expression of type Nullable(Of Boolean) to convert.</param>
        /// <returns>An expression of type Boolean.</returns>
        public Expression NullableBoolToBool(Expression nullableBoolExpression)
        {
            // Only a true value maps to true. Both null and false become false, so an unknown
            // comparison counts as not matching.
            return Expression.Condition(Expression.Equal(nullableBoolExpression, Expression.Constant(true, typeof(bool?))), Expression.Constant(true), Expression.Constant(false));
        }
    }
}
