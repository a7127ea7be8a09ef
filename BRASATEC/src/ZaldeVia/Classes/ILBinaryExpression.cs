#region Using directives

using System;
using System.Collections;

using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Summary description for ILBinaryExpression.
	/// </summary>
	public class ILBinaryExpression : IIL, IILExpression
	{
		/// <summary>
		/// The IL operator ^,*,/,mod,+,-,&,>,<,<=,>=,<>,=,and,or.
		/// </summary>
		private Token m_oToken;

		/// <summary>
		/// The left IIL expression.
		/// </summary>
		private IILExpression m_oLExpression;

		/// <summary>
		/// The right IIL expression.
		/// </summary>
		private IILExpression m_oRExpression;

		/// <summary>
		/// The IL type of the expression given the left and right expressions and this operator.
		/// </summary>
		private EIlType.Enum m_enumType;

		/// <summary>
		/// Initializes a new instance of the ILBinaryExpression class.
		/// </summary>
		public ILBinaryExpression()
		{
			m_oToken = null;
			m_oLExpression = null;
			m_oRExpression = null;
			m_enumType = EIlType.Enum.UNDEFINED;
		}

		#region Methods from IIL

		/// <summary>
		/// A binary expression operator will have an operator...
		/// </summary>
		/// <param name="oTokens">The tokens</param>
		/// <param name="lLine">The current line</param>
		/// <param name="lCol">The current column</param>
		/// <returns>The result</returns>
		public ParseResult Parse(ArrayList oTokens, int lLine, ref int lCol)
		{
			// oTokens holds one ArrayList of Token per line. Exactly one token, the operator, is
			// consumed, and the operands are attached later in BuildExpression.
			ArrayList colTokens = (ArrayList)oTokens[lLine];
			m_oToken = (Token)colTokens[lCol];
			++lCol;
			return new ParseResult();
		}

		#endregion Methods

		/// <summary>
		/// Get the binary expression precedance.
		/// </summary>
		/// <value>The binary operator precedance.</value>
		public EExpressionBuilderPrecedence.Enum Precedence
		{
			get
			{
				// Any operator not listed keeps FUNCTION_CALL. The match is lower-cased, so "AND"
				// and "Mod" resolve the same as "and" and "mod".
				EExpressionBuilderPrecedence.Enum enumRval = EExpressionBuilderPrecedence.Enum.FUNCTION_CALL;
				switch (m_oToken.Value.ToString().ToLower()) {
					case "^":
						enumRval = EExpressionBuilderPrecedence.Enum.POWER;
						break;
					case "*":
						enumRval = EExpressionBuilderPrecedence.Enum.MULTIPLY;
						break;
					case "/":
						enumRval = EExpressionBuilderPrecedence.Enum.MULTIPLY;
						break;
					case "mod":
						enumRval = EExpressionBuilderPrecedence.Enum.MULTIPLY;
						break;
					case "+":
						enumRval = EExpressionBuilderPrecedence.Enum.ADD;
						break;
					case "-":
						enumRval = EExpressionBuilderPrecedence.Enum.ADD;
						break;
					case "&":
						enumRval = EExpressionBuilderPrecedence.Enum.ADD;
						break;
					case "<":
						enumRval = EExpressionBuilderPrecedence.Enum.LESS_THAN;
						break;
					case "<=":
						enumRval = EExpressionBuilderPrecedence.Enum.LESS_THAN;
						break;
					case ">":
						enumRval = EExpressionBuilderPrecedence.Enum.LESS_THAN;
						break;
					case ">=":
						enumRval = EExpressionBuilderPrecedence.Enum.LESS_THAN;
						break;
					case "=":
						enumRval = EExpressionBuilderPrecedence.Enum.EQUAL;
						break;
					case "<>":
						enumRval = EExpressionBuilderPrecedence.Enum.EQUAL;
						break;
					case "and":
						enumRval = EExpressionBuilderPrecedence.Enum.AND;
						break;
					case "or":
						enumRval = EExpressionBuilderPrecedence.Enum.OR;
						break;
				}
				return enumRval;
			}
		}

		#region Methods from IILExpression

		Token IILExpression.Token
		{
			get {return m_oToken;}
		}

		EIlType.Enum IILExpression.ILType
		{
			get {return m_enumType;}
			// Routed through the public ILType so both views share m_enumType.
			set {ILType = value;}
		}

		#endregion Methods

		/// <summary>
		/// Gets or sets the ILType.
		/// </summary>
		public EIlType.Enum ILType
		{
			get {return m_enumType;}
			set {m_enumType = value;}
		}

		/// <summary>
		/// Gets the left expression
		/// </summary>
		public IILExpression LeftExpression
		{
			get {return m_oLExpression;}
		}

		/// <summary>
		/// Gets the right expression
		/// </summary>
		public IILExpression RightExpression
		{
			get {return m_oRExpression;}
		}

		/// <summary>
		/// Gets the token for this expression
		/// </summary>
		public Token Token
		{
			get {return m_oToken;}
		}

		/// <summary>
		/// Build the expression.
		/// </summary>
		/// <param name="oWorkingExpression">The working expression.</param>
		/// <returns>The parse result.</returns>
		public ParseResult BuildExpression(ILWorkingExpression oWorkingExpression)
		{
			ParseResult oRval = new ParseResult();

			// The right operand is the most recently added, so it is removed first. For "a - b"
			// the first removal yields b, and the second yields a.
			m_oRExpression = oWorkingExpression.RemovePrevious();
			m_oLExpression = oWorkingExpression.RemovePrevious();

			// A missing left operand reports PE_BINARY_OPERATOR_REQUIRES_EXPRESSIONS at the
			// operator's line and column, spanning the operator text.
			if (m_oLExpression == null)
			{
				oRval.Error = ParseResult.ENUM_PARSE_ERROR.PE_BINARY_OPERATOR_REQUIRES_EXPRESSIONS;
				oRval.Line = m_oToken.Line;
				oRval.Column = m_oToken.Column;
				oRval.Length = m_oToken.Value.Length;
				oRval.Value = m_oToken.Value;
			}

			return oRval;
		}
	}
}
