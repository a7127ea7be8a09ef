/*
 * Turns script text into a lazily produced sequence of tokens, each with a 0-based line and
 * column. Tokenize walks the text and picks a handler from the current character: whitespace,
 * number, word operator, unverified-perl block, symbol, string, comment or punctuation. It then
 * moves its position past what the handler consumed, either through the handler's position
 * references or by the length of the token's Value. Errors are not thrown: they are yielded as
 * tokens whose Result carries the error. A symbol that names a numeric constant in the symbol
 * tables is yielded as a number.
 */
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CalvaVelLexer
    {
        /// <summary>
        /// Opening marker of a raw block: the three words may be separated by any whitespace,
        /// including line breaks, and case is ignored, so "BEGIN Unverified   Perl" also opens a
        /// block.
        /// </summary>
        private static readonly Regex RegexBeginUnv = new Regex(@"\bbegin\s+unverified\s+perl\b", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        /// <summary>
        /// Closing marker; HandleUnverifiedPerl takes the first match after the opening marker, so
        /// a block ends at the first occurrence of this phrase.
        /// </summary>
        private static readonly Regex RegexEndUnv = new Regex(@"\bend\s+unverified\b", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        /// <summary>
        /// Word operators; the trailing \b stops "or" from matching the start of a longer word such
        /// as "order".
        /// </summary>
        private static readonly Regex RegexOperator = new Regex(@"\b(?>and|or|mod|not|xor)\b", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        /// <summary>
        /// Lexer output: position, text, operator precedence, token type, and a Result that records
        /// any lexing error; a token holding an error may have a null Value.
        /// </summary>
        public class CalvaVelToken
        {
            internal int Line;
            internal int Column;
            internal string Value;
            /// <summary>
            /// Only operators get a distinct level; numbers, symbols, strings and perl blocks are
            /// given LOWEST_PRECEDENCE.
            /// </summary>
            internal EExpressionBuilderPrecedence.Enum Precedence;
            internal ETokenType.Enum Type;
            /// <summary>
            /// Every handler creates this, so Parse can read Result.Succeeded on any yielded token;
            /// errors are recorded here rather than thrown.
            /// </summary>
            internal ParseResult Result;
            public override string ToString()
            {
                return "CLexer.CToken(" + string.Join(",", Line, Column, Value, Precedence.ToString(), Type.ToString(), Result.ToString()) + ")";
            }
            /// <summary>
            /// Builds a new parser-facing Token with type, position and text only; Precedence and
            /// Result are not copied.
            /// </summary>
            internal Token AsToken
            {
                get
                {
                    Token oToken = new Token();
                    oToken.Initialize(Type, Line, Column);
                    oToken.Value = Value;
                    return oToken;
                }
            }
        }

        /// <summary>
        /// An iterator, so nothing is scanned until the caller enumerates, and a caller that stops
        /// at an error token leaves the rest of the text unread.
        /// </summary>
        internal IEnumerable<CalvaVelToken> Tokenize(string strCode, SymbolTables oSymbolTables)
        {
            CalvaVelToken token = new CalvaVelToken();
            int iLine = 0;
            int iCol = 0;

            // Each branch leaves iPos on the last character it consumed, because the loop
            // increment then steps to the next one; for "12+3", HandleDigit returns "12", iPos
            // becomes 0+2-1=1, and the next pass starts at '+'.
            for (int iPos = 0; iPos < strCode.Length; iPos++)
            {
                // Set only by branches that produce a token; whitespace and comments leave it
                // false and yield nothing.
                bool bReturn = false;

                if (Char.IsWhiteSpace(strCode[iPos]))
                {
                    HandleWhiteSpace(strCode, ref iPos, ref iLine, ref iCol);
                    continue;
                }
                else if (Char.IsDigit(strCode[iPos]) || (strCode[iPos] == '.' && strCode.Length > iPos + 1 && Char.IsDigit(strCode[iPos + 1])))
                {
                    // A number starts with a digit or with a '.' followed by a digit, so ".5" is a
                    // number, while a lone "." falls through to HandleOperator and is reported as
                    // an invalid character.
                    HandleDigit(strCode, iPos, out token);
                    token.Column = iCol;
                    token.Line = iLine;
                    iCol += token.Value.Length;
                    iPos += token.Value.Length - 1;
                    bReturn = true;
                }
                else
                {
                    // Match searches from iPos onward, so the Index check is what restricts it to
                    // an operator starting exactly here.
                    Match opMatch = RegexOperator.Match(strCode, iPos);
                    if (opMatch.Success && opMatch.Index == iPos)
                    {
                        HandleWordOperator(strCode, iPos, out token);
                        token.Column = iCol;
                        token.Line = iLine;
                        iCol += token.Value.Length;
                        iPos += token.Value.Length - 1;
                        bReturn = true;
                    }

                    else if ((iPos + 5 < strCode.Length) && (strCode.Substring(iPos, 5).ToLower() == "begin"))
                    {
                        // The length test requires at least one character after "begin". When the
                        // full opening marker is not present, bReturn stays false and the word is
                        // lexed as an ordinary symbol, so "beginning" becomes one symbol.
                        HandleUnverifiedPerl(strCode, ref iPos, ref iLine, ref iCol, ref bReturn, ref token);
                        if (!bReturn)
                        {
                            HandleSymbol(strCode, iPos, out token);
                            token.Column = iCol;
                            token.Line = iLine;
                            iCol += token.Value.Length;
                            iPos += token.Value.Length - 1;
                            bReturn = true;
                            CheckConstantSymbol(oSymbolTables, token);
                        }
                    }
                    else if (Char.IsLetter(strCode[iPos]))
                    {
                        // A symbol must start with a letter; '_' and '.' are only accepted after
                        // the first character.
                        HandleSymbol(strCode, iPos, out token);
                        token.Column = iCol;
                        token.Line = iLine;
                        iCol += token.Value.Length;
                        iPos += token.Value.Length - 1;
                        bReturn = true;
                        // Runs after iCol and iPos have been advanced by the name's length, so
                        // replacing Value with a constant's value does not shift the scan
                        // position.
                        CheckConstantSymbol(oSymbolTables, token);
                    }
                    else if (strCode[iPos] == '"')
                    {
                        bReturn = true;
                        // HandleString sets the token's line and column itself and advances iPos
                        // to the closing quote.
                        HandleString(strCode, ref iPos, iLine, ref iCol, out token);
                    }
                    else if (strCode[iPos] == '\'')
                    {
                        // A single quote starts a comment that runs to the end of the line and
                        // produces no token. iPos is left on the last character of the line break
                        // so the next pass starts on the following line; for "' x\r\n" the match
                        // is at 3 with length 2, so iPos moves 3+2-1=4 to the '\n'.
                        Match comment = Regex.Match(strCode.Substring(iPos), "\r?\n");
                        if (comment.Success)
                        {
                            iLine++;
                            iCol = 0;
                            iPos += comment.Index + comment.Length - 1;
                        }
                        else
                        {
                            // The comment runs to the end of the text, which ends the loop.
                            iPos = strCode.Length - 1;
                        }
                    }
                    else
                    {
                        bReturn = true;

                        // Anything else is punctuation or an invalid character; HandleOperator
                        // advances iPos and iCol itself, and only Line is set here.
                        HandleOperator(strCode, ref iPos, iLine, ref iCol, out token);
                        token.Line = iLine;
                    }
                }

                if (bReturn)
                {
                    yield return token;
                }
            }
        }

        /// <summary>
        /// Looks the symbol's text up in the constant table. When it names a constant whose IL type
        /// is NUMBER_TYPE, the token is turned into a NUMBER carrying the constant's value; other
        /// constants leave it a SYMBOL.
        /// </summary>
        private static void CheckConstantSymbol(SymbolTables oSymbolTables, CalvaVelToken token)
        {
            ConstantSymbol oSymbol = (ConstantSymbol)oSymbolTables.ConstantSymbolTable[token.Value];

            if (oSymbol != null)
            {
                EIlType.Enum enumType = oSymbol.ILType;

                if (enumType == EIlType.Enum.NUMBER_TYPE)
                {
                    token.Type = ETokenType.Enum.NUMBER;
                    token.Value = oSymbol.Value;
                }
            }
        }

        /// <summary>
        /// Counts "\r\n" as one line break by also consuming the '\n', and counts a lone '\r' or
        /// '\n' as a break too; any other whitespace character, including a tab, advances the
        /// column by one.
        /// </summary>
        private static void HandleWhiteSpace(string strCode, ref int iPos, ref int iLine, ref int iCol)
        {
            switch (strCode[iPos])
            {
                case '\n':
                    iCol = 0;
                    iLine++;
                    break;
                case '\r':
                    if (iPos + 1 < strCode.Length && strCode[iPos + 1] == '\n')
                    {
                        iCol = 0;
                        iPos++;
                        iLine++;
                    }
                    else
                    {
                        iCol = 0;
                        iLine++;
                    }
                    break;
                default:
                    iCol++;
                    break;
            }
        }

        /// <summary>
        /// Takes the longest run of digits and dots without counting the dots, so "1.2.3" becomes
        /// one NUMBER token; no sign is included, because '-' is lexed as an operator.
        /// </summary>
        private static void HandleDigit(string strCode, int iPos, out CalvaVelToken token)
        {
            int lenPos = iPos + 1;
            while (lenPos < strCode.Length && (char.IsDigit(strCode[lenPos]) || strCode[lenPos] == '.'))
            {
                lenPos++;
            }

            token = new CalvaVelToken
            {
                Precedence = EExpressionBuilderPrecedence.Enum.LOWEST_PRECEDENCE,
                Type = ETokenType.Enum.NUMBER,
                Value = strCode.Substring(iPos, lenPos - iPos),
                Result = new ParseResult()
            };
        }

        /// <summary>
        /// Consumes letters, digits, '_' and '.', so "obj.prop_1" is a single SYMBOL token.
        /// </summary>
        private static void HandleSymbol(string strCode, int iPos, out CalvaVelToken token)
        {
            int lenPos = iPos + 1;
            while (lenPos < strCode.Length && (char.IsLetterOrDigit(strCode[lenPos]) || strCode[lenPos] == '_' || strCode[lenPos] == '.'))
            {
                lenPos++;
            }

            token = new CalvaVelToken
            {
                Precedence = EExpressionBuilderPrecedence.Enum.LOWEST_PRECEDENCE,
                Type = ETokenType.Enum.SYMBOL,
                Value = strCode.Substring(iPos, lenPos - iPos),
                Result = new ParseResult()
            };
        }

        /// <summary>
        /// Reads a double-quoted string starting at the quote at i; Value excludes the surrounding
        /// quotes. For the source "say ""hi""" the doubled quotes each collapse to one, giving
        /// Value say "hi" with i left on the final quote.
        /// </summary>
        private static void HandleString(string strCode, ref int i, int iLine, ref int iCol, out CalvaVelToken token)
        {
            token = new CalvaVelToken
            {
                Column = iCol,
                Line = iLine,
                Precedence = EExpressionBuilderPrecedence.Enum.LOWEST_PRECEDENCE,
                Type = ETokenType.Enum.STRING,
                Result = new ParseResult()
            };

            int currentLength = i + 1;
            StringBuilder sb = new StringBuilder();
            bool bFound = false;

            for (; currentLength < strCode.Length; currentLength++)
            {
                if ((strCode[currentLength] == '"'))
                {
                    if (currentLength + 1 < strCode.Length)
                    {
                        if (strCode[currentLength + 1] == '"')
                        {
                            // A doubled quote stands for one literal quote; the pre-increment
                            // skips past its second half.
                            sb.Append(strCode[++currentLength]);
                        }
                        else
                        {
                            bFound = true;
                            break;
                        }
                    }
                    else
                    {
                        // A quote that is the last character of the text closes the string.
                        bFound = true;
                        break;
                    }
                }
                else
                {
                    sb.Append(strCode[currentLength]);
                }
            }

            if (bFound)
            {
                token.Value = sb.ToString();
                iCol += token.Value.Length + 2;
                // Leaves i on the closing quote so the caller's loop increment moves past it.
                i = currentLength;
            }
            else
            {
                // Unterminated string: Value stays null, i is not moved, and the error is one
                // character wide at the opening quote's position.
                token.Result.Error = ParseResult.ENUM_PARSE_ERROR.PE_MISMATCHED_QUOTES;
                token.Result.Column = iCol;
                token.Result.Line = iLine;
                token.Result.Length = 1;
            }
        }

        /// <summary>
        /// Repeats the match Tokenize already tested and maps each word to a precedence level. mod
        /// shares MULTIPLY with '*' and '/', and not uses NEGATIVE. Value keeps the source casing,
        /// so "AND" stays "AND".
        /// </summary>
        private static void HandleWordOperator(string strCode, int iPos, out CalvaVelToken token)
        {
            Match oMatch = RegexOperator.Match(strCode, iPos);
            token = new CalvaVelToken();

            //and, or, mod
            switch (oMatch.Value.ToLower())
            {
                case "and": 
                    token.Precedence = EExpressionBuilderPrecedence.Enum.AND;
                    break;
                case "or":
                    token.Precedence = EExpressionBuilderPrecedence.Enum.OR;
                    break;
                case "xor":
                    token.Precedence = EExpressionBuilderPrecedence.Enum.XOR;
                    break;
                case "mod":
                    token.Precedence = EExpressionBuilderPrecedence.Enum.MULTIPLY;
                    break;
                case "not":
                    token.Precedence = EExpressionBuilderPrecedence.Enum.NEGATIVE;
                    break;
            }

            token.Type = ETokenType.Enum.OPERATOR;
            token.Result = new ParseResult();
            token.Value = oMatch.Value;
        }

        /// <summary>
        /// Recognises a block running from "begin unverified perl" at i to the first later "end
        /// unverified". On success it yields an UNVERIFIED_PERL token whose Value is the raw text
        /// between the markers, and i moves to the end marker. Without the opening marker it
        /// changes nothing and bFound stays false. A missing end marker produces an error token
        /// instead.
        /// </summary>
        private static void HandleUnverifiedPerl(string strCode, ref int i, ref int iLine, ref int iCol, ref bool bFound, ref CalvaVelToken token)
        {
            Match oMatch = RegexBeginUnv.Match(strCode, i);
            if (oMatch.Success && oMatch.Index == i)
            {

                // First character after the opening marker; for "begin unverified perl x end
                // unverified" at i=0 this is 21, the end marker starts at 24, and Value is " x ",
                // surrounding whitespace included.
                int beginPos = i + oMatch.Length;

                Match oMatchEnd = RegexEndUnv.Match(strCode, beginPos);

                if (oMatchEnd.Success)
                {
                    token = new CalvaVelToken
                    {
                        Line = iLine,
                        Column = iCol,
                        Precedence = EExpressionBuilderPrecedence.Enum.LOWEST_PRECEDENCE,
                        Type = ETokenType.Enum.UNVERIFIED_PERL,
                        Result = new ParseResult(),
                        Value = strCode.Substring(beginPos, oMatchEnd.Index - beginPos)
                    };

                    bFound = true;

                    int endPos = oMatchEnd.Index + oMatchEnd.Length;

                    var lines = Regex.Split(strCode.Substring(i, endPos - i), "\r?\n");
                    iLine += lines.Length;
                    iCol = lines[lines.Length - 1].Length;

                    // Leaves i on the last character of the end marker, and the loop increment then
                    // moves past it.
                    i = endPos - 1;
                } else
                {
                    // Error token with no Value or Type; its length is that of the opening marker.
                    // bFound is set so Tokenize yields this token instead of falling back to a
                    // symbol.
                    token = new CalvaVelToken
                    {
                        Result = new ParseResult
                        {
                            Column = iCol,
                            Line = iLine,
                            Length = oMatch.Length,
                            Error = ParseResult.ENUM_PARSE_ERROR.PE_BEGIN_UNVERIFIED_WITHOUT_END
                        }
                    };

                    string[] lines = null;

                    if (i > oMatch.Length)
                    {
                        lines = Regex.Split(strCode.Substring(i), "\r?\n");
                    }
                    else
                    {
                        lines = Regex.Split(strCode.Substring(i, oMatch.Length - i), "\r?\n");
                    }

                    iLine += lines.Length;
                    iCol = lines[lines.Length - 1].Length;
                    i = beginPos;
                    bFound = true;
                }
            }
        }

        /// <summary>
        /// Maps one punctuation character, or one of the two-character comparisons "&lt;=",
        /// "&lt;&gt;" and "&gt;=", to an OPERATOR token. For a two-character operator, i is
        /// advanced once here so the caller's loop increment skips the second character.
        /// </summary>
        private static void HandleOperator(string strCode, ref int i, int iLine, ref int iCol, out CalvaVelToken token)
        {
            token = new CalvaVelToken
            {
                Column = iCol,
                Type = ETokenType.Enum.OPERATOR,
                Result = new ParseResult()
            };

            switch (strCode[i])
            {
                case '+':
                    token.Precedence = EExpressionBuilderPrecedence.Enum.ADD;
                    token.Value = strCode[i].ToString() ?? "";
                    break;
                case '-':
                    // '-' is given the same ADD level as '+', and '&' below shares it too.
                    token.Precedence = EExpressionBuilderPrecedence.Enum.ADD;
                    token.Value = strCode[i].ToString() ?? "";
                    break;
                case '*':
                    token.Precedence = EExpressionBuilderPrecedence.Enum.MULTIPLY;
                    token.Value = strCode[i].ToString() ?? "";
                    break;
                case '/':
                    token.Precedence = EExpressionBuilderPrecedence.Enum.MULTIPLY;
                    token.Value = strCode[i].ToString() ?? "";
                    break;
                case '^':
                    token.Precedence = EExpressionBuilderPrecedence.Enum.POWER;
                    token.Value = strCode[i].ToString() ?? "";
                    break;
                case '(':
                    // Both parentheses and the argument comma are given FUNCTION_CALL.
                    token.Precedence = EExpressionBuilderPrecedence.Enum.FUNCTION_CALL;
                    token.Value = strCode[i].ToString() ?? "";
                    break;
                case ')':
                    token.Precedence = EExpressionBuilderPrecedence.Enum.FUNCTION_CALL;
                    token.Value = strCode[i].ToString() ?? "";
                    break;
                case '=':
                    token.Precedence = EExpressionBuilderPrecedence.Enum.EQUAL;
                    token.Value = strCode[i].ToString() ?? "";
                    break;
                case ',':
                    token.Precedence = EExpressionBuilderPrecedence.Enum.FUNCTION_CALL;
                    token.Value = strCode[i].ToString() ?? "";
                    break;
                case '&':
                    token.Precedence = EExpressionBuilderPrecedence.Enum.ADD;
                    token.Value = strCode[i].ToString() ?? "";
                    break;
                case '<':
                    if (i + 1 < strCode.Length)
                    {
                        if (strCode[i + 1] == '=')
                        {
                            token.Precedence = EExpressionBuilderPrecedence.Enum.LESS_THAN;
                            token.Value = strCode.Substring(i, 2);
                            i++;
                        }
                        else if (strCode[i + 1] == '>')
                        {
                            // "<>" takes the same EQUAL level as "=", while every other comparison
                            // uses LESS_THAN.
                            token.Precedence = EExpressionBuilderPrecedence.Enum.EQUAL;
                            token.Value = strCode.Substring(i, 2);
                            i++;
                        }
                        else
                        {
                            token.Precedence = EExpressionBuilderPrecedence.Enum.LESS_THAN;
                            token.Value = strCode[i].ToString() ?? "";
                        }
                    }
                    else
                    {
                        token.Precedence = EExpressionBuilderPrecedence.Enum.LESS_THAN;
                        token.Value = strCode[i].ToString() ?? "";
                    }
                    break;
                case '>':
                    if (i + 1 < strCode.Length)
                    {
                        if (strCode[i + 1] == '=')
                        {
                            token.Precedence = EExpressionBuilderPrecedence.Enum.LESS_THAN;
                            token.Value = strCode.Substring(i, 2);
                            i++;
                        }
                        else
                        {
                            token.Precedence = EExpressionBuilderPrecedence.Enum.LESS_THAN;
                            token.Value = strCode[i].ToString() ?? "";
                        }
                    }
                    else
                    {
                        token.Precedence = EExpressionBuilderPrecedence.Enum.LESS_THAN;
                        token.Value = strCode[i].ToString() ?? "";
                    }
                    break;
                // Unknown character: the token carries PE_INVALID_CHARACTER with the character in
                // Result.Value, and token.Value stays null.
                default:
                    token.Column = iCol;
                    token.Line = iLine;
                    token.Result.Value = strCode[i].ToString() ?? "";
                    token.Result.Error = ParseResult.ENUM_PARSE_ERROR.PE_INVALID_CHARACTER;
                    break;
            }

            // Error tokens have no Value, so the column still advances by one for the rejected
            // character.
            if (token.Value == null)
            {
                iCol++;
            }
            else
            {
                iCol += token.Value.Length;
            }
        }
    }
}
