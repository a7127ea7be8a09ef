/*
 * Records the single token at the given line and column and advances the column by one. It
 * implements only IIL, not IILExpression, so it cannot be passed to ILExpressionBuilder.Add.
 */
using BRASATEC.ZaldeVia.Interfaces;
using System.Collections;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ILUnverifiedBlock : IIL
    {
        // Parses the syntax of the constructed intermediate language
        public ParseResult Parse(ArrayList oTokens, int lLine, ref int lCol) 
        {
            ArrayList aTokenLine = (ArrayList)oTokens[lLine];

            this.Token = (Token)aTokenLine[lCol];
            lCol++;

            return new ParseResult();
        }

        public Token Token { get; private set; }
        
        public ILUnverifiedBlock()
        {
            this.Token = null;
        }
    }
}
