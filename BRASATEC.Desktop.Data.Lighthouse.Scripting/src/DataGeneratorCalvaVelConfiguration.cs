/*
 * Fixed settings for data generator scripts: unverified Perl and function calls are allowed, while
 * if statements, HTML blocks and expanded variable names are not.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Scripting
{
    [ExcludeFromCodeCoverage]
    public class DataGeneratorCalvaVelConfiguration : ICalvaVelConfiguration
    {
        public bool EnableUnverifiedPerl => true;
        public bool EnableFunctionCalls => true;
        public bool EnableIfStatements => false;
        public bool EnableHtmlBlocks => false;
        public bool EnableExpandedVariableNames => false;
        /// <summary>
        /// Only Add is enabled, both as a unary and as a binary operator.
        /// </summary>
        public OperatorToken EnabledUnaryOperators => OperatorToken.Add;
        public OperatorToken EnabledBinaryOperators => OperatorToken.Add;
    }
}
