/*
 * Parses a script, type-checks the resulting tree through the inherited checker, and only then
 * runs the SQL visitor over the same tree with the shared symbol table, returning the SQL text it
 * builds.
 */
using System.Globalization;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using CalvaVel.Tools.Parser;
using CalvaVel.Tools.SqlTranslator.Visitors;
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.SqlTranslator.Processor
{
    public class SqlTranslator : TypeChecker, ITranslator
    {

        public SqlTranslator(ISymbolTable symbolTable, ICalvaVelConfiguration configuration, CultureInfo locale) : base(symbolTable, configuration, locale)
        {
        }

        public string Translate(string script)
        {
            var parseTree = Parse(script);
            TypeCheck(parseTree);
            var sqlText = new TranslateSqlVisitor(SymbolTable).Visit(parseTree);
            return sqlText;
        }
    }
}
