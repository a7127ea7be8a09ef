using System.Collections.Generic;
using BRASATEC.Shared.CalvaVel.Abstractions;
using LighthouseStudio.Core.Classes.Extensions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The functions each kind of script may call, as the type checker sees them: a return type
    /// and the argument types of each overload.
    /// </summary>
    public static class ScriptFunctionSymbols
    {
        /// <summary>
        /// The survey script functions the Perl writer translates by name (WritePerlFunctionSymbolTable):
        /// the math functions, the text functions and the type conversions.
        /// </summary>
        public static void AddAuthoringFunctions(
            this IDictionary<string, ISet<TypeCheckFunctionSymbol>> functionSymbolTable)
        {
            functionSymbolTable.AddFunctionSymbol("SystemTime", CalvaVelType.Number);

            foreach (var name in new[] { "Abs", "Exp", "Ln", "Sqrt" })
            {
                functionSymbolTable.AddFunctionSymbol(name, CalvaVelType.Number, CalvaVelType.Number);
            }

            functionSymbolTable.AddFunctionSymbol("Length", CalvaVelType.Integer, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ToLower", CalvaVelType.String, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ToUpper", CalvaVelType.String, CalvaVelType.String);

            functionSymbolTable.AddFunctionSymbol("BooleanToNumber", CalvaVelType.Number, CalvaVelType.Boolean);
            functionSymbolTable.AddFunctionSymbol("NumberToBoolean", CalvaVelType.Boolean, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("NumberToString", CalvaVelType.String, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("StringToNumber", CalvaVelType.Number, CalvaVelType.String);
        }

        /// <summary>
        /// The data generator's value functions: random numbers in a range, random text from a
        /// mask or a regular expression, the answer of another field (a number or a text), and
        /// Ignore and Stop, which give no value.
        /// </summary>
        public static void AddDataGeneratorFunctions(
            this IDictionary<string, ISet<TypeCheckFunctionSymbol>> functionSymbolTable)
        {
            functionSymbolTable.AddFunctionSymbol("Decimal", CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Integer);
            functionSymbolTable.AddFunctionSymbol("Integer", CalvaVelType.Integer, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Ignore", CalvaVelType.Void);
            functionSymbolTable.AddFunctionSymbol("Mask", CalvaVelType.String, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("Regex", CalvaVelType.String, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("Stop", CalvaVelType.Void);
            functionSymbolTable.AddFunctionSymbol("Value", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Value", CalvaVelType.String, CalvaVelType.String);
        }

        /// <summary>
        /// The analysis (data manager) scripts call the data manager's functions.
        /// </summary>
        public static void AddAnalysisFunctions(
            this IDictionary<string, ISet<TypeCheckFunctionSymbol>> functionSymbolTable)
        {
            functionSymbolTable.AddDataManagerFunctions();
        }
    }
}
