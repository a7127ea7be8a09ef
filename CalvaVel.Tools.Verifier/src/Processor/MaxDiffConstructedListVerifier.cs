using System.Globalization;
using Antlr4.Runtime.Tree;
using CalvaVel.Tools.Verifier.Visitors;
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.Verifier.Processor
{
    /// <summary>
    /// Interface for the class used to verify constructed lists for MaxDiff scripts.
    /// </summary>
    public interface IMaxDiffConstructedListVerifier
    {
        /// <summary>
        /// Verifies the specified script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="argument">The argument to the SetListLength function in <paramref name="script"/>.</param>
        CalvaVelResult[] Verify(string script, out int? argument);
    }

    /// <summary>
    /// Extension of <see cref="TypeChecker" /> for constructed lists within MaxDiff exercises.
    /// </summary>
    /// <seealso cref="CalvaVel.Tools.Verifier.Processor.IMaxDiffConstructedListVerifier" />
    public class MaxDiffConstructedListVerifier : TypeChecker, IMaxDiffConstructedListVerifier
    {
        private readonly string _listName;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxDiffConstructedListVerifier"/> class.
        /// </summary>
        /// <param name="listName">Name of the list.</param>
        /// <param name="symbolTable">The list of symbols used in verification.</param>
        /// <param name="configuration">Settings to use for verification.</param>
        /// <param name="locale">
        /// The locale to use for things like sorting and parsing doubles.  Null for
        /// <see cref="CultureInfo.CurrentCulture"/>.
        /// </param>
        public MaxDiffConstructedListVerifier(string listName, ISymbolTable symbolTable,
            ICalvaVelConfiguration configuration, CultureInfo locale = null) : base(symbolTable, configuration, locale)
        {
            _listName = listName;
        }

        /// <summary>
        /// Verifies the specified script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="argument">The argument to the SetListLength function in <paramref name="script"/>.</param>
        public CalvaVelResult[] Verify(string script, out int? argument)
        {
            // A blank or whitespace-only script gives a single error with no node or message, and
            // no parse is attempted.
            if (string.IsNullOrWhiteSpace(script))
            {
                argument = null;
                return new[] { new CalvaVelResult(Severity.Error) };
            }

            var parseTree = Parse(script);

            TypeCheck(parseTree);

            var visitor = new MaxDiffConstructedListVerifierVisitor(_listName);
            // The visitor returns null on success, which becomes an explicit Success result, so
            // the array always holds exactly one element.
            var result = visitor.Visit(parseTree) ?? new CalvaVelResult(Severity.Success);

            // Set even when verification fails. It is null whenever no valid integer length was
            // found.
            argument = visitor.SetListLengthArgument;

            return new[] { result };
        }
    }
}
