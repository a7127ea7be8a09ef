/*
 * Builds the error for a script that fails to lex or parse from the failing token and the locale,
 * and keeps that token together with the part of the script to point at. That region comes from
 * the rule context when one is given, and otherwise from the token, except at end of input, which
 * has no text to mark.
 */
using System;
using System.Globalization;
using Antlr4.Runtime;

namespace BRASATEC.Shared.CalvaVel.Core
{
    /// <summary>
    /// A script that does not lex or parse: the message names the offending token.
    /// </summary>
    public class ParseException : CalvaVelException
    {
        internal const string ErrorCharacterFormat = "'{0}' is not a valid character.";
        internal const string UnexpectedEndMessage = "The script ended unexpectedly.";
        internal const string UnexpectedTokenFormat = "Unexpected {0} '{1}'.";
        internal const string ListSeparatorHint = " Arguments are separated by '{0}'.";

        public ParseException(IToken token, CultureInfo locale, ParserRuleContext context, Exception innerException)
            : base(CreateMessage(token, locale), innerException)
        {
            Token = token;
            if (context != null)
            {
                Region = new ScriptRegion(context);
            }
            else if (token != null && token.Type != TokenConstants.Eof)
            {
                Region = new ScriptRegion(token);
            }
        }

        public IToken Token { get; }

        private static string CreateMessage(IToken token, CultureInfo locale)
        {
            // A null token gets the same message as end of input, so the message is still built
            // and token.Text is never read.
            if (token == null || token.Type == TokenConstants.Eof)
            {
                return UnexpectedEndMessage;
            }

            if (TokenUtilities.IsErrorCharacter(token))
            {
                return string.Format(ErrorCharacterFormat, token.Text);
            }

            var message = string.Format(UnexpectedTokenFormat, TokenUtilities.GetTokenFriendlyName(token), token.Text);
            // When the unexpected token is a decimal separator, the message also names the
            // argument separator for the given locale, or for the invariant culture when the
            // locale is null.
            if (token.Type == CalvaVelLexer.DECIMAL_SEPARATOR)
            {
                var (listSeparator, _) = TokenUtilities.GetCultureDependentSeparators(locale ?? CultureInfo.InvariantCulture);
                message += string.Format(ListSeparatorHint, listSeparator);
            }

            return message;
        }
    }
}
