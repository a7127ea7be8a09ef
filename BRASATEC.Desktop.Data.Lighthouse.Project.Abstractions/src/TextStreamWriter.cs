/*
 * Writes the line-oriented project file that TextStreamReader reads back, one value per line.
 * CreateFile must come first; it closes any earlier stream and creates or overwrites the target.
 * Single values are flattened onto one line, arrays are comma-joined, and lists and text blocks
 * are preceded by their line count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public class TextStreamWriter : IDisposable
    {
        private StreamWriter _writer;

        public void CreateFile(string strFilename)
        {
            CloseFile();

            _writer = new FileInfo(strFilename).CreateText();
        }

        public void CloseFile()
        {
            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }
        }

        /// <summary>
        /// Writes without a line break, so callers end the line themselves, as the array writers do
        /// with WriteBlankLines(1).
        /// </summary>
        public void WriteText(string strString) => _writer.Write(strString);

        public void WriteBlankLines(int lNumBlankLines)
        {
            for (int lIndex = 0; lIndex < lNumBlankLines; lIndex++)
            {
                _writer.WriteLine();
            }
        }

        public void WriteLine(string strString)
        {
            // Each CR and LF becomes a space so the value stays on one line and the reader's line
            // counts stay aligned: "a\r\nb" is written as "a  b". A null string throws.
            strString = strString.Replace("\r", " ");
            strString = strString.Replace("\n", " ");
            _writer.WriteLine(strString);
        }

        /// <summary>
        /// "True" and "False" are what ReadLineBoolean's bool.Parse accepts.
        /// </summary>
        public void WriteLine(bool bValue) => WriteLine(bValue ? "True" : "False");

        public void WriteLine(double dValue) => WriteLine(dValue.ToFriendlyString());

        public void WriteLineDoubleArray(double[] adValues, int lNumValues)
        {
            //write the array values
            if (lNumValues > 0)
            {
                // Writes only the first lNumValues entries, comma-joined; 0 leaves a blank line
                // that ReadLineDoubleArray reads as an empty array, and a count above the array
                // length throws IndexOutOfRangeException.
                WriteText(adValues[0].ToFriendlyString());
                for (int lIndex = 1; lIndex < lNumValues; lIndex++)
                {
                    WriteText("," + adValues[lIndex].ToFriendlyString());
                }
            }

            //write the end-of-line
            WriteBlankLines(1);
        }

        public void WriteLineList(List<string> oValue)
        {
            WriteLine(oValue.Count);
            foreach (var value in oValue)
            {
                WriteLine(value);
            }
        }

        public void WriteLine(int lValue) => WriteLine(lValue.ToString());

        public void WriteLine(long lValue) => WriteLine(lValue.ToString());

        public void WriteLineInt32Array(int[] alValues)
        {
            if (alValues != null && alValues.Length > 0)
            {
                WriteText(string.Join(",", alValues));
            }
            WriteBlankLines(1);
        }

        public void WriteTextBlock(string strTextBlock)
        {
            //standardize the lines
            strTextBlock = strTextBlock.Replace("\r\n", "\r");
            strTextBlock = strTextBlock.Replace("\n", "\r");

            //split the string
            string[] astrLines = strTextBlock.Split(new string[] { "\r" }, StringSplitOptions.None);
            int lNumLines = astrLines.Length;

            //write the lines
            _writer.WriteLine(lNumLines.ToString());
            if (lNumLines > 0)
            {
                for (int lIndex = 0; lIndex <= lNumLines - 1; lIndex++)
                {
                    _writer.WriteLine(astrLines[lIndex]);
                }
            }
        }

        public void Dispose() => CloseFile();
    }
}
