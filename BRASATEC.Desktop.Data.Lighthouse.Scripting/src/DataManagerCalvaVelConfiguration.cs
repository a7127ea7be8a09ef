/*
 * Fixed settings for data manager scripts: function calls and expanded variable names are allowed,
 * while unverified Perl, if statements and HTML blocks are not.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Scripting
{
    [ExcludeFromCodeCoverage]
    public class DataManagerCalvaVelConfiguration : ICalvaVelConfiguration
    {
        public bool EnableUnverifiedPerl => false;
        public bool EnableFunctionCalls => true;
        public bool EnableIfStatements => false;
        public bool EnableHtmlBlocks => false;
        public bool EnableExpandedVariableNames => true;
        public OperatorToken EnabledUnaryOperators => OperatorToken.Add | OperatorToken.Subtract | OperatorToken.Not;
        /// <summary>
        /// Every operator bit except Not is enabled for binary use; Not stays available only as a
        /// unary operator.
        /// </summary>
        public OperatorToken EnabledBinaryOperators => ~OperatorToken.Not;
    }
}
