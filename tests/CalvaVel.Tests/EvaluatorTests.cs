/*
 * Fills a SymbolValueTable with a number, a string and a Boolean. LogicEvaluator then evaluates
 * arithmetic, & concatenation, comparisons, AND and NOT over those values.
 */
using BRASATEC.Shared.CalvaVel.Evaluator;
using Xunit;

namespace CalvaVel.Tests
{
    public class EvaluatorTests
    {
        [Fact]
        public void ExpressionIsEvaluatedWithTheTableValues()
        {
            var values = new SymbolValueTable();
            values.AddVariableValue("Age", 30);
            values.AddVariableValue("Name", "Bob");
            values.AddVariableValue("Member", false);
            var evaluator = new LogicEvaluator(values, new FullConfiguration());

            // (30 + 5) * 2 gives 70, so every part of the first expression is true.
            Assert.True(evaluator.Evaluate("(Age + 5) * 2 = 70 AND Name & \"!\" = \"Bob!\" AND NOT Member"));
            Assert.False(evaluator.Evaluate("Age >= 18 AND Name <> \"Bob\""));
        }
    }
}
