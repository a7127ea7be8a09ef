using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// String literal leaf; nothing is consumed when built.
    /// </summary>
    public class ILString : IIL,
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
            // Reports LOWEST_PRECEDENCE although Add always sends strings to the working
            // expression, not the stack.
            get { return EExpressionBuilderPrecedence.Enum.LOWEST_PRECEDENCE; }
        }

        public Token Token { get; private set; }
        public EIlType.Enum ILType { get { return EIlType.Enum.STRING_TYPE; } set { ; } }

        // Builds our expression for the intermediate language construction
        public ParseResult BuildExpression(ILWorkingExpression oWorkingExpression) 
        {
            return new ParseResult();
        }

        public ILString()
        {
            this.Token = null;
        }
    }
}
