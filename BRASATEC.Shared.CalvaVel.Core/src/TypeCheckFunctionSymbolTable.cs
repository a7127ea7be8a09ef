/*
 * Builds a case-insensitive map from each function name to its set of overloads, with one
 * TypeCheckFunctionSymbol per return type and argument type list.
 */
using System.Collections.Generic;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Core
{
    public class TypeCheckFunctionSymbolTable
    {
        internal Dictionary<string, ISet<TypeCheckFunctionSymbol>> SymbolTable = new Dictionary<string, ISet<TypeCheckFunctionSymbol>>(TokenUtilities.StringComparer);

        public TypeCheckFunctionSymbolTable()
        {
        }

        public void AddFunctionSymbol(string name, CalvaVelType functionType, params CalvaVelType[] argumentTypes)
        {
            ISet<TypeCheckFunctionSymbol> symbols;

            // The first overload of a name creates its set, and later ones join it. Whether a
            // repeated signature adds a second entry depends on TypeCheckFunctionSymbol's
            // equality.
            if (SymbolTable.ContainsKey(name))
            {
                symbols = SymbolTable[name];
            }
            else
            {
                symbols = new HashSet<TypeCheckFunctionSymbol>();
                SymbolTable[name] = symbols;
            }

            symbols.Add(new TypeCheckFunctionSymbol(name, functionType, argumentTypes));
        }
    }
}
