/*
 * Represents a prefix operator such as "-" or "not". Parse records the operator token, and
 * ILExpressionBuilder places the operator after its operand in postfix order. During the reduction
 * pass, BuildExpression takes the single entry just before it in the working list as its operand,
 * which is then exposed through Expression.
 */
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ILUnaryExpression : IIL,
                                     IILExpression
    {
        Token              m_oToken = null;          // The token, a unary operator
        IILExpression      m_oExpression = null;     // The sub-expression
        EIlType.Enum       m_enumType;               // UNDEFINED

        // Parses the syntax of the constructed intermediate language
        public ParseResult Parse(ArrayList oTokens, int lLine, ref int lCol)  
        {
            ArrayList aTokenLine = (ArrayList)oTokens[lLine];
            
            m_oToken = (Token)aTokenLine[lCol];  // unary operator
            lCol++;

            return new ParseResult();
        }

        // Determines the precedence of the functional expression
        public EExpressionBuilderPrecedence.Enum Precedence
        {
            get
            {
                EExpressionBuilderPrecedence.Enum enumPrecedence = EExpressionBuilderPrecedence.Enum.FUNCTION_CALL;

                // The match ignores case, so "NOT" and "Not" rank as NEGATIVE like "-"; any other
                // text keeps FUNCTION_CALL.
                switch (m_oToken.Value.ToLower())
                {
                    case "not":
                        enumPrecedence = EExpressionBuilderPrecedence.Enum.NEGATIVE; 
                        break;
                    case "-":
                        enumPrecedence = EExpressionBuilderPrecedence.Enum.NEGATIVE; 
                        break;
                }

                return enumPrecedence;
            }
        }

        Token IILExpression.Token
        {
            get { return m_oToken; }
        }

        public EIlType.Enum ILType { get { return m_enumType; } set { m_enumType = value; } }

        public IILExpression Expression { get { return m_oExpression; } }  // Our expression
        public Token Token { get { return m_oToken; } }                     // Our token

        // Build the operator for processing later
        public ParseResult BuildExpression(ILWorkingExpression oWorkingExpression)
        {
            ParseResult oParseResult = new ParseResult();

            // In postfix order the operand sits directly before the operator: for [a, -] the
            // cursor is at index 1, and RemovePrevious takes a and leaves [-]. For a lone "-"
            // there is nothing before it, so null comes back and the error is placed at the
            // operator.
            m_oExpression = oWorkingExpression.RemovePrevious();
            if (m_oExpression == null)
            {
                oParseResult.Error  = ParseResult.ENUM_PARSE_ERROR.PE_UNARY_OPERATOR_REQUIRES_EXPRESSION;
                oParseResult.Line   = m_oToken.Line;
                oParseResult.Column = m_oToken.Column;
                oParseResult.Length = m_oToken.Value.Length;
                oParseResult.Value  = m_oToken.Value;
            }
            return oParseResult;
        }

        public ILUnaryExpression()
        {
            m_oToken = null;
            m_oExpression = null;
            m_enumType = EIlType.Enum.UNDEFINED;
        }
    }
}
