/*
 * Registers the data manager's function signatures in a type-check symbol table, keyed by function
 * name. Each signature is passed CalvaVelType.Constant, along with its list of argument types.
 */
namespace LighthouseStudio.Core.Classes.Extensions
{
    using System.Collections.Generic;
    using BRASATEC.Shared.CalvaVel.Abstractions;

    public static class TypeCheckFunctionSymbolTableExtensions
    {
        public static void AddDataManagerFunctions(
            this IDictionary<string, ISet<TypeCheckFunctionSymbol>> functionSymbolTable)
        {
            functionSymbolTable.AddFunctionSymbol("CONTAINS",
                                                  CalvaVelType.Constant,
                                                  new[] { CalvaVelType.Text, CalvaVelType.Text });

            // BLANK is added twice, once for a Numeric argument and once for a Text argument.
            functionSymbolTable.AddFunctionSymbol(
                "BLANK", CalvaVelType.Constant, new[] { CalvaVelType.Numeric });

            functionSymbolTable.AddFunctionSymbol(
                "BLANK", CalvaVelType.Constant, new[] { CalvaVelType.Text });
        }
    }
}
