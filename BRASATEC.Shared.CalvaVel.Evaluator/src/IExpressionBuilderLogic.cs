/*
 * Contract for turning identifiers and function calls into LINQ expression trees: identifiers are
 * built against a given parameter expression, and function calls from argument expressions that
 * are already built.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.Evaluator
{
    public interface IExpressionBuilderLogic
    {
        Expression IdentifierToExpressionTree(string identifierName, CalvaVelType valueType, ParameterExpression parameter);
        Expression FunctionCallToExpressionTree(string functionName, ISet<CalvaVelType>[] argumentTypes, Expression[] expressions);
        bool NullableValueTypes { get; }
    }
}
