/*
 * Contract for a type checker that also evaluates a script string to a boolean result.
 */
using System.Linq.Expressions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.Evaluator
{
    public interface ILogicEvaluator : ITypeChecker
    {
        bool Evaluate(string script);
    }
}
