using System.Globalization;
using System.Linq.Expressions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.Evaluator
{
    /// <summary>
    /// Turns a type-checked script into an expression tree, one expression per statement, with
    /// the variables and functions given by the logic object.
    /// </summary>
    public class ExpressionBuilder : TypeChecker
    {
        private readonly IExpressionBuilderLogic _logic;
        private readonly ParameterExpression _parameter;

        public ExpressionBuilder(IExpressionBuilderLogic logic, ParameterExpression parameter, ICalvaVelSymbolTable symbolTable,
            ICalvaVelConfiguration configuration, CultureInfo locale = null) : base(symbolTable, configuration, locale)
        {
            _logic = logic;
            _parameter = parameter;
        }

        public BlockExpression Build(string script)
        {
            // Type checking fills in the types the builder reads to pick each variable's getter.
            var tree = Parse(script);
            TypeCheck(tree);
            return (BlockExpression)new ExpressionBuilderVisitor(_logic, _parameter).Visit(tree);
        }
    }
}
