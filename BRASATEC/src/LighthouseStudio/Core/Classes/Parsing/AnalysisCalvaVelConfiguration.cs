/*
 * Parser settings for analysis: function calls and expanded variable names are on, while
 * unverified Perl, if statements and HTML blocks are off.
 */
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace LighthouseStudio.Core.Classes.Parsing
{
    public class AnalysisCalvaVelConfiguration : ICalvaVelConfiguration
    {
        public bool EnableUnverifiedPerl => false;
        public bool EnableFunctionCalls => true;
        public bool EnableIfStatements => false;
        public bool EnableHtmlBlocks => false;
        public bool EnableExpandedVariableNames => true;
        /// <summary>
        /// The operator values match AuthoringCalvaVelConfiguration, so the two configurations
        /// differ only in the Perl and variable-name switches.
        /// </summary>
        public OperatorToken EnabledUnaryOperators => (OperatorToken)7;
        public OperatorToken EnabledBinaryOperators => (OperatorToken)65533;
    }
}
