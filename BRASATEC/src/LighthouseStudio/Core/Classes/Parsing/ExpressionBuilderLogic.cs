/*
 * Builds LINQ expression trees for the CalvaVel evaluator against a column list fixed at
 * construction. Identifiers become calls on a supplied RespondentRecord parameter, with the getter
 * chosen by value type. As a side effect, unknown names are appended to MissingColumnNames, which
 * accumulates across calls on the same instance. Function calls support CONTAINS and BLANK, and
 * both yield bool? expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.Evaluator;
using BRASATEC.ZaldeVia.Data;

namespace LighthouseStudio.Core.Classes.Parsing;

public class ExpressionBuilderLogic : IExpressionBuilderLogic
{
	public ExpressionBuilderLogic(IReadOnlyList<string> columnNames)
	{
		_columnNames = columnNames;
		MissingColumnNames = new();
	}

	/// <summary>
	/// Only CONTAINS and BLANK are built and any other name throws ArgumentException with the
	/// uppercased name. A null argument expression makes the method return null instead of
	/// throwing.
	/// </summary>
	public Expression FunctionCallToExpressionTree(string functionName, ISet<CalvaVelType>[] argumentTypes, Expression[] expressions)
	{
		functionName = functionName.ToUpper();

		if (StringComparer.InvariantCultureIgnoreCase.Compare(functionName, "CONTAINS") == 0)
		{
			Expression string1 = expressions[0];
			Expression string2 = expressions[1];
			if (string1 == null || string2 == null)
			{
				return null;
			}

			// Case-insensitive substring test that returns string1.IndexOf(string2, 0,
			// OrdinalIgnoreCase) != -1. For example, "hello" with "ELL" gives index 1, so the
			// result is true.
			MethodInfo indexOfMethod = typeof(string).GetMethod(nameof(string.IndexOf), new Type[] { typeof(string), typeof(int), typeof(StringComparison) });

			Expression call = Expression.Call(
				instance: string1,
				method: indexOfMethod,
				string2,
				Expression.Constant(0),
				Expression.Constant(StringComparison.OrdinalIgnoreCase)
			);

			Expression result = Expression.NotEqual(
				call,
				Expression.Constant(-1)
			);

			// The bool result is widened to bool?, the same type BLANK returns; this value itself
			// is never null.
			return Expression.Convert(result, typeof(bool?));
		}
		else if (StringComparer.InvariantCultureIgnoreCase.Compare(functionName, "BLANK") == 0)
		{
			Expression string1 = expressions[0];

			if (string1 == null)
			{
				return null;
			}

			// A value counts as blank when it is null or its ToString() is "". OrElse
			// short-circuits, so ToString is not called on a null value.
			MethodInfo toStringMethod = typeof(object).GetMethod("ToString");

			// string1 == null
			Expression isNull = Expression.Equal(string1, Expression.Constant(null, string1.Type));

			// string1.ToString() == ""
			Expression containsNoString = Expression.Equal(Expression.Call(string1, toStringMethod), Expression.Constant(""));

			// string1 == null || string1.ToString() == ""
			Expression result = Expression.OrElse(isNull, containsNoString);

			return Expression.Convert(result, typeof(bool?));
		}

		throw new ArgumentException(functionName + " is not a defined function.");
	}

	/// <summary>
	/// Convert an identifier to an expression tree. GetNullableString and GetNullableBoolean
	/// in RespondentRecord don't take into account the sys_SequentialRespNum variable, so process it here.
	/// </summary>
	/// <param name="identifierName">The identifier name in the Script tree.</param>
	/// <param name="valueType">The value type of the identifier.</param>
	/// <param name="respondentRecord">The expression value of RespondentRecord in the respDatum param of the RespondentValue body.</param>
	/// <returns>The expression that represents the result of the identifier.</returns>
	public Expression IdentifierToExpressionTree(string identifierName, CalvaVelType valueType, ParameterExpression respondentRecord)
	{
		// Every identifier missing from the column list except sys_SequentialRespNum is recorded,
		// even when the switch below then returns null or throws. Repeated calls add the same name
		// again.
		if (!_columnNames.Contains(identifierName, TokenUtilities.StringComparer) && identifierName != "sys_SequentialRespNum")
		{
			MissingColumnNames.Add(identifierName);
		}

		string getterMethodName = "";

		switch (valueType)
		{
			// Value types other than the three handled below produce no expression.
			default:
				return null;
			// sys_SequentialRespNum is read from the SequentialRespondentNumber property and
			// converted to double?, instead of being looked up by name.
			case CalvaVelType.NullableNumber:
				if (identifierName == "sys_SequentialRespNum")
				{
					return Expression.Convert(
					Expression.Property(respondentRecord, nameof(RespondentRecord.SequentialRespondentNumber)), typeof(double?));
				}
				// Only numeric identifiers must be real columns. Missing string and boolean
				// identifiers still get a getter call after being recorded.
				if (!_columnNames.Contains(identifierName, TokenUtilities.StringComparer))
				{
					throw new InvalidOperationException(identifierName + " is not a column in _columnNames");
				}
				getterMethodName = nameof(RespondentRecord.GetNullableDouble);
				break;
			case CalvaVelType.NonNullString:
				getterMethodName = nameof(RespondentRecord.GetNonNullString);
				break;
			case CalvaVelType.NullableBoolean:
				getterMethodName = nameof(RespondentRecord.GetNullableBoolean);
				break;
		}

		// Builds respondentRecord.Getter(identifierName), for example
		// respondentRecord.GetNullableDouble("age") for a NullableNumber identifier "age".
		ConstantExpression expression = Expression.Constant(identifierName, typeof(string));
		MethodInfo methodInfo = typeof(RespondentRecord).GetMethod(getterMethodName, new Type[] { typeof(string) });
		return Expression.Call(respondentRecord, methodInfo, new Expression[] { expression });
	}

	/// <summary>
	/// Null and false are treated alike, so only a value equal to true yields true.
	/// </summary>
	public Expression NullableBoolToBool(Expression nullableBoolExpression)
	{
		return Expression.Condition(
			Expression.Equal(nullableBoolExpression, Expression.Constant(true, typeof(bool?))),
			Expression.Constant(true),
			Expression.Constant(false)
		);
	}

	public bool NullableValueTypes => true;

	/// <summary>
	/// A list of column names that cannot be found.
	/// </summary>
	public List<string> MissingColumnNames { get; }

	#region Fields

	private readonly IReadOnlyList<string> _columnNames;

	#endregion
}
