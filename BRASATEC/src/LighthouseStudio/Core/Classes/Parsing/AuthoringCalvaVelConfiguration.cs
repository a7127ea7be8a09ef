/*
 * Parser settings for authoring: function calls and unverified Perl are on, while if statements,
 * HTML blocks and expanded variable names are off.
 */
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace LighthouseStudio.Core.Classes.Parsing
{
    public class AuthoringCalvaVelConfiguration : ICalvaVelConfiguration
    {
        public bool EnableUnverifiedPerl => true;
        public bool EnableFunctionCalls => true;
        public bool EnableIfStatements => false;
        public bool EnableHtmlBlocks => false;
        public bool EnableExpandedVariableNames => false;
        /// <summary>
        /// Both operator sets use the same values as AnalysisCalvaVelConfiguration, so any change
        /// to one may need the same change in the other.
        /// </summary>
        public OperatorToken EnabledUnaryOperators => (OperatorToken)7;
        public OperatorToken EnabledBinaryOperators => (OperatorToken)65533;
    }
}
