/*
 * Reads and writes a UTF-8 word list with one word per line, headed by a comment line. Both
 * writers put the header first. AppendWord creates the file with that header if it is missing.
 * ReadWords drops every line that begins with the comment marker.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BRASATEC.Shared.SpellChecker.Hunspell
{
    public static class CustomDictionaryFile
    {
        public const string CustomFileExtension = ".txt";
        public const string CustomFileFilter = "Custom Dictionary File (*.txt)|*.txt";

        /// <summary>
        /// ReadWords skips any line starting with this marker, so a word that itself begins with
        /// "//" is not read back.
        /// </summary>
        private const string CommentStart = "//";
        private const string HeaderText = @"// This file should contain words to be ignored by the spell checker, with one word per line.";

        public static void CreateBlank(string fileName)
        {
            // Passing false overwrites an existing file, so any words already in it are lost.
            using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                writer.WriteLine(HeaderText);
                writer.Close();
            }
        }

        public static void WriteFile(string fileName, IEnumerable<string> words)
        {
            using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                writer.WriteLine(HeaderText);
                foreach (var word in words)
                    writer.WriteLine(word);

                writer.Close();
            }
        }

        public static void AppendWord(string fileName, string word)
        {
            if(File.Exists(fileName) == false)
                CreateBlank(fileName);

            // Passing true appends, so the new word goes after the existing lines.
            using (var writer = new StreamWriter(fileName, true, Encoding.UTF8))
            {
                writer.WriteLine(word);
                writer.Close();
            }
        }

        public static IEnumerable<string> ReadWords(string fileName)
        {
            // A missing file yields an empty sequence instead of an exception.
            if(File.Exists(fileName) == false)
                return new string[]{};

            return File.ReadAllLines(fileName).Where(x => x.StartsWith(CommentStart) == false);
        }
    }
}
