/*
 * Splits a script into rows of tokens, one row per line, by scanning each line character by
 * character and handing off to the string, number, operator or symbol scanner. Each scanner moves
 * a shared column index passed by ref. Symbols that name a number constant in the constant table
 * become number tokens carrying the constant's value. Lines inside a Begin Unverified Perl block
 * are kept as raw text instead of being lexed. Errors are written into the shared m_oErrResult,
 * which the main loop checks after every token; Tokens stays null until Tokenize has run.
 */
using System.Text;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Line-oriented tokenizer: each row of Tokens is an ArrayList holding one source line's
    /// tokens, and a Perl block is stored one row per raw line.
    /// </summary>
    public class Tokenizer
    {
        #region Member Data
        /// <summary>
        /// Matched with case ignored against whole symbol tokens by IsBeginUnverified and
        /// IsEndUnverified.
        /// </summary>
        private const string m_strBegin = "Begin";
        private const char m_cComment = '\'';
        private const char m_cDecimal = '.';
        private const string m_strEnd = "End";
        private const string m_strPerl = "Perl";
        private const char m_cQuote = '\"';
        private const string m_strUnverified = "Unverified";

        /// <summary>
        /// Each element is an ArrayList of Token for one kept line. Every Tokenize call replaces
        /// this list, so rows from an earlier script are dropped.
        /// </summary>
        private System.Collections.ArrayList m_oTokens;
        /// <summary>
        /// Shared error slot: TokenizeString and the invalid-character branch write into it, and
        /// Tokenize tests its Failed flag after each token.
        /// </summary>
        internal ParseResult m_oErrResult;

        #endregion Member Data

        #region Properties
        public System.Collections.ArrayList Tokens
        {
            get
            {
                return m_oTokens;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// On the first failure outside a Perl block this returns m_oErrResult, and Tokens keeps
        /// only the rows finished before the failing line; otherwise it returns a fresh
        /// ParseResult. Example: "x = 1\r\n' note\r\n" splits into "x = 1", "' note" and "". That
        /// gives the row [x, =, 1], and no rows for the comment line or the empty last line.
        /// </summary>
        public ParseResult Tokenize(string strScript,  SymbolTables oSymbolTables)
        {
            Token oToken = null;
            int iLineIndex = 0;
            int iColumnIndex = 0;
            System.Collections.ArrayList oArrTokens = null;
            ConstantSymbol oSymbol = null;
            System.Collections.Hashtable oConstantTable = null;

            // oSymbolTables is dereferenced straight away, so a null argument throws before any
            // scanning.
            oConstantTable = oSymbolTables.ConstantSymbolTable;

            ResetErrorInfo();
            bool bBeginUnverified = false;
            m_oTokens = new System.Collections.ArrayList();

            // Lines are split only on "\r\n"; a bare "\n" stays inside a line and reaches the
            // invalid-character branch.
            string[] delimiters = new string[] { "\r\n" };

            string[] rgstrLines = strScript.Split(delimiters, System.StringSplitOptions.None);

            for (iLineIndex = 0; iLineIndex < rgstrLines.Length; iLineIndex++)
            {
                oArrTokens = new System.Collections.ArrayList();
                iColumnIndex = 0;
                // Each scanner moves iColumnIndex past the characters it used, and the whitespace
                // branch steps over one character, so the loop moves forward on every pass that
                // keeps a token.
                while (iColumnIndex < rgstrLines[iLineIndex].Length)
                {

                    //Skip white spaces

                    if (rgstrLines[iLineIndex][iColumnIndex] == '\t' ||
                        rgstrLines[iLineIndex][iColumnIndex] == ' ')
                    {
                        iColumnIndex++;
                        continue;
                    }

                    // The scanner starts at the opening quote; an unterminated string sets an
                    // error that the Failed check below acts on.
                    if (rgstrLines[iLineIndex][iColumnIndex] == '"')
                    {
                        oToken = TokenizeString(rgstrLines[iLineIndex],
                                                    iLineIndex,
                                                    ref iColumnIndex);
                        oArrTokens.Add(oToken);
                    }

                    else if (char.IsDigit(rgstrLines[iLineIndex][iColumnIndex]) ||
                            rgstrLines[iLineIndex][iColumnIndex] == '.')
                    {
                        //Tokenize a number
                        oToken = TokenizeNumber(rgstrLines[iLineIndex],
                                                    iLineIndex,
                                                    ref iColumnIndex);
                        // A leading '.' also comes here, so ".5" is the number ".5" and a lone "."
                        // becomes a number token whose value is just "."; no numeric conversion
                        // happens in this class.
                        oArrTokens.Add(oToken);

                    }
                    else if (IsOperator(rgstrLines[iLineIndex][iColumnIndex].ToString()))
                    {
                        // Only single characters are tested to get here, so word operators never
                        // take this path; they arrive through the letter branch below.
                        oToken = TokenizeOperator(rgstrLines[iLineIndex],
                                                    iLineIndex,
                                                    ref iColumnIndex);
                        oArrTokens.Add(oToken);
                    }
                    else if (char.IsLetter(rgstrLines[iLineIndex][iColumnIndex]))
                    {
                        // A symbol has to start with a letter; an underscore or digit cannot start
                        // one.
                        oToken = TokenizeSymbol(rgstrLines[iLineIndex],
                                                    iLineIndex,
                                                    ref iColumnIndex);

                        // Only number-typed constants are replaced; other constants stay SYMBOL
                        // tokens holding the name. Example: if "PI" maps to a NUMBER_TYPE constant
                        // whose value is "3.14", the token keeps its position but becomes NUMBER
                        // "3.14".
                        if (oConstantTable.ContainsKey(oToken.Value))
                        {
                            oSymbol = (ConstantSymbol)oConstantTable[oToken.Value];
                            if (oSymbol.ILType == EIlType.Enum.NUMBER_TYPE)
                            {
                                oToken.TokenType = ETokenType.Enum.NUMBER;
                                oToken.Value = oSymbol.Value;
                            }
                        }

                        // Operator words such as and, or, not and mod come in as letters and are
                        // retyped here after scanning.
                        if (IsOperator(oToken.Value))
                        {
                            oToken.TokenType = ETokenType.Enum.OPERATOR;
                        }

                        oArrTokens.Add(oToken);
                    }
                    else if (rgstrLines[iLineIndex][iColumnIndex] == '\'')
                    {
                        // Everything from the quote to the end of the line is ignored.
                        break; // Skip comment line
                    }
                    else
                    {
                        // Characters such as '$', '#' or a lone '\n' end up here. The column is
                        // zero-based and the column index is not advanced.
                        m_oErrResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_INVALID_CHARACTER;
                        // Error lines are reported one-based, whereas the token lines stored here
                        // are zero-based.
                        m_oErrResult.Line = iLineIndex + 1;
                        m_oErrResult.Column = iColumnIndex;
                        m_oErrResult.Length = 1;
                        m_oErrResult.Value = rgstrLines[iLineIndex][iColumnIndex].ToString();
                    }

                    // Inside a Perl block lexing errors are thrown away, because those lines are
                    // stored as raw text anyway.
                    if (m_oErrResult.Failed)
                    {
                        if (bBeginUnverified == false)
                        {
                            // Any earlier tokens on this line are thrown away with the return.
                            return m_oErrResult;
                        }
                        else
                        {
                            ResetErrorInfo();
                            // Breaking out drops the rest of the line, but the partial row is
                            // still tested below. So "End Unverified $" lexes as [End, Unverified]
                            // and still closes the block.
                            break;
                        }
                    }
                }


                // The begin and end marker lines are used up here and never added to Tokens.
                if (bBeginUnverified == false)
                {
                    // An empty row from a blank or comment-only line is never counted as a begin
                    // marker, because the marker check needs exactly three tokens.
                    if ((IsBeginUnverified(oArrTokens)))
                    {
                        bBeginUnverified = true;
                    }
                    else
                    {
                        // Blank and comment-only lines add no row, so row indices stop matching
                        // source lines; each Token carries its own line number.
                        if (oArrTokens.Count > 0)
                        {
                            m_oTokens.Add(oArrTokens);
                        }
                    }
                }
                else if (bBeginUnverified == true)
                {
                    // The end marker has to lex to exactly the two symbols End and Unverified. A
                    // trailing comment adds no token, so it still matches; any other extra token
                    // keeps the line as Perl text.
                    if (IsEndUnverified(oArrTokens))
                    {
                        bBeginUnverified = false;
                    }
                    else
                    {
                        // Add tokens
                        oToken = new Token();
                        // Raw Perl lines take a one-based line number, unlike the lexed lines.
                        oToken.Initialize(ETokenType.Enum.UNVERIFIED_PERL,
                                           iLineIndex + 1,
                                           rgstrLines[iLineIndex].Length > 0 ? 1 : 0);
                        // The value is the whole untrimmed line, leading whitespace and rejected
                        // characters included. Blank lines inside the block still get a row, and
                        // their column is 0 instead of 1.
                        oToken.Value = rgstrLines[iLineIndex];
                        // A new list replaces the lexed tokens of this line, so the row holds only
                        // the raw-text token.
                        oArrTokens = new System.Collections.ArrayList();
                        oArrTokens.Add(oToken);
                        m_oTokens.Add(oArrTokens);
                    }
                }
            }

            if (bBeginUnverified == true)
            {
                // Reached when the lines run out while still inside a Perl block, including a
                // script whose last line is the begin marker.
                m_oErrResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_BEGIN_UNVERIFIED_WITHOUT_END;
                // iLineIndex equals the number of lines here, so the error points just past the
                // end of the script.
                m_oErrResult.Line = iLineIndex;
                m_oErrResult.Column = 0;
                m_oErrResult.Length = 0;

                return m_oErrResult;
            }

            // A new instance is returned, not m_oErrResult, so success never hands back the shared
            // error slot.
            return new ParseResult();
        }
        #endregion Methods

        #region Constructor
        /// <summary>
        /// Tokens is left null until the first Tokenize call fills it.
        /// </summary>
        public Tokenizer()
        {
            m_oTokens = null;
            ResetErrorInfo();
        }
        #endregion Constructor

        #region Helper Methods
        /// <summary>
        /// strChar must be non-empty, and only its first character is looked at.
        /// </summary>
        bool IsAlpha(string strChar)
        {
            return System.Char.IsLetter(strChar[0]);
        }

        /// <summary>
        /// True only for a line made of exactly the three words Begin Unverified Perl, in any case;
        /// a comment after them makes it false.
        /// </summary>
        private bool IsBeginUnverified(System.Collections.ArrayList oTokens)
        {
            Token oToken = null;
            bool bValid = false;

            // The ignore-case comparison uses the current culture; the count check means any
            // fourth token, such as "Begin Unverified Perl x", is not a marker.
            if (oTokens.Count == 3)
            {
                oToken = (Token)oTokens[0];
                if (oToken.TokenType == ETokenType.Enum.SYMBOL &&
                    string.Compare(oToken.Value, m_strBegin, true) == 0)
                {
                    oToken = (Token)oTokens[1];
                    if (oToken.TokenType == ETokenType.Enum.SYMBOL &&
                        string.Compare(oToken.Value, m_strUnverified, true) == 0)
                    {
                        oToken = (Token)oTokens[2];
                        if (oToken.TokenType == ETokenType.Enum.SYMBOL &&
                             string.Compare(oToken.Value, m_strPerl, true) == 0)
                        {
                            bValid = true;
                        }
                    }
                }
            }
            return bValid;
        }

        /// <summary>
        /// Needs exactly two SYMBOL tokens, End and Unverified in any case; a constant or operator
        /// word in either place fails the type check.
        /// </summary>
        private bool IsEndUnverified(System.Collections.ArrayList oTokens)
        {
            Token oToken = null;
            bool bValid = false;

            if (oTokens.Count == 2)
            {
                oToken = (Token)oTokens[0];
                if (oToken.TokenType == ETokenType.Enum.SYMBOL &&
                    string.Compare(oToken.Value, m_strEnd, true) == 0)
                {
                    oToken = (Token)oTokens[1];
                    if (oToken.TokenType == ETokenType.Enum.SYMBOL &&
                        string.Compare(oToken.Value, m_strUnverified, true) == 0)
                    {
                        bValid = true;
                    }
                }

            }
            return bValid;
        }

        /// <summary>
        /// Called both with single characters and with grown prefixes, which is how
        /// TokenizeOperator finds &lt;=, &gt;= and &lt;&gt;.
        /// </summary>
        bool IsOperator(string strOp)
        {
            // Lower-casing lets "AND", "Or" and "Mod" count as operators. The comma is listed too,
            // so argument separators come out as OPERATOR tokens.
            switch (strOp.ToLower())
            {
                case "+":
                case "-":
                case "*":
                case "/":
                case "^":
                case "(":
                case ")":
                case "<":
                case ">":
                case "=":
                case "<=":
                case ">=":
                case "<>":
                case "&":
                case "and":
                case "or":
                case "not":
                case "mod":
                case ",":
                    return true;
            }

            return false;
        }

        private void ResetErrorInfo()
        {
            // A new object is assigned instead of clearing fields, so an error result already
            // returned by Tokenize is not changed by later runs.
            this.m_oErrResult = new ParseResult();
        }
        #endregion Helper Methods

        #region Tokenizer Methods
        /// <summary>
        /// Reads digits with at most one decimal point; a second point ends the number and is left
        /// for the main loop, which starts a new number there. Example: "1.2.3" gives "1.2" then
        /// ".3", and "1e5" gives the number "1" then the symbol "e5". Signs are not read here; '-'
        /// is an operator.
        /// </summary>
        private Token TokenizeNumber(string strLine, int lLine, ref int lCol)
        {
            char cChar;
            System.Text.StringBuilder oStrValue = new System.Text.StringBuilder();
            bool bDecimalExists = false;
            Token oToken = new Token();

            // The token records the zero-based line and the column of its first character.
            oToken.Initialize(ETokenType.Enum.NUMBER, lLine, lCol);

            while (lCol < strLine.Length)
            {
                cChar = strLine[lCol];

                if (char.IsDigit(cChar))
                {
                    oStrValue.Append(cChar);
                }
                else if (cChar == '.')
                {
                    if (bDecimalExists == true)
                    {
                        break;
                    }
                    else
                    {
                        bDecimalExists = true;
                        oStrValue.Append(cChar);
                    }
                }
                else
                {
                    break;
                }

                lCol++;
            }

            oToken.Value = oStrValue.ToString();
            return oToken;
        }

        /// <summary>
        /// Greedy: keeps appending while the longer string is still a known operator, so "&lt;=" is
        /// one token and "=&lt;" is two.
        /// </summary>
        private Token TokenizeOperator(string strLine, int lLine, ref int lCol)
        {
            // The first character is taken without checking, because the caller has already tested
            // it. Example: "<>=" grows to "<>", fails on "<>=", and leaves "=" for the next token.
            // "==" gives two "=" tokens because "==" is not in the operator list.
            Token oToken = new Token();

            oToken.Initialize(ETokenType.Enum.OPERATOR, lLine, lCol);

            System.Text.StringBuilder oStrValue = new System.Text.StringBuilder();

            oStrValue.Append(strLine[lCol]);
            lCol++;

            while (lCol < strLine.Length)
            {
                if (IsOperator(oStrValue.ToString() + strLine[lCol]))
                {
                    oStrValue.Append(strLine[lCol]);
                    lCol++;
                }
                else
                {
                    break;
                }
            }

            oToken.Value = oStrValue.ToString();
            return oToken;
        }

        /// <summary>
        /// The token's value leaves out the surrounding quotes, and each doubled quote inside
        /// becomes one quote. Example: the line "say ""hi""" gives the value say "hi", and the
        /// closing quote is used up.
        /// </summary>
        private Token TokenizeString(string strLine, int lLine, ref int lCol)
        {
            char cChar;
            Token oToken = new Token();
            oToken.Initialize(ETokenType.Enum.STRING, lLine, lCol);
            lCol++;

            System.Text.StringBuilder oStrValue = new System.Text.StringBuilder();
            bool bFound = false;

            while (lCol < strLine.Length)
            {
                cChar = strLine[lCol];
                if (cChar == '\"')
                {
                    if (lCol + 1 < strLine.Length)
                    {
                        if (strLine[lCol + 1] == '\"')
                        {
                            // Steps over the first of two doubled quotes; the second is then
                            // appended below as a literal.
                            lCol++;
                        }
                        else
                        {
                            bFound = true;
                            lCol++;
                            break;
                        }
                    }
                    else
                    {
                        bFound = true;
                        lCol++;
                        break;
                    }
                }
                oStrValue.Append(cChar);
                lCol++;
            }

            // An unterminated string still returns a token holding the rest of the line, with the
            // error recorded in m_oErrResult.
            if (!bFound)
            {
                m_oErrResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_MISMATCHED_QUOTES;
                // The error line is one-based and the column is the zero-based position of the
                // opening quote; unlike the invalid-character error, no Value is set.
                m_oErrResult.Column = oToken.Column;
                m_oErrResult.Line = oToken.Line + 1;
                m_oErrResult.Length = 1;
            }

            oToken.Value = oStrValue.ToString();
            return oToken;
        }

        /// <summary>
        /// The caller has already checked that the first character is a letter. The value keeps its
        /// original case, since the marker and operator checks ignore case themselves.
        /// </summary>
        private Token TokenizeSymbol(string strLine, int lLine, ref int lCol)
        {
            string strChar = "";
            Token oToken = new Token();

            oToken.Initialize(ETokenType.Enum.SYMBOL, lLine, lCol);

            System.Text.StringBuilder oStrValue = new System.Text.StringBuilder();

            while (lCol < strLine.Length)
            {
                strChar = strLine[lCol].ToString();
                // Digits are accepted through IsDouble on a single character, so names like "Q12"
                // stay whole; dots end the symbol.
                if (IsAlpha(strChar) ||
                  NumericHelpers.IsDouble(strChar, false) ||
                  (strChar == "_"))
                {
                    oStrValue.Append(strChar);
                    lCol++;
                }
                else
                {
                    break;
                }
            }

            oToken.Value = oStrValue.ToString();
            return oToken;
        }

        #endregion Tokenizer Methods
    }
}
