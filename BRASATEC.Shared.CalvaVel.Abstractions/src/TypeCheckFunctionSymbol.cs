/*
 * Describes one script function overload by name, return type and argument types, with value
 * equality so that a HashSet of overloads keeps each distinct signature once. AddFunctionSymbol
 * files each overload under its name, creating the set the first time that name is seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Shared.CalvaVel.Abstractions
{
    /// <summary>
    /// One overload of a script function: its return type and the types of its arguments.
    /// </summary>
    public class TypeCheckFunctionSymbol : IEquatable<TypeCheckFunctionSymbol>
    {
        public TypeCheckFunctionSymbol(string name, CalvaVelType type, params CalvaVelType[] argumentTypeList)
        {
            Name = name;
            Type = type;
            // A null list becomes empty, so Equals and GetHashCode never meet null.
            ArgumentTypeList = argumentTypeList ?? new CalvaVelType[0];
        }

        public string Name { get; }

        public CalvaVelType Type { get; }

        public CalvaVelType[] ArgumentTypeList { get; }

        public bool Equals(TypeCheckFunctionSymbol other)
        {
            // Names match ignoring case, and argument types must match one by one in order, so
            // (Number, Integer) and (Integer, Number) are different overloads.
            return other != null
                   && StringComparer.InvariantCultureIgnoreCase.Equals(Name, other.Name)
                   && Type == other.Type
                   && ArgumentTypeList.SequenceEqual(other.ArgumentTypeList);
        }

        public override bool Equals(object obj) => Equals(obj as TypeCheckFunctionSymbol);

        public override int GetHashCode()
        {
            // Starts from the case-insensitive hash of the name, so names equal under Equals hash
            // alike. It then folds in the return type and each argument type in order, multiplying
            // by 31 at each step.
            return ArgumentTypeList.Aggregate(StringComparer.InvariantCultureIgnoreCase.GetHashCode(Name ?? "") * 31 + (int)Type,
                (hash, type) => hash * 31 + (int)type);
        }
    }

    public static class FunctionSymbolTableExtensions
    {
        /// <summary>
        /// Overloads of one name collect in one set.
        /// </summary>
        public static void AddFunctionSymbol(this IDictionary<string, ISet<TypeCheckFunctionSymbol>> functionSymbolTable,
            string name, CalvaVelType functionType, params CalvaVelType[] argumentTypes)
        {
            if (!functionSymbolTable.TryGetValue(name, out var symbols))
            {
                symbols = new HashSet<TypeCheckFunctionSymbol>();
                functionSymbolTable[name] = symbols;
            }

            // A second add of the same signature leaves the set unchanged.
            symbols.Add(new TypeCheckFunctionSymbol(name, functionType, argumentTypes));
        }
    }
}
