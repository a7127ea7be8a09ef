/*
 * Builds random passwords, checks passwords against a set of rules and formats those rules as
 * display text. Generate mixes single letters, digits, symbols and whole words until the minimum
 * length is reached. It then inserts a symbol or digit if none was drawn. CheckCompliance collects
 * each broken rule into one OperationResult. The symbol set and the repeat limit are constants
 * read by all three public methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Core.Security
{
    public static class PasswordGenerator
    {
        //--------------------------------------------------------------------------------------------------------------
        // STATIC FIELDS AND PROPERTIES
        //--------------------------------------------------------------------------------------------------------------
        #region STATIC FIELDS AND PROPERTIES *************************************************************************

        #region Public Fields

        public const int DefaultPasswordLength = 15;
        /// <summary>
        /// With the value 2, CheckCompliance flags three identical characters in a row: the first
        /// sets the reference character, and the third brings the repeat count to 2.
        /// </summary>
        public const int MaxRepeatableCharacters = 2;
        // ReSharper disable once StringLiteralTypo
        public const string Symbols = " !\"#$%'()*+,-./:;<>?@[\\]^_`{|}~";
        
        #endregion

        #region Internal Fields

        internal const int SeedMask = 0x0FFFFFFF;

        #endregion

        #region Private Fields

        /// <summary>
        /// Generate draws a token from 0 to 4 at each step: 0 is a symbol, 1 a digit, 2 a single
        /// letter, and 3 or 4 a whole word. A disabled symbol or digit also falls through to a
        /// word.
        /// </summary>
        private const int SymbolProbability = 5;
        private const string Digits = "0123456789";

        // ReSharper disable StringLiteralTypo
        private const string Letters = "ABCDEFGHJKMNPQRSTUVWXYZabcdefghjkmnpqrstuvwxyz";
        // ReSharper restore StringLiteralTypo

        private static readonly string[] _words =
         {
             "Zero",
             "One",
             "Two",
             "Three",
             "Four",
             "Five",
             "Six",
             "Seven",
             "Eight",
             "Nine",
             "Red",
             "Black",
             "White",
             "Rose",
             "Blue",
             "Cyan",
             "Yellow",
             "Pink",
             "Purple",
             "Orange",
             "Dog",
             "Cat",
             "Rabbit",
             "Bird",
             "Horse",
             "Chicken",
             "Snake",
             "Fish",
             "Eagle",
             "Shark"
         };
        
        #endregion



        #endregion



        //--------------------------------------------------------------------------------------------------------------
        // STATIC METHODS
        //--------------------------------------------------------------------------------------------------------------
        #region STATIC METHODS ***************************************************************************************

        #region Public Methods

        public static string Generate(int minimumLength = DefaultPasswordLength, bool shouldHaveDigits = true, bool shouldHaveSymbols = true, int? seed = null)
        {
            // A seed switches to System.Random so that the same seed and arguments give the same
            // password. Without a seed, the cryptographic generator is used and is disposed when
            // the method returns.
            var seededRandom = seed.HasValue ? new Random(seed.Value) : null;
            using var rng = seed.HasValue ? null : RandomNumberGenerator.Create();

            // Both helpers exclude the upper bound on either path: NextValue(5) yields 0 to 4, and
            // NextInRange(1, 16) yields 1 to 15.
            int NextValue(int maxValue) =>
                seededRandom != null ? seededRandom.Next(maxValue) : NextInt32(rng, 0, maxValue);

            int NextInRange(int minValue, int maxValue) =>
                seededRandom != null ? seededRandom.Next(minValue, maxValue) : NextInt32(rng, minValue, maxValue);

            var symbolCount = 0;
            var digitCount = 0;
            
            var stringBuilder = new StringBuilder();

            // Redraws until the character differs from the last character already appended, which
            // after a word is that word's final letter. Every source set has more than one
            // distinct character, so the loop ends.
            char GetNonRepeatingChar(string sourceChars)
            {
                var sourceCharsLength = sourceChars.Length;
                var resultChar = sourceChars[NextValue(sourceCharsLength)];

                if (stringBuilder.Length > 0)
                {
                    var lastChar = stringBuilder[stringBuilder.Length - 1];
                    while (lastChar == resultChar)
                    {
                        resultChar = sourceChars[NextValue(sourceCharsLength)];
                    }
                }

                return resultChar;
            }

            // Whole words can overshoot the target: at 13 characters with a minimum of 15,
            // appending "Chicken" gives 20. With a minimum of zero or less the loop never runs,
            // and the symbol insert below then gets the empty range 1 to 0.
            while (stringBuilder.Length < minimumLength)
            {
                var token = NextValue(SymbolProbability);

                // The non-empty check keeps a symbol from coming first, in line with the start
                // rule in CheckCompliance.
                if (token == 0 & shouldHaveSymbols && stringBuilder.Length > 0)
                {
                    stringBuilder.Append(GetNonRepeatingChar(Symbols));
                    symbolCount++;
                }
                else if (token == 1 & shouldHaveDigits)
                {
                    stringBuilder.Append(GetNonRepeatingChar(Digits));
                    digitCount++;
                }
                else if (token == 2)
                {
                    stringBuilder.Append(GetNonRepeatingChar(Letters));
                }
                else
                {
                    // Words are appended whole and bypass the repeat check.
                    stringBuilder.Append(_words[NextValue(_words.Length)]);
                }
            }

            // The position runs from 1 to length minus 1, so the inserted symbol is never first
            // and never last. For example, at length 16 the index is 1 to 15, and inserting at 15
            // puts the symbol before the final character.
            if (symbolCount == 0 & shouldHaveSymbols)
            {
                var index = NextInRange(1, stringBuilder.Length);
                stringBuilder.Insert(index, Symbols[NextValue(Symbols.Length)]);
            }

            // This runs after any symbol insert, so the length already counts that symbol. A digit
            // may land at index 0, which still meets the start rule.
            if (digitCount == 0 & shouldHaveDigits)
            {
                var index = NextValue(stringBuilder.Length);
                stringBuilder.Insert(index, Digits[NextValue(Digits.Length)]);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Each broken rule adds a message. Exactly one message is returned as the failure text,
        /// while two or more are replaced by a generic failure, so the detail is shown only for a
        /// single problem. A null password gets past the prohibited-word compare but throws at
        /// password.Length.
        /// </summary>
        public static OperationResult CheckCompliance(string password, string descriptionPrefix = "password", int minimumLength = DefaultPasswordLength, bool shouldHaveDigits = true, bool shouldHaveSymbols = true)
        {
            var nonCompliances = new List<string>();
            // The match is case-insensitive and whole-string, so "Admin" is rejected but "admin1"
            // is not.
            foreach (var problematicPassword in new[] {"password", "root", "admin"})
            {
                if (string.Compare(password, problematicPassword, true, CultureInfo.InvariantCulture) == 0)
                {
                    nonCompliances.Add("The " + descriptionPrefix + " '" + password + "' is prohibited.");
                }
            }

            var repeatCount = 0;
            var previousChar = char.MinValue;
            // The message is added once per extra repeat: "aaaa" adds it twice, which alone makes
            // the count exceed one and produces the generic failure.
            for (var index = 0; index < password.Length; index++)
            {
                var currentChar = password[index];
                if (currentChar == previousChar)
                {
                    repeatCount++;
                    if (repeatCount >= MaxRepeatableCharacters)
                    {
                        nonCompliances.Add($"The {descriptionPrefix} '{password}' has more than {MaxRepeatableCharacters} repeated characters.");
                    }
                }
                else
                {
                    previousChar = currentChar;
                    repeatCount = 0;
                }
            }

            var invalidCharacters = new StringBuilder();
            for (int index = 0; index < password.Length; index++)
            {
                char currentChar = password[index];
                // The letter and digit tests cover ASCII only, so accented letters or other
                // scripts are listed as invalid characters.
                bool isLetter = (currentChar >= 'a' && currentChar <= 'z') || (currentChar >= 'A' && currentChar <= 'Z');
                bool isDigit = (currentChar >= '0' && currentChar <= '9');
                if (!isLetter && !isDigit && !Symbols.Contains(currentChar.ToString()))
                {
                    invalidCharacters.Append(currentChar);
                }
            }
            if (invalidCharacters.Length > 0)
            {
                nonCompliances.Add($"The {descriptionPrefix} '{password}' cannot contain the following character(s): {invalidCharacters}");
            }

            if (password.Length < minimumLength)
            {
                nonCompliances.Add($"The {descriptionPrefix} '{password}' does not meet the minimum length ({minimumLength}).");
            }

            if (shouldHaveDigits && !password.ContainsAny(Digits.ToCharArray()))
            {
                nonCompliances.Add("The " + descriptionPrefix + " '" + password + "' requires at least one digit.");
            }

            if (shouldHaveSymbols && !password.ContainsAny(Symbols.ToCharArray()))
            {
                nonCompliances.Add("The " + descriptionPrefix + " '" + password + "' requires at least one symbol.");
            }

            // An empty password skips this test but still fails the length rule.
            if (password.Length > 0 && !char.IsLetterOrDigit(password[0]))
            {
                nonCompliances.Add("The " + descriptionPrefix + " '" + password + "' must start with a letter or number.");
            }
            
            return nonCompliances.Count > 1
                       ? new OperationResult(OperationResultStatus.Failure, "The " + descriptionPrefix + " '" + password + "' does not meet requirements.")
                       : nonCompliances.Count == 1
                           ? new OperationResult(OperationResultStatus.Failure, nonCompliances[0] )
                           : new OperationResult(OperationResultStatus.Success, null);
        }

        public static string GetPasswordRequirementsText(int minimumLength = DefaultPasswordLength, bool shouldHaveDigits = true, bool shouldHaveSymbols = true)
        {
            var message = new StringBuilder();

            message.AppendLine("Password Requirements:");
            message.AppendLine();
            message.AppendLine($" - Must be at least {minimumLength} characters");
            message.AppendLine(" - Must have upper and lower case characters");
            message.AppendLine(" - Must begin with a letter or a number");

            if (shouldHaveDigits)
            {
                message.AppendLine(" - Must have at least one number");
            }

            if (shouldHaveSymbols)
            {
                message.AppendLine(" - Must have at least one of these special characters:");
                // The space symbol is written as a word because a bare space would be invisible,
                // and the loop then leaves it out.
                message.Append("   (space)");
                foreach (var symbol in Symbols.ToCharArray())
                {
                    if (symbol != ' ')
                    {
                        message.Append($" {symbol}");
                    }
                }
                message.AppendLine();
            }

            // The wording "more than 2 times" matches CheckCompliance, which flags the third
            // identical character in a row.
            message.AppendLine($" - Cannot repeat characters more than {MaxRepeatableCharacters} times consecutively");

            return message.ToString();
        }
        
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns a uniform value in [minValue, maxValue) by rejection sampling. It draws 32-bit
        /// values and discards any at or above the largest multiple of the range, so the modulo has
        /// no bias. For range 5, the limit is 858993459 × 5 = 4294967295, and only the value
        /// 4294967295 is redrawn. The long and ulong arithmetic keeps ranges near the int limits
        /// from overflowing.
        /// </summary>
        private static int NextInt32(RandomNumberGenerator rng, int minValue, int maxValue)
        {
            if (minValue > maxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(minValue));
            }

            var range = (ulong)((long)maxValue - minValue);
            if (range == 0)
            {
                return minValue;
            }

            var limit = (0x100000000UL / range) * range;
            var bytes = new byte[4];
            ulong value;
            do
            {
                rng.GetBytes(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
            }
            while (value >= limit);

            return (int)((long)minValue + (long)(value % range));
        }

        #endregion

        #endregion
    }
}
