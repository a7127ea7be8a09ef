/*
 * Static lexical helpers that classify operator, literal and keyword text, map token types to sets
 * and display names, convert literal text to .NET values, and handle culture-dependent separators
 * and script tags. All text comparisons go through one invariant, case-insensitive comparer, so
 * keywords and word operators match in any case. The token-type checks compare IToken.Type against
 * fixed integers, so they and the TokenFriendlyNames array must follow the lexer's token
 * numbering.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Antlr4.Runtime;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Core
{
    public static class TokenUtilities
    {
        private const string NotOperator = "NOT";

        private const string PlusOperator = "+";
        private const string MinusOperator = "-";

        private const string PowerOperator = "^";

        private const string MultOperator = "*";
        private const string DivisionOperator = "/";
        private const string ModOperator = "MOD";

        private const string ConcatOperator = "&";

        private const string AndOperator = "AND";
        private const string OrOperator = "OR";

        private const string LessThanOperator = "<";
        private const string GreaterThanOperator = ">";

        private const string LessThanEqualOperator = "<=";
        private const string GreaterThanEqualOperator = ">=";

        private const string EqualOperator = "=";
        private const string NotEqualOperator = "!=";
        private const string DiamondOperator = "<>";

        private const string TrueLiteral = "TRUE";
        private const string FalseLiteral = "FALSE";

        private const string ElseKeyword = "else";

        private const string OpeningParenthesis = "(";
        private const string ClosingParenthesis = ")";

        /// <summary>
        /// The format takes the literal text and a type word: ("abc", NumberFillin) gives "abc is
        /// not a supported number literal."
        /// </summary>
        internal const string NotSupportedTypeFormat = "{0} is not a supported {1} literal.";
        internal const string NumberFillin = "number";
        internal const string BooleanFillin = "boolean";

        private const string OpeningBrace = "{";
        private const string ClosingBrace = "}";

        private const string OpeningScriptTag = "[%";
        private const string ClosingScriptTag = "%]";

        private const string WindowsNewLine = "\r\n";
        private const string UnixNewLine = "\n";

        /// <summary>
        /// This is declared before the operator sets because static initializers run in textual
        /// order. If the sets came first, they would be built with a null comparer and would become
        /// case-sensitive.
        /// </summary>
        public static StringComparer StringComparer { get; } = StringComparer.InvariantCultureIgnoreCase;

        /// <summary>
        /// This is settable and static, so changing it alters every IndexOf in this class, and the
        /// newline search in ScriptRegion, for all callers at once.
        /// </summary>
        public static StringComparison StringComparison { get; set; } = StringComparison.InvariantCultureIgnoreCase;

        /// <summary>
        /// Only the sign operators are unary for numbers; "NOT" is handled separately by
        /// IsUnaryBooleanOperator.
        /// </summary>
        private static readonly HashSet<string> NumberUnaryOperators = new HashSet<string>(StringComparer)
        {
            "+",
            "-"
        };

        private static readonly HashSet<string> NumberBinaryOperators = new HashSet<string>(StringComparer)
        {
            PowerOperator,
            ModOperator,
            DivisionOperator,
            MultOperator,
            PlusOperator,
            MinusOperator
        };

        private static readonly HashSet<string> BooleanBinaryOperators = new HashSet<string>(StringComparer)
        {
            AndOperator,
            OrOperator
        };

        /// <summary>
        /// Both "!=" and "&lt;&gt;" map to NotEqualTo. Lookups ignore case, so "mod" and "Or"
        /// resolve as well.
        /// </summary>
        private static IReadOnlyDictionary<string, OperatorToken> Operators { get; } = new Dictionary<string, OperatorToken>(StringComparer)
        {
            {NotOperator, OperatorToken.Not},
            {PlusOperator, OperatorToken.Plus},
            {MinusOperator, OperatorToken.Minus},
            {PowerOperator, OperatorToken.Power},
            {MultOperator, OperatorToken.Mult},
            {DivisionOperator, OperatorToken.Division},
            {ModOperator, OperatorToken.Mod},
            {ConcatOperator, OperatorToken.Concat},
            {AndOperator, OperatorToken.And},
            {OrOperator, OperatorToken.Or},
            {LessThanOperator, OperatorToken.LessThan},
            {GreaterThanOperator, OperatorToken.GreaterThan},
            {LessThanEqualOperator, OperatorToken.LessThanEqual},
            {GreaterThanEqualOperator, OperatorToken.GreaterThanEqual},
            {EqualOperator, OperatorToken.EqualTo},
            {NotEqualOperator, OperatorToken.NotEqualTo},
            {DiamondOperator, OperatorToken.NotEqualTo}
        };

        private const string EndOfFile = "<EOF>";

        private const char VariableSeparator = '.';

        /// <summary>
        /// Binary operators that work only with numbers
        /// </summary>
        public static bool IsBinaryNumberOperator(string operatorText)
        {
            // Concatenation "&" and the comparison operators are not in this set, so they return
            // false here.
            return NumberBinaryOperators.Contains(operatorText);
        }

        /// <summary>
        /// Binary operator, Concat, is string only
        /// </summary>
        public static bool IsBinaryStringOperator(string operatorText)
        {
            return StringComparer.Compare(ConcatOperator, operatorText).Equals(0);
        }

        /// <summary>
        /// Binary operators that are only for booleans
        /// </summary>
        public static bool IsBinaryBooleanOperator(string operatorText)
        {
            return BooleanBinaryOperators.Contains(operatorText);
        }

        /// <summary>
        /// Unary operators that work only with numbers
        /// </summary>
        public static bool IsUnaryNumberOperator(string operatorText)
        {
            return NumberUnaryOperators.Contains(operatorText);
        }

        /// <summary>
        /// The only unary boolean operator is "not"
        /// </summary>
        public static bool IsUnaryBooleanOperator(string operatorText)
        {
            return StringComparer.Compare(NotOperator, operatorText).Equals(0);
        }

        public static OperatorToken ConvertToOperatorToken(string operatorText)
        {
            // Any text not in Operators, such as "**" or an empty string, yields
            // OperatorToken.Invalid instead of throwing. A null operatorText throws from
            // ContainsKey.
            return Operators.ContainsKey(operatorText) ? Operators[operatorText] : OperatorToken.Invalid;
        }

        public static bool IsTrueLiteral(string booleanLiteral)
        {
            return StringComparer.Compare(TrueLiteral, booleanLiteral).Equals(0);
        }

        public static bool IsFalseLiteral(string booleanLiteral)
        {
            return StringComparer.Compare(FalseLiteral, booleanLiteral).Equals(0);
        }

        public static bool IsOnlyValidInIfStatements(string keyword)
        {
            // The match is case-insensitive, so "Else" and "ELSE" also count.
            return StringComparer.Compare(ElseKeyword, keyword).Equals(0);
        }

        public static int IndexOfOpeningParenthesis(string str)
        {
            // These helpers search with the shared StringComparison and return -1 when the
            // character is absent.
            return str.IndexOf(OpeningParenthesis, StringComparison);
        }

        public static int IndexOfClosingParenthesis(string str)
        {
            return str.IndexOf(ClosingParenthesis, StringComparison);
        }

        public static int IndexOfOpeningBrace(string str)
        {
            return str.IndexOf(OpeningBrace, StringComparison);
        }

        public static bool EndsWithClosingParenthesis(string str)
        {
            // This indexes the last character directly, so an empty string throws
            // IndexOutOfRangeException; the caller must pass non-empty text.
            var lastChar = str[str.Length - 1];
            return StringComparer.Compare(lastChar.ToString(), ClosingParenthesis).Equals(0);
        }

        public static bool IsEndOfStatement(IToken token)
        {
            // Unlike the other token predicates there is no null check here, so token must not be
            // null.
            return token.Type == 29 || token.Type == -1 || token.Type == 18;
        }

        public static bool IsErrorCharacter(IToken token)
        {
            return token.Type == 31;
        }

        public static bool IsPossibleStringContent(IToken token)
        {
            // A null token maps to -1, which is not in the set, so the result is false. IsKeyword
            // and IsOperatorToken use the same guard.
            var ttype = token != null ? token.Type : -1;
            return PossibleStringContentTokenTypes.Contains(ttype);
        }

        private static readonly HashSet<int> PossibleStringContentTokenTypes = new HashSet<int>
        {
            12,
            14,
            13,
            27,
            24,
            25,
            26,
            22,
            33,
            21,
            36
        };

        public static string GetTokenFriendlyName(IToken token)
        {
            // The token type is used as an array index. A null token falls back to index 0,
            // "Invalid Token Type", while a negative type or one of 38 or more throws
            // IndexOutOfRangeException.
            var tokenType = token != null ? token.Type : 0;
            return TokenFriendlyNames[tokenType];
        }

        // don't need to be exhaustive here, just add to the ones that you need
        private static readonly string[] TokenFriendlyNames =
        {
            "Invalid Token Type",

            "Arithmetic Operator",
            "Arithmetic Operator",
            "Arithmetic Operator",
            "Arithmetic Operator",
            "Arithmetic Operator",
            "Arithmetic Operator",
            "Arithmetic Operator",
            "Arithmetic Operator",
            "Arithmetic Operator",
            "Arithmetic Operator",
            "Arithmetic Operator",

            "Number",
            "Boolean",
            "String",
            "Left Parenthesis",
            "Right Parenthesis",
            "Left Curly Brace",
            "Right Curly Brace",
            "List Separator",
            "Decimal Separator",
            "Keyword",
            "Keyword",
            "End Script Tag",
            "Keyword",
            "Keyword",
            "Keyword",
            "Symbol",
            "Comment",
            "New Line",
            "Whitespace",
            "Error Character",
            "Begin Script Tag",
            "Keyword",
            "Html",
            "Keyword",
            "Whitespace",
            "Perl"
        };

        public static bool IsKeyword(IToken token)
        {
            var tokenType = token != null ? token.Type : -1;
            return KeywordTokenTypes.Contains(tokenType);
        }

        private static readonly HashSet<int> KeywordTokenTypes = new HashSet<int>
        {
            24,
            25,
            26,
            22,
            33,
            21,
            36
        };

        public static bool IsOperatorToken(IToken token)
        {
            var tokenType = token != null ? token.Type : -1;
            return OperatorTokenTypes.Contains(tokenType);
        }

        /// <summary>
        /// These eleven types line up with the eleven "Arithmetic Operator" entries at indices 1 to
        /// 11 of TokenFriendlyNames.
        /// </summary>
        private static readonly HashSet<int> OperatorTokenTypes = new HashSet<int>
        {
            1,
            2,
            3,
            4,
            5,
            6,
            7,
            8,
            9,
            10,
            11
        };

        /// <summary>
        /// converts from the .Net format to C# format (so we can do 'string' comparisons in sawtooth via .NET)
        /// we only handle the double double-quote here, no support for literal strings (@")
        /// </summary>
        /// <param name="stringLiteral"></param>
        /// <returns></returns>
        public static string ConvertStringLiteralToCSharpString(string stringLiteral)
        {
            // This strips the first and last characters, the surrounding quotes. The input
            // therefore needs at least two characters, or Remove throws
            // ArgumentOutOfRangeException.
            stringLiteral = stringLiteral.Remove(0, 1);
            stringLiteral = stringLiteral.Remove(stringLiteral.Length - 1, 1);
            // Order matters: backslashes are doubled before doubled quotes become \", otherwise
            // the backslash just added would be doubled again. For example, "a""b\c" (with its
            // quotes) becomes a\"b\\c.
            stringLiteral = stringLiteral.Replace("\\", "\\\\"); // for things already in C# format
            stringLiteral = stringLiteral.Replace("\"\"", "\\\""); // for sawtooth/.NET format

            return stringLiteral;
        }

        /// <summary>
        /// Converts a string containing a number to the .NET number
        /// .NET just uses double too so this just gets the corresponding .NET double value.
        /// </summary>
        /// <param name="literalText"></param>
        /// <exception cref="ArgumentException">Thrown if the number can't be converted to .NET double</exception>
        /// <returns></returns>
        public static double ConvertNumberLiteral(string literalText)
        {
            // TryParse without a culture argument uses the thread's current culture, not a
            // CultureInfo passed elsewhere, so text such as "1,5" parses differently from one
            // culture to another. A failure throws ArgumentException built from
            // NotSupportedTypeFormat.
            if (double.TryParse(literalText, out double retVal))
            {
                return retVal;
            }

            throw new ArgumentException(string.Format(NotSupportedTypeFormat, literalText, NumberFillin));
        }

        /// <summary>
        /// Converts the boolean string representation to an actual boolean
        /// </summary>
        /// <param name="literalText"></param>
        /// <exception cref="ArgumentException">Thrown if the value doesn't match our boolean literal (TRUE/FALSE)</exception>
        /// <returns></returns>
        public static bool ConvertBooleanLiteral(string literalText)
        {
            // "true" and "false" match in any case. Anything else, such as "yes", throws
            // ArgumentException with the message "yes is not a supported boolean literal."
            if (TokenUtilities.IsTrueLiteral(literalText))
            {
                return true;
            }

            if (TokenUtilities.IsFalseLiteral(literalText))
            {
                return false;
            }

            throw new ArgumentException(string.Format(NotSupportedTypeFormat, literalText, BooleanFillin));
        }

        /// <summary>
        /// Checks if the passed-in string ends with a list separator based on the current culture info
        /// </summary>
        public static bool EndsWithListSeparator(string str, CultureInfo cultureInfo)
        {
            // Only the last character is compared, and empty text throws IndexOutOfRangeException.
            var lastChar = str[str.Length - 1];
            return IsListSeparator(lastChar.ToString(), cultureInfo);
        }

        public static (char listSeparator, char decimalSeparator) GetCultureDependentSeparators(CultureInfo locale)
        {
            // If these are the same than that's a problem, we'll keep the comma as the decimal separator
            // and use a semicolon as the list separator instead.

            var listSeparator = locale.TextInfo.ListSeparator[0];
            // Only the first character of each culture string is used. With the invariant culture
            // this yields (',', '.').
            var decimalSeparator = locale.NumberFormat.NumberDecimalSeparator[0];
            if (listSeparator == ',' && decimalSeparator == ',')
            {
                listSeparator = ';';
            }

            return (listSeparator, decimalSeparator);
        }

        public static bool IsListSeparator(string str, CultureInfo cultureInfo)
        {
            // The separators are recomputed on every call. str must be exactly that one character,
            // so ", " does not match.
            var (listSeparator, _) = GetCultureDependentSeparators(cultureInfo);
            return StringComparer.Compare(listSeparator.ToString(), str).Equals(0);
        }

        public static bool IsDecimalSeparator(string str, CultureInfo cultureInfo)
        {
            var (_, decimalSeparator) = GetCultureDependentSeparators(cultureInfo);
            return StringComparer.Compare(decimalSeparator.ToString(), str).Equals(0);
        }

        public static string[] SplitSymbol(string symbolText)
        {
            // For example, "loop.item.value" splits into three parts, and text without a dot
            // returns a one-element array.
            return symbolText.Split(VariableSeparator);
        }

        public static string ReplaceSlantedQuotes(string text)
        {
            // Curly double quotes map to a straight double quote, and curly single quotes map to
            // an apostrophe.
            return text.Replace("“", "\"").Replace("”", "\"").Replace("‘", "'").Replace("’", "'");
        }

        public static string CleanUnverifiedNewLines(string text)
        {
            // Both ends are trimmed first, then every carriage return is removed, so "\r\n" line
            // breaks become "\n".
            return text.Trim().Replace("\r", "");
        }

        public static IEnumerable<int> FindAllOpeningScriptTags(string text)
        {
            // This is a lazy iterator: nothing runs until enumeration, and each enumeration
            // searches again from the start. The search resumes just after each tag, so "[%[%"
            // yields 0 and 2.
            int searchOffset = 0;

            while (true)
            {
                var index = text.IndexOf(OpeningScriptTag, searchOffset, StringComparison);
                if (index == -1)
                {
                    yield break;
                }

                yield return index;

                searchOffset = index + OpeningScriptTag.Length;
            }
        }
    }
}
