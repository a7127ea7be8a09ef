/*
 * Holds one token's type, text and position in the form the parser works with; the position can
 * only be set through Initialize, while type and text stay writable.
 */
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class Token
    {
        public Token()
        {
            // A new token has empty text and UNDEFINED type until it is initialized.
            this.Value = "";
            this.TokenType = ETokenType.Enum.UNDEFINED;
        }

        public int Column { get; private set; }

        public int Line { get; private set; }

        public ETokenType.Enum TokenType { get; set; }

        public string Value { get; set; }

        public void Initialize(ETokenType.Enum enumTokenType,
                      int lLine,
                      int lColumn)
        {
            this.TokenType = enumTokenType;
            this.Line = lLine;
            this.Column = lColumn;
        }
    }
}
