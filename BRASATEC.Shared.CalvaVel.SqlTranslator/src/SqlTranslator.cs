/*
 * Turns a script into SQL text in three ordered steps. It parses the script, type-checks the tree
 * with the inherited checker, and then renders the tree with TranslateSqlVisitor, which shares the
 * same symbol table.
 */
using System.Globalization;
using Antlr4.Runtime;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.SqlTranslator
{
    public class SqlTranslator : TypeChecker, ITranslator
    {
        public SqlTranslator(ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, CultureInfo locale) : base(symbolTable, configuration, locale)
        {
        }

        public string Translate(string script)
        {
            var tree = Parse(script);

            // Type checking runs before the visitor is built, so its checks happen ahead of any
            // SQL generation.
            TypeCheck(tree);
            
            var sqlCreator = new TranslateSqlVisitor(SymbolTable);

            return sqlCreator.Visit(tree);
        }
    }
}
