/*
 * Turns a script into a list of IL objects in two passes. Parse first lexes, returning the first
 * failing token's Result; otherwise it groups tokens by source line in ascending line order. It
 * then walks each line's tokens, lets an ILExpression or ILUnverifiedBlock parse from the current
 * token, and appends each success to IL until a parse fails. IL and the kept tokens are cleared on
 * every Parse, so they describe only the latest script.
 */
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CalvaVelParser
    {

        public ArrayList IL { get; }

        public CalvaVelParser()
        {
            m_oTokens = new List<CalvaVelLexer.CalvaVelToken>();
            IL = new ArrayList();
        }

        public ParseResult Parse(string strScript, SymbolTables oSymbolTable)
        {
            ParseResult oResult = null;
            CalvaVelLexer oLexer = new CalvaVelLexer();

            // Keyed by line number so lines come out in ascending order; lines without tokens get
            // no entry, so an index into arrLines is not the source line number.
            SortedDictionary<int, ArrayList> dict = new SortedDictionary<int, ArrayList>();

            var arrLines = new ArrayList();

            IL.Clear();
            m_oTokens.Clear();

            foreach (var token in oLexer.Tokenize(strScript, oSymbolTable))
            {
                if (token.Result.Succeeded)
                {
                    m_oTokens.Add(token);

                    if (!dict.ContainsKey(token.Line))
                    {
                        dict[token.Line] = new ArrayList();
                    }

                    var arrTokensSorted = dict[token.Line];

                    arrTokensSorted.Add(token.AsToken);
                }
                else
                {
                    oResult = token.Result;
                    break;
                }
            }

            if (oResult == null)
            {
                oResult = new ParseResult();
                int iLine = 0;
                int iCol = 0;
                IIL oIL = null;

                arrLines.AddRange(dict.Values);

                while (iLine < arrLines.Count)
                {
                    var oArrTokens = (ArrayList)arrLines[iLine];
                    // iCol is passed by reference to oIL.Parse, and this loop advances only
                    // through that call; a failure breaks out and Parse returns the failing
                    // result.
                    while (iCol < oArrTokens.Count)
                    {
                        var tokenType = ((Token)oArrTokens[iCol]).TokenType;
                        if (tokenType == ETokenType.Enum.STRING ||
                            tokenType == ETokenType.Enum.NUMBER ||
                            tokenType == ETokenType.Enum.OPERATOR ||
                            tokenType == ETokenType.Enum.SYMBOL)
                        {
                            oIL = new ILExpression();
                        }
                        else if (tokenType == ETokenType.Enum.UNVERIFIED_PERL)
                        {
                            oIL = new ILUnverifiedBlock();
                        }

                        oResult = oIL.Parse(arrLines, iLine, ref iCol);

                        if (oResult.Succeeded)
                        {
                            IL.Add(oIL);
                        }
                        else
                        {
                            iCol++;
                            break;
                        }

                    }
                    if (!oResult.Succeeded)
                    {
                        break;
                    }
                    else
                    {
                        iCol = 0;
                        iLine++;
                    }
                }
            }
            return oResult;
        }

        /// <summary>
        /// True when every token from the last lex is an unverified-perl block; All also returns
        /// true when no tokens were kept.
        /// </summary>
        public bool IsAllILUnverified()
        {
            return m_oTokens.All(x => x.Type == ETokenType.Enum.UNVERIFIED_PERL);
        }

        private readonly List<CalvaVelLexer.CalvaVelToken> m_oTokens;

    }
}
