/*
 * Type-checks a list of intermediate-language items against the variable and function symbol
 * tables and annotates the expression tree as it goes. TypeCheck walks the list and, for each
 * ILExpression, calls ResolveIILExpressionTypes, which branches on the node's runtime type name
 * and recurses through the binary, unary and function-call resolvers. Each resolver appends the
 * types its node can have to an ArrayList supplied by the caller and returns a ParseResult; the
 * first failure carries the error code and the token's line, column, length and text back up.
 * Along the way, symbol nodes get a concrete ILType, and symbol and function tokens are rewritten
 * to their defined names.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;

using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
	public class TypeChecker
	{
		/// <summary>
		/// Returns the result of the last item resolved, or of the first one that fails; items that
		/// are not ILExpression are skipped and leave oResult unchanged. An empty list returns a
		/// fresh ParseResult.
		/// </summary>
		public ParseResult TypeCheck(ArrayList oIL,
			SymbolTables oSymbolTables)
		{
			ParseResult oResult = new ParseResult();

			for (int j = 0; j < oIL.Count; j++)
			{
				ArrayList oExpressionTypes = new ArrayList();

				// Matching is by exact type name string, so a subclass of ILExpression is not
				// matched here.
				if (oIL[j].GetType().Name == "ILExpression")
				{
					ILExpression oILExpression = (ILExpression)oIL[j];
					oResult = ResolveIILExpressionTypes(oILExpression.GetIILExpression(),
						oSymbolTables, oExpressionTypes);
					if (oResult.Succeeded)
					{
						// A bare symbol may have several candidate types. STRING wins over NUMBER,
						// and a symbol with neither (for example only BOOLEAN) is an invalid
						// top-level expression.
						if (oILExpression.GetIILExpression().GetType().Name == "ILSymbol")
						{
							if (DoesTypeExist(oExpressionTypes, EIlType.Enum.STRING_TYPE))
							{
								oILExpression.GetIILExpression().ILType =
									EIlType.Enum.STRING_TYPE;
							}
							else if (DoesTypeExist(oExpressionTypes, EIlType.Enum.NUMBER_TYPE))
							{
								oILExpression.GetIILExpression().ILType =
									EIlType.Enum.NUMBER_TYPE;
							}
							else
							{
								oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_INVALID_EXPRESSION;
								oResult.Line = oILExpression.GetIILExpression().Token.Line;
								oResult.Column = oILExpression.GetIILExpression().Token.Column;
								oResult.Length = oILExpression.GetIILExpression().Token.Value.Length;
								oResult.Value = oILExpression.GetIILExpression().Token.Value;
							}
						}
						else if (oExpressionTypes.Count != 1)
						{
							// Any other top-level expression must resolve to exactly one type;
							// zero or several types are reported as unresolved.
							oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNRESOLVED_EXPRESSION_TYPE;

							oResult.Line = oILExpression.GetIILExpression().Token.Line;
							oResult.Column = oILExpression.GetIILExpression().Token.Column;
							oResult.Length = oILExpression.GetIILExpression().Token.Value.Length;
							oResult.Value = oILExpression.GetIILExpression().Token.Value;
						}
					}
				}

				// Stops at the first failing item, so that item's position is what the caller
				// sees.
				if (oResult.Failed)
				{
					break;
				}
			}

			return oResult;
		}

        /// <summary>
        /// Appends every type the node can take to oValidTypes and returns the node's ParseResult.
        /// Literals contribute their own ILType, and symbols contribute the ILType of each matching
        /// definition. Composite nodes delegate to a resolver and, on success, set their ILType to
        /// the first type it added. Unknown node kinds succeed and add nothing.
        /// </summary>
        private ParseResult ResolveIILExpressionTypes(IILExpression oIILExpression, SymbolTables oSymbolTables,
            ArrayList oValidTypes)
        {
            ParseResult oResult = null;
            ISymbol[] oSymbols = null;

            switch (oIILExpression.GetType().Name)
            {
                case "ILNumber":
                    {
                        oResult = new ParseResult();;
                        oValidTypes.Add(oIILExpression.ILType);
                        break;
                    }
                case "ILString":
                    {
                        oResult = new ParseResult(); ;
                        oValidTypes.Add(oIILExpression.ILType);
                        break;
                    }
                case "ILSymbol":
                    {
                        oResult = new ParseResult();
                        // A symbol lookup may return several definitions, and the types of all of
                        // them are offered.
                        oSymbols = oSymbolTables.VariableSymbolTable.GetSymbolsFor(oIILExpression.Token.Value);
                        string dotSuffix = "";

                        // An unknown name that contains a dot is tried as a loop variable with
                        // index suffixes. For example, "Q1.2.3" splits into the base "Q1" and the
                        // indices [2, 3], building dotSuffix ".2.3".
                        if (oSymbols == null && oIILExpression.Token.Value.Contains("."))
                        {
                            // for the case when the value is _R.X or X.1 or X. etc.
                            // if at anytime the value after a dot is not a number the flag bValidDotNotaion becomes false 
                            bool bValidDotNotation = false;

                            string[] iDotStringValue = oIILExpression.Token.Value.Split('.');
                            int[] iDotValue = new int[iDotStringValue.Length - 1];
                                        
                               
                            string valueWithoutDot = iDotStringValue[0];
                            if (iDotStringValue.GetLength(0) > 1)
                            {
                                bValidDotNotation = true;  
                                   
                                for (int i = 1; i < iDotStringValue.Length; i++)
                                {
                                    // Each part after the first dot must be a positive integer
                                    // with no leading zero. "X.0", "X.01", "X." (empty part) and
                                    // "_R.X" all fail here and report PE_UNDEFINED_SYMBOL.
                                    Regex regx = new Regex("^[1-9][0-9]*$");
                                    if (!regx.IsMatch(iDotStringValue[i]))
                                    {
                                        bValidDotNotation = false;
                                        break;
                                    }
                                    dotSuffix = dotSuffix + '.' + iDotStringValue[i];
                                    iDotValue[i - 1] = Int32.Parse(iDotStringValue[i]);
                                }
                            }
                            if (bValidDotNotation)
                            {
                                oSymbols = oSymbolTables.VariableSymbolTable.GetSymbolsFor(valueWithoutDot);

                                if (oSymbols != null)
                                {                                        
                                    // The base name must resolve to a LoopVariableDefinition; this
                                    // is checked on the first definition only and by exact type.
                                    if (oSymbols[0].GetType() == typeof(LoopVariableDefinition))
                                    {                                     
                                        LoopVariableDefinition loopVar = oSymbols[0] as LoopVariableDefinition;   
                                        // The number of indices must equal the loop's
                                        // MaxDotNotation count, or may be smaller when the loop
                                        // variable is a LIST. Each index is then compared with the
                                        // maximum at its position: with maxima [3, 4], "Q1.2.5"
                                        // fails because 5 > 4.
                                        if (loopVar.MaxDotNotation.Count == iDotValue.Length || (loopVar.MaxDotNotation.Count >= iDotValue.Length && (loopVar.ILType == EIlType.Enum.LIST)))
                                        {
                                            for (int j = 0; j < iDotValue.Length; j++)
                                            {
                                                if (iDotValue[j] > loopVar.MaxDotNotation[j])
                                                {
                                                    oSymbols = null;
                                                    oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNDEFINED_SYMBOL_DOT_NOTATION_VALUE_EXCEEDS_PERMITTED;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            oSymbols = null;
                                            oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNDEFINED_SYMBOL_DOT_NOTATION_DIFFERENT_NUMBER;
                                        }                                        
                                    }
                                    else
                                    {
                                        oSymbols = null;
                                        oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNDEFINED_SYMBOL_DOT_NOTATION_NOT_CONTAINED_IN_LOOP;
                                    }
                                }
                                else
                                {
                                    oSymbols = null;
                                    oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNDEFINED_SYMBOL_DOT_NOTATION_NOT_CONTAINED_IN_LOOP;
                                }
                            }
                            else
                            {
                                oSymbols = null;
                                oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNDEFINED_SYMBOL;    
                            }
                        }
                        else if (oSymbols == null)
                        {
                            oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNDEFINED_SYMBOL;
                        }

                        if (oSymbols != null)
                        {
                            // On success the token text is rewritten to the definition's name plus
                            // any index suffix, so later stages see the defined spelling.
                            oIILExpression.Token.Value = oSymbols[0].Name + dotSuffix;

                            foreach (ISymbol oSymbol in oSymbols)
                            {
                                oValidTypes.Add(oSymbol.ILType);
                            }
                        }
                        
                        // The error position is taken from the token; when an error is set no
                        // rewrite has happened, so it reflects the source text.
                        if (oResult.Error != ParseResult.ENUM_PARSE_ERROR.PE_NONE)
                        {
                            oResult.Line = oIILExpression.Token.Line;
                            oResult.Column = oIILExpression.Token.Column;
                            oResult.Length = oIILExpression.Token.Value.Length;
                            oResult.Value = oIILExpression.Token.Value;
                        }

                        break;
                    }
                case "ILFunctionCall":
                    {
                        // Composite nodes take the first type their resolver added; the binary,
                        // unary and function-call resolvers each add exactly one type on success.
                        oResult = ResolveILFunctionCallType((ILFunctionCall)oIILExpression, oSymbolTables,
                            oValidTypes);
                        if (oResult.Succeeded)
                        {
                            oIILExpression.ILType = (EIlType.Enum)oValidTypes[0];
                        }

                        break;
                    }
                case "ILBinaryExpression":
                    {
                        oResult = ResolveILBinaryExpressionType((ILBinaryExpression)oIILExpression,
                            oSymbolTables, oValidTypes);
                        if (oResult.Succeeded)
                        {
                            oIILExpression.ILType = (EIlType.Enum)oValidTypes[0];
                        }

                        break;
                    }
                case "ILUnaryExpression":
                    {
                        oResult = ResolveILUnaryExpressionType((ILUnaryExpression)oIILExpression,
                            oSymbolTables, oValidTypes);
                        if (oResult.Succeeded)
                        {
                            oIILExpression.ILType = (EIlType.Enum)oValidTypes[0];
                        }

                        break;
                    }
                default:
                    {
                        oResult = new ParseResult();
                        break;
                    }
            }

            return oResult;
        }

        /// <summary>
        /// Resolves both operands first, returning at once if either fails, then picks the
        /// operator's accepted operand types and its result type. Arithmetic needs NUMBER, and/or
        /// need BOOLEAN, &amp; needs STRING, ordering comparisons accept NUMBER or STRING, and =
        /// and &lt;&gt; also accept BOOLEAN; every comparison yields BOOLEAN. Operator text is
        /// lowercased before matching, so "AND" and "Mod" match.
        /// </summary>
        private ParseResult ResolveILBinaryExpressionType(ILBinaryExpression oILBinaryExpression,
        SymbolTables oSymbolTables, ArrayList oValidTypes)
        {
            EIlType.Enum enumType = EIlType.Enum.UNDEFINED;
            EIlType.Enum enumResolvedType = EIlType.Enum.UNDEFINED;

            ArrayList oLeftExpressionTypes = new ArrayList();
            ParseResult oResult = ResolveIILExpressionTypes(oILBinaryExpression.LeftExpression,
                oSymbolTables, oLeftExpressionTypes);
            if (oResult.Failed)
            {
                return oResult;
            }

            ArrayList oRightExpressionTypes = new ArrayList();
            oResult = ResolveIILExpressionTypes(oILBinaryExpression.RightExpression,
                oSymbolTables, oRightExpressionTypes);
            if (oResult.Failed)
            {
                return oResult;
            }

            ArrayList oValidExpressionTypes = new ArrayList();
            switch (oILBinaryExpression.Token.Value.ToLower())
            {
                case "^":
                case "*":
                case "/":
                case "mod":
                case "+":
                case "-":
                    {
                        oValidExpressionTypes.Add(EIlType.Enum.NUMBER_TYPE);
                        enumResolvedType = EIlType.Enum.NUMBER_TYPE;
                        break;
                    }
                case "and":
                case "or":
                    {
                        oValidExpressionTypes.Add(EIlType.Enum.BOOLEAN_TYPE);
                        enumResolvedType = EIlType.Enum.BOOLEAN_TYPE;
                        break;
                    }
                case "&":
                    {
                        oValidExpressionTypes.Add(EIlType.Enum.STRING_TYPE);
                        enumResolvedType = EIlType.Enum.STRING_TYPE;
                        break;
                    }
                case ">":
                case "<":
                case "<=":
                case ">=":
                    {
                        oValidExpressionTypes.Add(EIlType.Enum.NUMBER_TYPE);
                        oValidExpressionTypes.Add(EIlType.Enum.STRING_TYPE);
                        enumResolvedType = EIlType.Enum.BOOLEAN_TYPE;
                        break;
                    }
                case "=":
                case "<>":
                    {
                        oValidExpressionTypes.Add(EIlType.Enum.NUMBER_TYPE);
                        oValidExpressionTypes.Add(EIlType.Enum.STRING_TYPE);
                        oValidExpressionTypes.Add(EIlType.Enum.BOOLEAN_TYPE);
                        enumResolvedType = EIlType.Enum.BOOLEAN_TYPE;
                        break;
                    }
                default:
                    break;
            }

            // Tries the accepted types in list order, takes the first one both operands can have,
            // and narrows any symbol operand to it. For example, a symbol typed {NUMBER, STRING}
            // compared with a string literal fails on NUMBER because the right side lacks it, then
            // matches STRING, and the symbol becomes STRING.
            for (int i = 0; i < oValidExpressionTypes.Count; i++)
            {
                enumType = (EIlType.Enum)oValidExpressionTypes[i];

                if (DoesTypeExist(oLeftExpressionTypes, enumType) &&
                    DoesTypeExist(oRightExpressionTypes, enumType))
                {
                    if (oILBinaryExpression.LeftExpression.GetType().Name == "ILSymbol")
                    {
                        oILBinaryExpression.LeftExpression.ILType = enumType;
                    }
                    if (oILBinaryExpression.RightExpression.GetType().Name == "ILSymbol")
                    {
                        oILBinaryExpression.RightExpression.ILType = enumType;
                    }
                    break;
                }
                else
                {
                    enumType = EIlType.Enum.UNDEFINED;
                }
            }

            // With no common type and one accepted type, the error names that type; otherwise it
            // is a same-type error whose LeftSide and RightSide are the first two entries of the
            // accepted list. The error is written onto the ParseResult returned for the right
            // operand.
            if (enumType == EIlType.Enum.UNDEFINED)
            {
                if (oValidExpressionTypes.Count == 1)
                {
                    switch ((EIlType.Enum)oValidExpressionTypes[0])
                    {
                        case EIlType.Enum.NUMBER_TYPE:
                            oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_BINARY_OPERATOR_REQUIRES_NUMERIC;
                            break;
                        case EIlType.Enum.STRING_TYPE:
                            oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_BINARY_OPERATOR_REQUIRES_STRING;
                            break;
                        case EIlType.Enum.BOOLEAN_TYPE:
                            oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_BINARY_OPERATOR_REQUIRES_BOOLEAN;
                            break;
                    }
                }
                else
                {
                    oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_BINARY_OPERATOR_REQUIRES_SAME_TYPE;
                    oResult.LeftSide = (EIlType.Enum)oValidExpressionTypes[0];
                    oResult.RightSide = (EIlType.Enum)oValidExpressionTypes[1];
                }

                oResult.Line = oILBinaryExpression.Token.Line;
                oResult.Column = oILBinaryExpression.Token.Column;
                oResult.Length = oILBinaryExpression.Token.Value.Length;
                oResult.Value = oILBinaryExpression.Token.Value;
            }
            else
            {
                // Only the result type is reported upward, for example BOOLEAN for "a < b".
                oValidTypes.Add(enumResolvedType);
            }

            return oResult;
        }

        /// <summary>
        /// Looks the name up among function definitions and tries each overload. Exactly one
        /// overload may match by argument count and types: a second match is reported as ambiguous,
        /// and no match as an argument error. An argument that fails to resolve aborts the call at
        /// once.
        /// </summary>
        private ParseResult ResolveILFunctionCallType(ILFunctionCall oILFunctionCall,
            SymbolTables oSymbolTables, ArrayList oValidTypes)
        {
            ParseResult oResult = null;

            ISymbol[] oSymbols = oSymbolTables.FunctionSymbolTable.GetSymbolsFor(oILFunctionCall.Token.Value);
            if(oSymbols == null)
            {
                oResult = new ParseResult();
                oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNDEFINED_FUNCTION_CALL;
                oResult.Line = oILFunctionCall.Token.Line;
                oResult.Column = oILFunctionCall.Token.Column;
                oResult.Length = oILFunctionCall.Token.Value.Length;
                oResult.Value = oILFunctionCall.Token.Value;
            }
            else
            {
                bool bFunctionDefinitionFound = false;
                foreach (ISymbol oSymbol in oSymbols)
                {
                    EIlType.Enum enumType = EIlType.Enum.UNDEFINED;

                    oResult = ResolveILFunctionCallTypeFromFunctionDefinition(oILFunctionCall,
                        (FunctionDefinition)oSymbol, oSymbolTables, ref enumType);
                    if (oResult.Failed)
                    {
                        return oResult;
                    }

                    if (enumType != EIlType.Enum.UNDEFINED)
                    {
                        if (bFunctionDefinitionFound)
                        {
                            oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_AMBIGUOUS_FUNCTION_DEFINITION;
                            oResult.Line = oILFunctionCall.Token.Line;
                            oResult.Column = oILFunctionCall.Token.Column;
                            oResult.Length = oILFunctionCall.Token.Value.Length;
                            oResult.Value = oILFunctionCall.Token.Value;
                            return oResult;
                        }

                        // The matching overload fixes the call's spelling to the defined name and
                        // supplies its return type, and each symbol argument is narrowed to the
                        // declared parameter type.
                        oILFunctionCall.Token.Value = oSymbol.Name;
                        oValidTypes.Add(enumType);

                        FunctionDefinition oFunctionDefinition = (FunctionDefinition)oSymbol;

                        for (int i = 0; i < oILFunctionCall.NumArgs; i++)
                        {
                            if (oILFunctionCall.GetArgument(i).GetType().Name == "ILSymbol")
                            {
                                oILFunctionCall.GetArgument(i).ILType =
                                    oFunctionDefinition.GetParameterType(i);
                            }
                        }

                        bFunctionDefinitionFound = true;
                    }
                }

                if (bFunctionDefinitionFound == false)
                {
                    oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_INVALID_FUNCTION_ARGUMENTS;
                    oResult.Line = oILFunctionCall.Token.Line;
                    oResult.Column = oILFunctionCall.Token.Column;
                    oResult.Length = oILFunctionCall.Token.Value.Length;
                    oResult.Value = oILFunctionCall.Token.Value;
                }
            }

            return oResult;
        }

        /// <summary>
        /// Reports a match through enumResolvedType. It stays UNDEFINED when the argument count
        /// differs or some argument cannot take the declared parameter type, and otherwise becomes
        /// the function's return type. The returned ParseResult fails only when an argument itself
        /// fails to resolve.
        /// </summary>
        private ParseResult ResolveILFunctionCallTypeFromFunctionDefinition(ILFunctionCall oILFunctionCall,
            FunctionDefinition oFunctionDef, SymbolTables oSymbolTables,
            ref EIlType.Enum enumResolvedType)
        {
            ParseResult oResult = new ParseResult();

            enumResolvedType = EIlType.Enum.UNDEFINED;
            if (oFunctionDef.NumParameters == oILFunctionCall.NumArgs)
            {
                bool bTypesValid = true;
                for (int j = 0; j < oFunctionDef.NumParameters; j++)
                {
                    ArrayList oTypes = new ArrayList();

                    oResult = ResolveIILExpressionTypes(oILFunctionCall.GetArgument(j),
                        oSymbolTables, oTypes);
                    if (oResult.Failed)
                    {
                        return oResult;
                    }

                    // A type mismatch stops checking further arguments and is not an error here;
                    // the caller decides what it means.
                    if (!DoesTypeExist(oTypes, oFunctionDef.GetParameterType(j)))
                    {
                        bTypesValid = false;
                        break;
                    }
                }

                if (bTypesValid)
                {
                    enumResolvedType = oFunctionDef.ILType;
                }
            }

            return oResult;
        }

        /// <summary>
        /// Unary minus needs NUMBER and yields NUMBER, and "not", matched case-insensitively, needs
        /// BOOLEAN and yields BOOLEAN. Any other operator has no accepted type and reports
        /// PE_UNARY_OPERATOR_INVALID_TYPE.
        /// </summary>
        private ParseResult ResolveILUnaryExpressionType(ILUnaryExpression oILUnaryExpression,
            SymbolTables oSymbolTables, ArrayList oValidTypes)
        {
            EIlType.Enum enumType = EIlType.Enum.UNDEFINED;
            EIlType.Enum enumResolvedType = EIlType.Enum.UNDEFINED;

            ArrayList oExpressionTypes = new ArrayList();
            ParseResult oResult = ResolveIILExpressionTypes(oILUnaryExpression.Expression,
                oSymbolTables, oExpressionTypes);
            if (oResult.Failed)
            {
                return oResult;
            }

            ArrayList oValidExpressionTypes = new ArrayList();
            if (oILUnaryExpression.Token.Value == "-")
            {
                oValidExpressionTypes.Add(EIlType.Enum.NUMBER_TYPE);
                enumResolvedType = EIlType.Enum.NUMBER_TYPE;
            }
            else if (String.Compare(oILUnaryExpression.Token.Value, "not", StringComparison.OrdinalIgnoreCase) == 0)
            {
                oValidExpressionTypes.Add(EIlType.Enum.BOOLEAN_TYPE);
                enumResolvedType = EIlType.Enum.BOOLEAN_TYPE;
            }

            foreach (EIlType.Enum iIt in oValidExpressionTypes)
            {
                enumType = (EIlType.Enum)iIt;

                // On a match, a symbol operand is narrowed to the accepted type.
                if (DoesTypeExist(oExpressionTypes, enumType))
                {
                    if (oILUnaryExpression.Expression.GetType().Name == "ILSymbol")
                    {
                        oILUnaryExpression.Expression.ILType = enumType;
                    }
                    break;
                }
                else
                {
                    enumType = EIlType.Enum.UNDEFINED;
                }
            }

            if (enumType == EIlType.Enum.UNDEFINED)
            {
                if (oValidExpressionTypes.Count == 1)
                {
                    if ((EIlType.Enum)oValidExpressionTypes[0] == EIlType.Enum.NUMBER_TYPE)
                    {
                        oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNARY_OPERATOR_REQUIRES_NUMERIC;
                    }
                    else if ((EIlType.Enum)oValidExpressionTypes[0] == EIlType.Enum.BOOLEAN_TYPE)
                    {
                        oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNARY_OPERATOR_REQUIRES_BOOLEAN;
                    }
                }
                else
                {
                    oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNARY_OPERATOR_INVALID_TYPE;
                }

                oResult.Line = oILUnaryExpression.Token.Line;
                oResult.Column = oILUnaryExpression.Token.Column;
                oResult.Length = oILUnaryExpression.Token.Value.Length;
                oResult.Value = oILUnaryExpression.Token.Value;
            }
            else
            {
                oValidTypes.Add(enumResolvedType);
            }

            return oResult;
        }

        /// <summary>
        /// True when the list holds enumType; every element is cast to EIlType.Enum, so the lists
        /// must hold only values of that enum.
        /// </summary>
        private bool DoesTypeExist(ArrayList oTypes, EIlType.Enum enumType)
        {
            return oTypes.Cast<EIlType.Enum>().Any(t => t == enumType);
        }
    }
}
