using System;
using System.Collections;
using System.Text;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// This class takes IIL and writes it out as the equivalent Perl format
    /// </summary>
    public class PerlWriter
    {
        #region public methods

        /// <summary>
        /// ILtoPerl converts IIL to Perl code
        /// </summary>
        /// <param name="oIL">object containing IIL</param>
        /// <returns>the Perl equivalent code</returns>
        public string ILtoPerl(ArrayList oIL)
        {
            ILUnverifiedBlock oILUnverifiedBlock = null;
            ILExpression oILExpression = null;

            // empty perl tag by default
            StringBuilder strbPerlCode = new StringBuilder();

            for (int nILItem = 0; nILItem < oIL.Count; ++nILItem)
            {
                // Each item after the first gets a preceding newline, so the output has no
                // trailing newline. An empty list yields an empty string.
                if (nILItem > 0)
                {
                    // new-line character after each line of Perl code
                    strbPerlCode.Append("\n");
                }

                // Items are dispatched on the exact runtime type name, so subclasses of these
                // types are skipped and produce no Perl.
                if (oIL[nILItem].GetType().Name == "ILUnverifiedBlock")
                {
                    oILUnverifiedBlock = (ILUnverifiedBlock)oIL[nILItem];

                    // Unverified blocks are copied as written, except that typographic quotes are
                    // turned into plain ones so Perl can parse them.
                    strbPerlCode.Append(ReplaceSlantedQuotes(oILUnverifiedBlock.Token.Value));
                }

                // only create Perl for top-level ILExpression objects
                else if (oIL[nILItem].GetType().Name == "ILExpression")
                {
                    oILExpression = (ILExpression)oIL[nILItem];

                    // IILasPerl is a recursive method
                    strbPerlCode.Append(IILasPerl(oILExpression.GetIILExpression())
                        + ";");
                }

            }

            return strbPerlCode.ToString();
        }

        /// <summary>
        /// ReplaceSlantedQuotes replaces typographic quotes with plain quotes
        /// </summary>
        /// <param name="strValue">the text to convert</param>
        /// <returns>the text with plain quotes</returns>
        public static string ReplaceSlantedQuotes(string strValue)
        {
            // Only the four curly quote characters are mapped: double quotes to " and single
            // quotes to '.
            return strValue.Replace("\u201C", "\"").Replace("\u201D", "\"").Replace("\u2018", "'").Replace("\u2019", "'");
        }

        #endregion

        #region private methods

        /// <summary>
        /// IILasPerl converts an IIL Expression to Perl code
        /// </summary>
        /// <param name="oIILExpression">the IIL ILExpression interface</param>
        /// <returns>the Perl equivalent to the IIL expression</returns>
        private string IILasPerl(IILExpression oIILExpression)
        {
            // An expression of any type not matched below produces an empty string in the Perl
            // output.
            string strResult = "";

            if (oIILExpression.GetType().Name == "ILNumber")
            {
                strResult = oIILExpression.Token.Value;

                // remove prefixed zeros (so not intepreted as Octal by Perl)
                while ((strResult[0].ToString() == "0")
                    && (strResult.Length > 1))
                {
                    strResult = strResult.Substring(1);
                }

                // convert a . to a 0 so that it is interpreted as 0.00
                if (strResult == ".")
                {
                    strResult = "0";
                }

            }
            else if (oIILExpression.GetType().Name == "ILString")
            {
                // escape backslashes and single quotes for a Perl single-quoted string
                strResult = oIILExpression.Token.Value.Replace("\\", "\\\\");
                strResult = "'" + strResult.Replace("'", "\\'") + "'";
            }
            else if (oIILExpression.GetType().Name == "ILSymbol")
            {
                // Number and string symbols are read through VALUE with the symbol name as a
                // double-quoted argument. Any other symbol type is emitted as its name in double
                // quotes.
                if (oIILExpression.ILType == EIlType.Enum.NUMBER_TYPE)
                {
                    strResult = "VALUE(\"" + oIILExpression.Token.Value + "\")";
                }
                else if (oIILExpression.ILType == EIlType.Enum.STRING_TYPE)
                {
                    strResult = "VALUE(\"" + oIILExpression.Token.Value + "\")";
                }
                else
                {

                    // The symbol name is inserted into a double-quoted Perl string without
                    // escaping.
                    strResult = "\"" + oIILExpression.Token.Value + "\"";
                }
            }
            else if (oIILExpression.GetType().Name == "ILFunctionCall")
            {
                strResult = ILFunctionCallToPerl((ILFunctionCall)oIILExpression);
            }
            else if (oIILExpression.GetType().Name == "ILBinaryExpression")
            {
                strResult = ILBinaryExpressionToPerl((ILBinaryExpression)oIILExpression);
            }
            else if (oIILExpression.GetType().Name == "ILUnaryExpression")
            {
                strResult = ILUnaryExpressionToPerl((ILUnaryExpression)oIILExpression);
            }

            return strResult;
        }

        /// <summary>
        /// ILBinaryExpressionToPerl converts an ILBinaryExpression to Perl code
        /// </summary>
        /// <param name="oILBinaryExpression">the IIL binary expression</param>
        /// <returns>the Perl equivalent to the IIL binary expression</returns>
        private string ILBinaryExpressionToPerl(ILBinaryExpression oILBinaryExpression)
        {
            string strOperator = "";
            bool blnUC = false;

            string strLeftSide = IILasPerl(oILBinaryExpression.LeftExpression);

            string strToken = oILBinaryExpression.Token.Value;
            // Only the left operand's type chooses between Perl string and numeric comparison
            // operators; the checker requires both sides to have the same type.
            bool blnLeftIsString = oILBinaryExpression.LeftExpression.ILType == EIlType.Enum.STRING_TYPE;

            // The script's caret is exponentiation, which Perl writes as **.
            if (strToken == "^")
            {
                strOperator = "**";
            }
            else if (strToken == "*")
            {
                strOperator = "*";
            }
            else if (strToken == "/")
            {
                strOperator = "/";
            }
            else if (string.Compare(strToken, "mod", true) == 0)
            {
                strOperator = "%";
            }
            else if (strToken == "+")
            {
                strOperator = "+";
            }
            else if (strToken == "-")
            {
                strOperator = "-";
            }
            else if (strToken == "<")
            {
                if (blnLeftIsString)
                {
                    // lt
                    strOperator = "lt";
                    blnUC = true;
                }
                else
                {
                    // <
                    strOperator = "<";
                }
            }
            else if (strToken == ">")
            {
                if (blnLeftIsString)
                {
                    // gt
                    strOperator = "gt";
                    blnUC = true;
                }
                else
                {
                    // >
                    strOperator = ">";
                }
            }
            else if (strToken == "<=")
            {
                if (blnLeftIsString)
                {
                    // le
                    strOperator = "le";
                    blnUC = true;
                }
                else
                {
                    // <=
                    strOperator = "<=";
                }
            }
            else if (strToken == ">=")
            {
                if (blnLeftIsString)
                {
                    // ge
                    strOperator = "ge";
                    blnUC = true;
                }
                else
                {
                    // >=
                    strOperator = ">=";
                }
            }
            else if (strToken == "=")
            {
                if (blnLeftIsString)
                {
                    // eq
                    strOperator = "eq";
                    blnUC = true;
                }
                else
                {
                    // ==
                    strOperator = "==";
                }
            }
            else if (strToken == "<>")
            {
                if (blnLeftIsString)
                {
                    // ne
                    strOperator = "ne";
                    blnUC = true;
                }
                else
                {
                    // !=
                    strOperator = "!=";
                }
            }
            else if (strToken == "&")
            {
                // The script's & joins strings, which is Perl's dot operator.
                strOperator = ".";
            }
            else if (string.Compare(strToken, "and", true) == 0)
            {
                strOperator = "&&";
            }
            else if (string.Compare(strToken, "or", true) == 0)
            {
                strOperator = "||";
            }

            // The right side is converted after the operator is chosen. Conversion has no side
            // effects, so this order does not change the output.
            string strRightSide = IILasPerl(oILBinaryExpression.RightExpression);

            // String comparisons wrap both sides in uc, so they ignore case. For example, "abc" =
            // "ABC" becomes (uc('abc')) eq (uc('ABC')), which is true.
            if (blnUC)
            {
                // convert to upper-case
                strLeftSide = "(uc(" + strLeftSide + "))";
                strRightSide = "(uc(" + strRightSide + "))";
            }

            // Every binary expression is fully parenthesized, so Perl precedence never reorders
            // the tree built by the parser.
            return "(" + strLeftSide + strOperator + strRightSide + ")";
        }

        /// <summary>
        /// ILFunctionCallToPerl converts an ILFunctionCall to Perl code
        /// </summary>
        /// <param name="oILFunctionCall">the IIL function call</param>
        /// <returns>the Perl equivalent to the IIL function call</returns>
        private string ILFunctionCallToPerl(ILFunctionCall oILFunctionCall)
        {
            string strFunctionName = oILFunctionCall.Token.Value;

            // Only these script function names are mapped to Perl built-ins, matched ignoring
            // case. Any other name is emitted unchanged as a Perl function call.
            if (string.Compare(strFunctionName, "SYSTEMTIME", true) == 0)
            {
                //System time stamp
                strFunctionName = "time";
            }
            else if (string.Compare(strFunctionName, "LN", true) == 0)
            {
                //natural logarithm
                strFunctionName = "log";
            }
            else if (string.Compare(strFunctionName, "SQRT", true) == 0)
            {
                strFunctionName = "sqrt";
            }
            else if (string.Compare(strFunctionName, "ABS", true) == 0)
            {
                strFunctionName = "abs";
            }
            else if (string.Compare(strFunctionName, "EXP", true) == 0)
            {
                strFunctionName = "exp";
            }
            else if (string.Compare(strFunctionName, "LENGTH", true) == 0)
            {
                strFunctionName = "length";
            }
            else if (string.Compare(strFunctionName, "TOUPPER", true) == 0)
            {
                strFunctionName = "uc";
            }
            else if (string.Compare(strFunctionName, "TOLOWER", true) == 0)
            {
                strFunctionName = "lc";
            }

            StringBuilder strbPerlFunctionCall = new StringBuilder();

            strbPerlFunctionCall.Append(strFunctionName + "(");

            // go through each of the arguments of the ILFunctionCall
            for (int nArg = 0; nArg < oILFunctionCall.NumArgs; ++nArg)
            {
                if (nArg > 0)
                {
                    strbPerlFunctionCall.Append(",");
                }

                strbPerlFunctionCall.Append(IILasPerl(oILFunctionCall.GetArgument(nArg)));
            }

            strbPerlFunctionCall.Append(")");

            return strbPerlFunctionCall.ToString();
        }

        /// <summary>
        /// ILUnaryExpressionToPerl converts an ILUnaryExpression to Perl code
        /// </summary>
        /// <param name="oILUnaryExpression">the IIL unary expression</param>
        /// <returns>the Perl equivalent to the IIL unary expression</returns>
        private string ILUnaryExpressionToPerl(ILUnaryExpression oILUnaryExpression)
        {
            // open up the expression so that evaluation is first
            string strResult = "(";

            // specify the negation character for "not"
            if (string.Compare(oILUnaryExpression.Token.Value, "not", true) == 0)
            {
                strResult = strResult + "!";
            }
            else if (oILUnaryExpression.Token.Value == "-")
            {
                // minus sign
                strResult = strResult + "-";
            }

            strResult = strResult + IILasPerl(oILUnaryExpression.Expression)
                + ")";

            return strResult;

        }


        #endregion
    }
}
