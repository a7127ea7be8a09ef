#region Using directives

using System;
using System.Collections;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Summary description for ILExpression.
	/// </summary>
	public class ILExpression : IIL
	{
		/// <summary>
		/// Create an expression from type IIL.
		/// </summary>
		private ILExpressionBuilder m_oExpressionBuilder;

		/// <summary>
		/// The current expression.
		/// </summary>
		private IILExpression m_oIILExpression;

		/// <summary>
		/// Initializes a new instance of the ILExpression class.
		/// </summary>
		public ILExpression()
		{
			m_oExpressionBuilder = null;
			m_oIILExpression = null;
		}

		#region Methods from IIL

		/// <summary>
		/// An expression will have anything except begin/end statements or if/then/elseif...
		/// </summary>
		/// <param name="oTokens">The tokens</param>
		/// <param name="lLine">The current line</param>
		/// <param name="lCol">The current column</param>
		/// <returns>The result</returns>
		public ParseResult Parse(ArrayList oTokens, int lLine, ref int lCol)
		{
			ParseResult oResult = null;
			IIL oIIL = null;

			// Each Parse starts a fresh builder, so a reparse does not keep nodes from a previous
			// call.
			m_oExpressionBuilder = new ILExpressionBuilder();
			ArrayList colTokens = (ArrayList)oTokens[lLine];
			Token oToken = (Token)colTokens[lCol];

			// Consumes the rest of the line from lCol. Every branch must advance lCol, and unknown
			// token types are skipped one at a time.
			while (lCol < colTokens.Count)
			{
				switch (((Token)colTokens[lCol]).TokenType)
				{
					case ETokenType.Enum.NUMBER:
						oIIL = new ILNumber();
						oResult = oIIL.Parse(oTokens, lLine, ref lCol);
						if (oResult.Succeeded)
							oResult = m_oExpressionBuilder.Add((IILExpression)oIIL);
						break;

					case ETokenType.Enum.STRING:
						oIIL = new ILString();
						oResult = oIIL.Parse(oTokens, lLine, ref lCol);
						if (oResult.Succeeded)
							oResult = m_oExpressionBuilder.Add((IILExpression)oIIL);
						break;

					case ETokenType.Enum.SYMBOL:
						oResult = ParseSymbol(oTokens, lLine, ref lCol);
						break;

					case ETokenType.Enum.OPERATOR:
						oResult = ParseOperator(oTokens, lLine, ref lCol);
						break;

					default:
						++lCol;
						oResult = new ParseResult();
						break;
				}
				// Stops at the first failure. The builder is then not asked to build, and the
				// failure result is returned.
				if (oResult.Failed)
					break;
			}

			// Only when every token was accepted are the collected pieces combined into
			// m_oIILExpression.
			if (oResult.Succeeded)
				oResult = m_oExpressionBuilder.BuildExpression(ref m_oIILExpression);

			return oResult;
		}

		#endregion Methods

		/// <summary>
		/// Gets a reference to the IILExpression
		/// </summary>
		/// <returns>The expression</returns>
		public IILExpression GetIILExpression()
		{
			return m_oIILExpression;
		}

		/// <summary>
		/// Is the given operator unary. Test for &not& or &-&.
		/// </summary>
		/// <param name="oTokens">The tokens.</param>
		/// <param name="lLine">Line number into token list.</param>
		/// <param name="lCol">Column number into the token list.</param>
		/// <returns>True if the operator is a unary.</returns>
		private bool IsUnaryOperator(ArrayList oTokens, int lLine, int lCol)
		{
			ArrayList oLine = (ArrayList)oTokens[lLine];
			Token oToken = (Token)oLine[lCol];
			bool lRval = false;
			// "not" is matched case-insensitively and is always treated as unary.
			if(String.Compare(oToken.Value,"not", true) == 0)
			{
				lRval = true;
			}
			else if(oToken.Value == "-")
			{
				// A "-" is unary at the start of a line, or after any operator except ")". For
				// example it is unary in "a * -b", but binary in "(a) - b" and "a - b".
				if(lCol == 0)
				{
					lRval = true;
				}
				else
				{
					oToken = (Token)oLine[lCol-1];
					if(oToken.TokenType == ETokenType.Enum.OPERATOR && oToken.Value != ")")
						lRval = true;
				}
			}

			return lRval;
		}

		/// <summary>
		/// Gets the operator.
		/// </summary>
		/// <param name="oTokens">The tokens.</param>
		/// <param name="iLine">Line number into token list.</param>
		/// <param name="iCol">Column number into the token list.</param>
		/// <returns>The new Symbol, BinaryNode or UnaryNode.</returns>
		private ParseResult ParseOperator(ArrayList oTokens, int iLine, ref int iCol)
		{
			IIL oIIL = null;
			ArrayList oLine = (ArrayList)oTokens[iLine];
			Token oToken = (Token)oLine[iCol];

			//  test for ')' , '(' , ','.
			if(oToken.Value == "(" || oToken.Value==")" || oToken.Value == ",")
			{
				oIIL = new ILOperator();
			}
				//  Unary operator.
			else if(IsUnaryOperator(oTokens,iLine,iCol))
			{
				oIIL = new ILUnaryExpression();
			}
			else
			{
				oIIL = new ILBinaryExpression();
			}

			ParseResult oRval = oIIL.Parse(oTokens, iLine, ref iCol);
			if (oRval.Succeeded)
				oRval = m_oExpressionBuilder.Add((IILExpression)oIIL);

			return oRval;
		}

		/// <summary>
		/// What do do with a symbol.
		/// </summary>
		/// <param name="oTokens">The tokens</param>
		/// <param name="lLine">The current line for tokens</param>
		/// <param name="lCol">The column in the line for a token</param>
		/// <returns>Return the created IILSymbol.</returns>
		private ParseResult ParseSymbol(ArrayList oTokens, int lLine, ref int lCol)
		{
			Token oToken=null;
			IIL oIIL = null;
			ArrayList colTokens = (ArrayList)oTokens[lLine];
			Token oCurrentToken = (Token)colTokens[lCol];
			bool bFunction = false;
			//  Test if the next token is a "(".
			if(lCol + 1 < colTokens.Count)
			{
				oToken = (Token)colTokens[lCol + 1];
				if(oToken.TokenType == ETokenType.Enum.OPERATOR && oToken.Value == "(")
					bFunction = true;
			}

			if(bFunction)
			{
				oIIL = new ILFunctionCall();
			}
			else
			{
				oIIL = new ILSymbol();
			}

			ParseResult oRValue = oIIL.Parse(oTokens, lLine, ref lCol);
			if (oRValue.Succeeded)
				oRValue = m_oExpressionBuilder.Add((IILExpression)oIIL);

			return oRValue;
		}
	}
}
