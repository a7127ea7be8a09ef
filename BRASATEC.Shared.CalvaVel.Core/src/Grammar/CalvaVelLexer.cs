using System.Globalization;
using Antlr4.Runtime;

namespace BRASATEC.Shared.CalvaVel.Core
{
    /// <summary>
    /// The generated lexer, made for a locale: its list separator splits function arguments and
    /// its decimal separator is the one accepted inside numbers.
    /// </summary>
    public partial class CalvaVelLexer
    {
        public CalvaVelLexer(ICharStream input, bool expandedVariableNames, CultureInfo locale) : this(input)
        {
            ExpandedVariableNames = expandedVariableNames;
            (ListSeparator, DecimalSeparator) = TokenUtilities.GetCultureDependentSeparators(locale ?? CultureInfo.InvariantCulture);
        }

        public bool ExpandedVariableNames { get; }

        public char ListSeparator { get; } = ',';

        public char DecimalSeparator { get; } = '.';
    }
}
