/*
 * Turns a script into Perl text in three ordered steps. It parses the script into a tree,
 * type-checks that tree through the inherited checker, then hands the same tree to
 * WritePerlVisitor, which returns the Perl source.
 */
using System.Globalization;

using Antlr4.Runtime.Tree;

using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.PerlWriter
{
    // this is the core class for the perl conversion.
    public class PerlTranslator : TypeChecker, ITranslator
    {
        /// <summary>
        /// Kept so that the visitor reads the same table instance that was given to the base
        /// checker.
        /// </summary>
        readonly ICalvaVelSymbolTable _symbolTable;

        public PerlTranslator(ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, CultureInfo locale = null) : base(symbolTable, configuration, locale)
        {
            _symbolTable = symbolTable;
        }

        public string Translate(string script)
        {
            IParseTree tree = Parse(script);
            TypeCheck(tree);
            var writePerlVisitor = new WritePerlVisitor(_symbolTable);
            return
                writePerlVisitor.Visit(tree);
        }
    }

}
