using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Function call node; its arguments are gathered from the postfix list when built.
    /// </summary>
    public class ILFunctionCall : IIL,
                                  IILExpression
    {
        // Arguments for the function call
        private ArrayList m_oArguments = null; 

        // Parses the syntax of the constructed intermediate language
        public ParseResult Parse(ArrayList oTokens, int lLine, ref int lCol)  
        {
            ArrayList aTokenLine = (ArrayList)oTokens[lLine];
            this.Token = (Token)aTokenLine[lCol];  // Function call token
            lCol++;

            return new ParseResult();
        }

        // Determines the precedence of the functional expression
        public EExpressionBuilderPrecedence.Enum Precedence
        {
            get { return EExpressionBuilderPrecedence.Enum.FUNCTION_CALL; }
        }

        Token IILExpression.Token
        {
            get { return this.Token; }
        }

        public int NumArgs { get; set; }  // The number of arguments to the function call

        public Token Token { get; private set; }  // The function name
        public EIlType.Enum ILType { get; set; }  // The IL type of the function call

        // Gets the specific argument at the specified index
        public IILExpression GetArgument(int lIndex) { return (IILExpression)m_oArguments[lIndex]; }  

        // Build the operator for processing later
        public ParseResult BuildExpression(ILWorkingExpression oWorkingExpression)
        {
            ParseResult oParseResult = new ParseResult();

            // Takes NumArgs items immediately before this call in postfix order; each is an
            // already-built subtree.
            if (NumArgs > 0)
            {
                m_oArguments = new System.Collections.ArrayList();
                for (int i = 0; i <= (NumArgs - 1); i++)
                {
                    IILExpression oILExp = oWorkingExpression.RemovePrevious();
                    if (oILExp == null)
                    {
                        // Fewer built items than counted arguments, e.g. "f(,)", is reported at
                        // the function name.
                        oParseResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_INVALID_NUMBER_OF_PARAMETERS;
                        oParseResult.Line = this.Token.Line;
                        oParseResult.Column = this.Token.Column;
                        oParseResult.Length = this.Token.Value.Length;
                        oParseResult.Value = this.Token.Value;

                        break;
                    }
                    else if (m_oArguments.Count == 0)
                    {
                        m_oArguments.Add(oILExp);
                    }
                    else
                    {
                        m_oArguments.Insert(0, oILExp);
                    }
                }
            }
            return oParseResult;
        }

        public ILFunctionCall()
        {
            NumArgs = 0;
            m_oArguments = null;
            Token = null;
            ILType = EIlType.Enum.UNDEFINED;
        }
    }
}
