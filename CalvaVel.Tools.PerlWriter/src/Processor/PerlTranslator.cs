/*
 * Turns a script into Perl text in three steps over one parse tree: parse, type-check, then write
 * with a WritePerlVisitor. The one symbol table object is handed to the base checker and also kept
 * here for the writer.
 */
using System.Globalization;
using Antlr4.Runtime.Tree;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.PerlWriter.Processor
{
    public class PerlTranslator : TypeChecker, IPerlTranslator
    {
        private readonly IWritePerlSymbolTable _writePerlSymbolTable;

        public PerlTranslator(IWritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, CultureInfo locale = null)
        : base(symbolTable, configuration, locale)
        {
            _writePerlSymbolTable = symbolTable;
        }

        public string Translate(string script)
        {
            var parseTree = Parse(script);
            TypeCheck(parseTree);
            // Writing comes after type checking on the same tree, and the writer reads expression
            // ValueType when it picks Perl operators.
            return Translate(parseTree);
        }

        private string Translate(IParseTree parseTree)
        {
            return new WritePerlVisitor(_writePerlSymbolTable).Visit(parseTree);
        }
    }
}
