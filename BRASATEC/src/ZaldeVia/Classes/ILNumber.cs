using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Numeric literal leaf; it is already complete as an operand, so building consumes nothing.
    /// </summary>
    public class ILNumber : IIL,
                            IILExpression
    {
        // Parses the syntax of the constructed intermediate language
        public ParseResult Parse(ArrayList oTokens, int lLine, ref int lCol)
        {
            ArrayList aTokenLine = (ArrayList)oTokens[lLine];
            this.Token = (Token)aTokenLine[lCol];
            lCol++;

            return new ParseResult();
        }

        // Determines the precedence of the functional expression
        public EExpressionBuilderPrecedence.Enum Precedence
        {
            // Returns FUNCTION_CALL precedence although a number is never placed on the operator
            // stack by Add.
            get { return EExpressionBuilderPrecedence.Enum.FUNCTION_CALL; }
        }

        public Token Token { get; private set; }  // Our token
        public EIlType.Enum ILType              // The number type
        {
            get { return EIlType.Enum.NUMBER_TYPE; }
            set { ; }
        }
        
        // Simply marks that the number constructed in the intermediate language construction is good and that it's available as an expression
        public ParseResult BuildExpression(ILWorkingExpression oWorkingExpression) 
        {
            return new ParseResult();
        }

        public ILNumber()
        {
            this.Token = null;
        }

    }
}
