/*
 * Fixed settings for authoring scripts: unverified Perl and function calls are allowed, while if
 * statements, HTML blocks and expanded variable names are not.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Scripting
{
    [ExcludeFromCodeCoverage]
    public class AuthoringCalvaVelConfiguration : ICalvaVelConfiguration
    {
        public bool EnableUnverifiedPerl => true;
        public bool EnableFunctionCalls => true;
        public bool EnableIfStatements => false;
        public bool EnableHtmlBlocks => false;
        public bool EnableExpandedVariableNames => false;
        public OperatorToken EnabledUnaryOperators => OperatorToken.Add | OperatorToken.Subtract | OperatorToken.Not;
        /// <summary>
        /// The complement keeps every operator bit except Not, so all other binary operators are
        /// enabled.
        /// </summary>
        public OperatorToken EnabledBinaryOperators => ~OperatorToken.Not;
    }
}
