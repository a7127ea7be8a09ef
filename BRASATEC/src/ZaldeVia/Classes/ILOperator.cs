/*
 * Holds the token of a punctuation item read from the token grid, advancing the caller's column by
 * one. ILExpressionBuilder.Add reads its text to steer parenthesis and argument handling, and a
 * grouping "(" is the only kind it places on the operator stack.
 */
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ILOperator : IIL,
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
            get
            {
                // FUNCTION_CALL is reported whatever the token, the "(" test included;
                // PushOperator compares against this value whenever a grouping paren is on the
                // stack.
                EExpressionBuilderPrecedence.Enum enumPrecedence = EExpressionBuilderPrecedence.Enum.FUNCTION_CALL;
                if (this.Token.Value == "(")
                {
                    enumPrecedence = EExpressionBuilderPrecedence.Enum.FUNCTION_CALL;
                }
                return enumPrecedence;
            }
        }

        public Token Token { get; private set; }       // Our token
        public EIlType.Enum ILType                     // Always undefined
        {
            get { return EIlType.Enum.UNDEFINED; }
            set { ; }
        }

        // Build the operator for processing later
        public ParseResult BuildExpression(ILWorkingExpression oWorkingExpression) { return null; }

        public ILOperator()
        {
            this.Token = null;
        }
    }
}
