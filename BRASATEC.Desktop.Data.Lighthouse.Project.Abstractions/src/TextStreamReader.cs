/*
 * Reads a line-oriented project file in which each value sits on its own line: strings, booleans,
 * numbers, comma-joined arrays, and lists or text blocks preceded by a line count. OpenFile must
 * run before any read; it closes an earlier stream and resets Line, which reads advance so parse
 * errors can name the line. The read methods mirror TextStreamWriter's writers, e.g. ReadTextBlock
 * reads what WriteTextBlock wrote.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public class TextStreamReader : IDisposable
    {
        /// <summary>
        /// Null until OpenFile and again after CloseFile; EndOfStream, Peek and the reads use it
        /// unchecked, so a file must be open.
        /// </summary>
        private StreamReader _reader;

        public void OpenFile(string filename, Func<bool> shouldConvertFunc)
        {
            // Drops any earlier stream and resets Line, so error line numbers count from the new
            // file's start.
            CloseFile();

            // FileShare.ReadWrite lets the file stay open for writing elsewhere while it is read;
            // true picks the encoding from a byte order mark if one is present.
            _reader = new StreamReader(File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), true);
            ShouldConvert = shouldConvertFunc ?? throw new ArgumentNullException(nameof(shouldConvertFunc));
        }

        public void CloseFile()
        {
            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }
            Line = 0;
        }

        public bool EndOfStream => _reader.EndOfStream;

        public int Line { get; private set; }

        public Func<bool> ShouldConvert { get; private set; }

        public int Peek() => _reader.Peek();

        public string Read(int chars)
        {
            char[] buffer = new char[chars];
            // Fewer chars may be read near the end; only the chars read are returned.
            int read = _reader.Read(buffer, 0, chars);
            // Counts newlines across the whole buffer; slots past the chars read stay '\0' and add
            // nothing, e.g. asking for 10 chars with only "ab\ncd" left returns those 5 chars and
            // adds 1 to Line.
            Line += Array.FindAll(buffer, x => x == '\n').Length;
            return new string(buffer, 0, read);
        }

        public string ReadLine()
        {
            // Line advances before the read, even at end of stream where ReadLine returns null.
            Line++;
            return _reader.ReadLine();
        }

        public List<string> ReadLineList()
        {
            // Reads a count line, then that many lines, as WriteLineList writes; a negative count
            // throws ArgumentOutOfRangeException.
            int count = ReadLineInt32();
            var lines = new List<string>(count);
            for (int index = 0; index < count; ++index)
            {
                lines.Add(ReadLine());
            }
            return lines;
        }

        public bool ReadLineBoolean()
        {
            Line++;
            var line = _reader.ReadLine();
            try
            {
                if (line == null)
                    throw new FormatException("Invalid True/False on line " + Line);
                // bool.Parse ignores case and surrounding whitespace, so "True" and " false "
                // parse; other text throws FormatException without the line number.
                return bool.Parse(line);
            }
            catch (ArgumentNullException e)
            {
                throw new FormatException(e.Message + " Invalid True/False on line " + Line);
            }
        }

        public double ReadLineDouble()
        {
            Line++;
            var line = _reader.ReadLine();
            try
            {
                // Invariant culture fixes '.' as the decimal point; without AllowThousands or
                // AllowExponent, " -1.5 " parses to -1.5 but "1,000" and "1e3" throw
                // FormatException.
                return double.Parse(line, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture);
            }
            catch (ArgumentNullException e)
            {
                throw new ArgumentNullException(e.Message + " Non-Numeric character in a double field on line " + Line);
            }
            catch (FormatException e)
            {
                throw new FormatException(e.Message + " Non-Numeric character in a double field on line " + Line);
            }
        }

        public void ReadLineDoubleArray(out double[] adValues, out int lNumValues)
        {
            //variable declarations
            char cSeparator;
            string strLine;
            string[] acValues;

            //find the separator
            cSeparator = ',';

            //get the line
            strLine = ReadLine().Trim();

            //trim the line and populate the user array

            if (strLine == "")
            {
                // A blank or whitespace-only line gives an empty array and count 0, as
                // WriteLineDoubleArray writes for zero values.
                lNumValues = 0;
                adValues = new double[0];
                return;
            }
            // Pieces parse like ReadLineDouble: "1.5, -2" gives {1.5, -2} with lNumValues 2, while
            // the empty piece in "1,,2" throws FormatException naming the line.
            acValues = strLine.Split(cSeparator);
            lNumValues = acValues.Length;
            adValues = new double[acValues.Length];
            int lIndex = 0;
            foreach (string value in acValues)
            {
                {
                    try
                    {
                        adValues[lIndex] = double.Parse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture);
                        lIndex++;
                    }
                    catch (ArgumentNullException Exception)
                    {
                        throw new ArgumentNullException(Exception.Message + " Non-Numeric character in a double field on line " + Line);
                    }
                    catch (FormatException Exception)
                    {
                        throw new FormatException(Exception.Message + " Non-Numeric character in a double field on line " + Line);
                    }
                }
            }
        }

        public int ReadLineInt32()
        {
            int lValue;
            Line++;
            string line = _reader.ReadLine();
            try
            {
                if (line == null)
                {
                    // A missing line at end of stream surfaces as ArgumentNullException, not
                    // FormatException.
                    throw new ArgumentNullException("Non-Numeric character in a numeric field on line " + Line);
                }
                else
                {
                    // int.Parse uses the current culture and allows surrounding whitespace and a
                    // sign; values beyond the int range throw OverflowException, which is not
                    // caught and so carries no line number.
                    lValue = int.Parse(line);
                }
            }
            catch (FormatException Exception)
            {
                throw new FormatException(Exception.Message + " Non-Numeric character in a numeric field on line " + Line);
            }
            return lValue;
        }

        public long ReadLineInt64()
        {
            Line++;
            string line = _reader.ReadLine();
            try
            {
                // Same rules as ReadLineInt32 over the long range, including the uncaught
                // OverflowException.
                if (line == null)
                    throw new ArgumentNullException("Non-Numeric character in a numeric field on line " + Line);
                else
                    return long.Parse(line);
            }
            catch (FormatException Exception)
            {
                throw new FormatException(Exception.Message + " Non-Numeric character in a numeric field on line " + Line);
            }
        }

        public int[] ReadLineInt32Array()
        {
            string strLine;

            strLine = ReadLine().Trim();

            // A blank line stands for an empty array, which WriteLineInt32Array writes for null or
            // empty input.
            if (strLine == "")
            {
                return new int[0];
            }
            else
            {
                // "3, 4,5" gives {3, 4, 5} since int.Parse accepts the space; a trailing comma
                // leaves an empty piece that throws FormatException.
                var acValues = strLine.Split(',');
                var alValues = new int[acValues.Length];
                for (int lIndex = 0; lIndex < alValues.Length; lIndex++)
                {
                    var strValue = acValues[lIndex];
                    try
                    {
                        alValues[lIndex] = int.Parse(strValue);
                    }
                    catch (ArgumentNullException Exception)
                    {
                        throw new ArgumentNullException(Exception.Message + " Non-Numeric character in a numeric field on line " + Line);
                    }
                    catch (FormatException Exception)
                    {
                        throw new FormatException(Exception.Message + " Non-Numeric character in a numeric field on line " + Line);
                    }
                }

                return alValues;
            }
        }

        public string ReadTextBlock()
        {
            // Reads a count line, then joins that many lines with "\n": count 3 over "a", "", "b"
            // gives "a\n\nb"; a count of 0 or less gives "".
            var numLines = ReadLineInt32();
            var value = new StringBuilder();
            if (numLines > 0)
            {
                value = new StringBuilder(ReadLine());
            }
            for (int index = 1; index < numLines; ++index)
            {
                value.Append("\n" + ReadLine());
            }
            return value.ToString();
        }

        public void Dispose() => CloseFile();
    }
}
