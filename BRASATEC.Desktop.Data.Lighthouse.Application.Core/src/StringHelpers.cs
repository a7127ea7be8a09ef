/*
 * Converts line breaks (and tabs) to spaces, folds line breaks into the U+2029 paragraph separator
 * and back, and builds random strings from a character set. Only the two space-conversion methods
 * pass null through as null.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public static class StringHelpers
    {
        public static string LineBreaksToSpaces(this string text)
        {
            // "\r\n" is replaced before the single characters, so "a\r\nb" gives "a b" with one
            // space, not two.
            string processed = text?.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
            return processed;
        }

        public static string WhiteSpaceToSpaces(string text)
        {
            string processed = text?.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Replace("\t", " ");
            return processed;
        }

        public static string MultiToSingleLine(string text)
        {
            // Both "\r\n" and a lone "\n" become U+2029; a lone "\r" is kept.
            string result = Regex.Replace(text, "\r?\n", "\u2029");
            return result;
        }

        public static string SingleToMultiLine(string text)
        {
            // Every U+2029 comes back as "\r\n", so lone "\n" breaks folded earlier return as
            // "\r\n".
            string result = text.Replace("\u2029", "\r\n");
            return result;
        }

        public static string CreateRandomStringFromCharacterSet(int length, string characterSet, Random random = null)
        {
            if (length <= 0)
            {
                throw new System.ArgumentOutOfRangeException(nameof(length), "Length must be greater than zero.");
            }

            if (characterSet == null || !characterSet.Any())
            {
                throw new ArgumentException("Character set must not be null or empty.", nameof(characterSet));
            }

            if (random == null)
            {
                random = new Random();
            }

            StringBuilder strBuilder = new StringBuilder();
            char newlyAddedChar;
            // The first character is drawn again until it is not '0', so the result never starts
            // with '0'.
            do
            {
                newlyAddedChar = characterSet[random.Next(characterSet.Length)];
            } while (newlyAddedChar == '0');

            strBuilder.Append(newlyAddedChar);


            // Counts from 1 because the first character is already appended; length 3 adds two
            // more.
            for (int iCharacters = 1; iCharacters < length; ++iCharacters)
            {
                newlyAddedChar = characterSet[random.Next(characterSet.Length)];
                strBuilder.Append(newlyAddedChar);
            }
            return strBuilder.ToString();
        }
    }
}
