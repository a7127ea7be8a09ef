using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Variable leaf; its IL type starts UNDEFINED and is settable, unlike the fixed types of
    /// numbers and strings.
    /// </summary>
    public class ILSymbol : IIL,
                            IILExpression
    {
        private EIlType.Enum m_enumType;  // Defines the IL Type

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
            // Precedence is unused in the shown paths because symbols never go on the operator
            // stack.
            get { return EExpressionBuilderPrecedence.Enum.LOWEST_PRECEDENCE; }
        }

        public Token Token { get; private set; } // Our token
        public EIlType.Enum ILType         // The determined IL type for this variable (or UNDEFINED)
        {
            get { return m_enumType; }
            set { m_enumType = value; }
        }

        public ParseResult BuildExpression(ILWorkingExpression oWorkingExpression)
        {
            return new ParseResult();
        }

        public ILSymbol()
        {
            this.Token = null;
            m_enumType = EIlType.Enum.UNDEFINED;
        }
    }
}
