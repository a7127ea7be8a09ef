using System;
using System.Globalization;
using Antlr4.Runtime.Tree;
using CalvaVel.Tools.Verifier.Visitors;
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.Verifier.Processor
{
    /// <summary>
    /// Interface for the class used to verify constructed scripts.
    /// </summary>
    public interface IConstructedListVerifier
    {
        /// <summary>
        /// Verifies the specified script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="listCheckerLogic">Logic used to look at the script.</param>
        /// <param name="constructedListName">Name of the constructed list.</param>
        /// <param name="parentListName">Name of the parent list.</param>
        CalvaVelResult[] Verify(string script, IConstructedListCheckerLogic listCheckerLogic,
            string constructedListName, string parentListName);
    }

    /// <summary>
    /// Extension of <see cref="TypeChecker" /> for item listing scripts.
    /// </summary>
    /// <seealso cref="IConstructedListVerifier" />
    public class ConstructedListVerifier : TypeChecker, IConstructedListVerifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstructedListVerifier"/> class.
        /// </summary>
        /// <param name="symbolTable">The list of symbols used in verification.</param>
        /// <param name="configuration">Settings to use for verification.</param>
        /// <param name="locale">
        /// The locale to use for things like sorting and parsing doubles.  Null for
        /// <see cref="CultureInfo.CurrentCulture"/>.
        /// </param>
        public ConstructedListVerifier(ISymbolTable symbolTable, ICalvaVelConfiguration configuration,
            CultureInfo locale = null) : base(symbolTable, configuration, locale)
        {
        }

        /// <summary>
        /// Verifies the specified constructed list.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="listCheckerLogic">Logic used to look at the script.</param>
        /// <param name="constructedListName">Name of the constructed list.</param>
        /// <param name="parentListName">Name of the parent list.</param>
        public CalvaVelResult[] Verify(string script, IConstructedListCheckerLogic listCheckerLogic,
            string constructedListName, string parentListName)
        {
            // Every invalid argument, including a null one, throws ArgumentOutOfRangeException
            // here rather than ArgumentNullException.
            if (string.IsNullOrEmpty(script))
            {
                throw new ArgumentOutOfRangeException(nameof(script));
            }

            if (listCheckerLogic == null)
            {
                throw new ArgumentOutOfRangeException(nameof(listCheckerLogic));
            }

            if (string.IsNullOrEmpty(constructedListName))
            {
                throw new ArgumentOutOfRangeException(nameof(constructedListName));
            }

            if (string.IsNullOrEmpty(parentListName))
            {
                throw new ArgumentOutOfRangeException(nameof(parentListName));
            }

            // Parsing and type checking come before the listener walk, because the listener reads
            // the AllTypes values filled in by the type check.
            var parseTree = Parse(script);

            // Any results from the type check are not part of the returned array; only the
            // listener's results are returned.
            TypeCheck(parseTree);

            var walker = new ParseTreeWalker();
            // A new listener is made for each call, so results never carry over between scripts.
            var listener = new ConstructedListCheckListener(listCheckerLogic, constructedListName, parentListName);
            walker.Walk(listener, parseTree);

            // An empty array means the script raised no findings.
            return listener.Results.ToArray();
        }
    }
}
