using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Core
{
    /// <summary>
    /// This is the default symbol table for the calvavel.  The specific implementations of script can extend this class or create their own.
    /// All have a function symbol having the functions that can be called within the script.  The variable symbol table is specific to the variables that
    /// are being captured in the script.
    /// </summary>
    public class CalvaVelSymbolTable : ICalvaVelSymbolTable, ICloneable<ICalvaVelSymbolTable>, System.ICloneable
    {
        /// <summary>
        /// All three tables use the shared case-insensitive comparer, so "Q1" and "q1" name the
        /// same symbol.
        /// </summary>
        public CalvaVelSymbolTable()
        {
            FunctionSymbolTable = new Dictionary<string, ISet<TypeCheckFunctionSymbol>>(TokenUtilities.StringComparer);
            VariableSymbolTable = new Dictionary<string, VariableDeclaration>(TokenUtilities.StringComparer);
            ConstantTable = new Dictionary<string, string>(TokenUtilities.StringComparer);
        }

        object System.ICloneable.Clone() => Clone();

        /// <summary>
        /// Shallow copy: the new table gets its own dictionaries, but the function symbol sets and
        /// variable declarations are the same instances, so adding to a function's set in the clone
        /// also changes the original.
        /// </summary>
        public ICalvaVelSymbolTable Clone()
        {
            var newSymbolTable = new CalvaVelSymbolTable();

            foreach (var key in VariableSymbolTable.Keys)
            {
                newSymbolTable.VariableSymbolTable[key] = VariableSymbolTable[key];
            }

            foreach (var key in FunctionSymbolTable.Keys)
            {
                newSymbolTable.FunctionSymbolTable[key] = FunctionSymbolTable[key];
            }

            foreach (var key in ConstantTable.Keys)
            {
                newSymbolTable.ConstantTable[key] = ConstantTable[key];
            }

            return newSymbolTable;
        }

        public IDictionary<string, ISet<TypeCheckFunctionSymbol>> FunctionSymbolTable { get; set; }

        public IDictionary<string, VariableDeclaration> VariableSymbolTable { get; }

        public IDictionary<string, string> ConstantTable { get; }

        public void ClearVariableSymbols()
        {
            VariableSymbolTable.Clear();
        }

        public void ClearConstantsAndVariables()
        {
            ConstantTable.Clear();
            ClearVariableSymbols();
        }

        public IEnumerable<VariableDeclaration> GetAllVariables()
        {
            return VariableSymbolTable.Values;
        }

        /// <summary>
        /// An unknown name gives an empty sequence instead of throwing; overloads are told apart
        /// only by argument count here.
        /// </summary>
        public IEnumerable<TypeCheckFunctionSymbol> GetFunctionSymbols(string name, int numArguments)
        {
            if (FunctionSymbolTable?.TryGetValue(name, out var symbols) == true)
            {
                return symbols.Where(s => s.ArgumentTypeList.Length == numArguments);
            }

            return Array.Empty<TypeCheckFunctionSymbol>();
        }

        public VariableDeclaration TypeCheckVariableSymbol(string name)
        {
            if (VariableSymbolTable?.TryGetValue(name, out var variable) == true)
            {
                return variable;
            }

            throw new TypeCheckException($"'{name}' is not a valid identifier.");
        }

        /// <summary>
        /// Each argument result may hold several possible types, and an overload matches when each
        /// argument's set contains the parameter type at that position. The result joins the return
        /// types of every matching overload, so an ambiguous call yields a multi-type result rather
        /// than an error.
        /// </summary>
        public ExpressionTypeCheckResult TypeCheckFunctionSymbol(string name, ExpressionTypeCheckResult[] typesOfArguments)
        {
            // grab all symbols with a function that has the same name
            if (FunctionSymbolTable?.TryGetValue(name, out var symbols) == true)
            {
                // get all functions in the symbols list which have the same number of arguments
                var numArguments = typesOfArguments.Length;
                var returnTypes = new HashSet<CalvaVelType>();

                foreach (var symbol in symbols.Where(s => s.ArgumentTypeList.Length == numArguments))
                {
                    var isMatch = true;

                    for (var i = 0; i < numArguments; i++)
                    {
                        if (!typesOfArguments[i].Contains(symbol.ArgumentTypeList[i]))
                        {
                            isMatch = false;
                            break;
                        }
                    }

                    if (isMatch)
                    {
                        returnTypes.Add(symbol.Type);
                    }
                }

                // if the collection is empty, then the function wasn't found
                if (returnTypes.Count == 0)
                {
                    // The name exists, but no overload of this arity matched all argument types.
                    throw new TypeCheckException($"The function '{name}' is being used with the wrong type or the wrong number of arguments.");
                }

                return new ExpressionTypeCheckResult(returnTypes);
            }
            throw new TypeCheckException($"'{name}' is not a valid function.");
        }

        /// <summary>
        /// The first declaration for a name wins; a later one with the same name, even with a
        /// different type, is silently ignored.
        /// </summary>
        public void AddVariableSymbol(VariableDeclaration declaration)
        {
            // we want to be type specific; however, allowing a class to add the name/type pair while disregarding another class' is fine
            if (!VariableSymbolTable.ContainsKey(declaration.Name))
            {
                VariableSymbolTable.Add(declaration.Name, declaration);
            }
        }

        /// <summary>
        /// Add a constant to the symbol table
        /// </summary>
        /// <param name="name">constant name</param>
        /// <param name="value">constant value</param>
        public void AddConstant(string name, int value)
        {
            // we cannot have duplicate keys in the table or an exception will be thrown!
            ConstantTable.Add(name, value.ToString());

            // we also need to add this in as a variable
            AddVariableSymbol(new VariableDeclaration(name, CalvaVelType.Number));
        }
    }
}
