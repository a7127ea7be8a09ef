using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Media;
using Newtonsoft.Json;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Reads and writes a textstream file such as a *.smy and *.dat
    /// </summary>
    public class TextStream
    {
        public TextStream()
        {
        }

        /// <summary>
        /// Reads or writes through the project file's own reader or writer, so both keep one
        /// position in the file.
        /// </summary>
        internal TextStream(TextStreamReader reader, TextStreamWriter writer)
        {
            _reader = reader;
            _writer = writer;
        }

        /// <summary>
        /// integer that tracks the number of lines read from the file as we read them
        /// </summary>
        public int Line => _reader?.Line ?? 0;

        #region Opening and Closing Functions
        /// <summary>
        /// closes the file and frees up the reader and writer objects for future use
        /// </summary>
        public void CloseFile()
        {
            // Both a reader and a writer may be open at once only if a caller opened one without
            // closing the other; this releases whichever exists so the next OpenFile or CreateFile
            // starts from a clean state.
            if (_reader != null)
            {
                _reader.CloseFile();
                _reader = null;
            }

            if (_writer != null)
            {
                _writer.CloseFile();
                _writer = null;
            }
        }

        /// <summary>
        /// opens the file as a StreamReader object and allows for input and output of generic information
        /// </summary>
        /// <param name="strFilename">string filename (including the full path when appropriate)</param>
        public void OpenFile(string strFilename)
        {
            // Closing first also resets Line, so a reused instance never reports line numbers from
            // a previous file.
            CloseFile();
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing; the true flag lets a byte order mark choose the encoding.
            _reader = new TextStreamReader();
            _reader.OpenFile(strFilename, () => false);
        }

        /// <summary>
        /// Checks to see if the end of the stream has been reached
        /// </summary>
        public bool EndOfStream => _reader.EndOfStream;
        /// <summary>
        /// Checks to see what the next character is in the stream without marking it as "read"
        /// </summary>
        public int Peek()
        {
            return _reader.Peek();
        }
        #endregion

        #region Read Functions
        /// <summary>
        /// Reads some number of characters from the open file
        /// Tracks the total number of newlines found in the read data
        /// </summary>
        /// <param name="chars">number of characters to read</param>
        /// <returns>the string read</returns>
        public string Read(int chars)
        {
            // If fewer than chars characters remain, the returned string is shorter.
            return _reader.Read(chars);
        }

        /// <summary>
        /// Reads a line from the open file
        /// </summary>
        /// <returns>string</returns>
        public string ReadLine()
        {
            // Line is advanced even when ReadLine returns null at the end of the stream.
            return _reader.ReadLine();
        }

        /// <summary>
        /// Reads a list of strings from the open file
        /// </summary>
        /// <returns>List of strings</returns>
        public List<string> ReadLineList()
        {
            // The count line comes first, as written by WriteLineList; a negative count throws
            // from the List constructor.
            int lNumLines = ReadLineInt32();
            List<string> strRetVal = new List<string>(lNumLines);
            for (int i = 0; i < lNumLines; i++)
            {
                strRetVal.Add(ReadLine());
            }

            return strRetVal;
        }

        /// <summary>
        /// Returns a boolean value from the open file
        /// </summary>
        /// <returns>bool</returns>
        public bool ReadLineBoolean()
        {
            string line = _reader.ReadLine();
            try
            {
                // A null line means the stream ended early; it is reported as a format error so
                // callers only need to catch FormatException.
                if (line == null) throw new FormatException("Invalid True/False on line " + Line);
                else return bool.Parse(line);
            }
            catch (ArgumentNullException e)
            {
                throw new FormatException(e.Message + " Invalid True/False on line " + Line);
            }
        }

        /// <summary>
        /// Returns a double from the open file
        /// </summary>
        /// <returns>double</returns>
        public double ReadLineDouble()
        {
            string line = _reader.ReadLine();
            try
            {
                return NumericHelpers.ToDouble(line, false);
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

        /// <summary>
        /// Reads in an array of double values
        /// </summary>
        /// <param name="adValues">array of double values to be read from the open file</param>
        /// <param name="lNumValues">integer number of values read from the file</param>
        public void ReadLineDoubleArray(out double[] adValues, out int lNumValues)
        {
            // A blank line means an empty array, matching WriteLineDoubleArray with zero values;
            // for example "1.5,2" gives two values.
            string reader = ReadLine().Trim();
            if (reader == "")
            {
                lNumValues = 0;
                adValues = new double[0];
                return;
            }

            string[] astrValues = reader.Split(',');
            lNumValues = astrValues.Length;
            adValues = new double[astrValues.Length];
            int i = 0;
            foreach (string strValue in astrValues)
            {
                try
                {
                    adValues[i] = NumericHelpers.ToDouble(strValue, false);
                    i++;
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
        }

        /// <summary>
        /// Returns an integer from the open file
        /// </summary>
        /// <returns>int</returns>
        public int ReadLineInt32()
        {
            string oNextLine = _reader.ReadLine();
            int val;
            try
            {
                // ArgumentNullException is not caught below, so end of stream surfaces as
                // ArgumentNullException while bad text surfaces as FormatException.
                if (oNextLine == null) { throw new ArgumentNullException("Non-Numeric character in a numeric field on line " + Line); }
                val = int.Parse(oNextLine);
            }
            catch (FormatException e)
            {
                throw new FormatException(e.Message + " Non-Numeric character in a numeric field on line " + Line);
            }
            return val;
        }

        /// <summary>
        /// Returns a long from the open file
        /// </summary>
        /// <returns>long</returns>
        public long ReadLineInt64()
        {
            string line = _reader.ReadLine();
            try
            {
                if (line == null) { throw new ArgumentNullException("Non-Numeric character in a numeric field on line " + Line); }
                return long.Parse(line);
            }
            catch (FormatException e)
            {
                throw new FormatException(e.Message + " Non-Numeric character in a numeric field on line " + Line);
            }
        }

        /// <summary>
        /// Reads in an array of int values
        /// </summary>
        /// <returns>int[] values read from file</returns>
        public int[] ReadLineInt32Array()
        {
            string line = ReadLine().Trim();
            if (line == "") { return Array.Empty<int>(); }

            string[] strings = line.Split(',');
            int[] res = new int[strings.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                string strValue = strings[i];
                try
                {
                    res[i] = int.Parse(strValue);
                }
                catch (ArgumentNullException e)
                {
                    throw new ArgumentNullException(e.Message + " Non-Numeric character in a numeric field on line " + Line);
                }
                catch (FormatException e)
                {
                    throw new FormatException(e.Message + " Non-Numeric character in a numeric field on line " + Line);
                }
            }
            return res;
        }

        /// <summary>
        /// Reads in an array of int values and their count
        /// </summary>
        public void ReadLineInt32Array(out int[] alValues, out int lNumValues)
        {
            alValues = ReadLineInt32Array();
            lNumValues = alValues.Length;
        }

        /// <summary>
        /// Reads in a text block
        /// </summary>
        /// <returns>string</returns>
        public string ReadTextBlock()
        {
            int lNumLines = ReadLineInt32();
            StringBuilder block = new();
            // The first line is added without a separator so the result has exactly lNumLines-1
            // "\n" joins; a count of 0 gives an empty string.
            if (lNumLines > 0) { block = new StringBuilder(ReadLine()); }

            for (int i = 1; i < lNumLines; i++)
            {
                block.Append("\n" + ReadLine());
            }
            return block.ToString();
        }

        /// <summary>
        /// Read in a colors hex value
        /// </summary>
        public Color? ReadColor()
        {
            // A null line at the end of the stream is passed to the extension as it is, so what
            // happens then depends on TryHexToNullableColor.
            var res = _reader.ReadLine().TryHexToNullableColor(out var color);
            if (!res) { throw new FormatException($"Invalid color on line {Line}"); }

            return color;
        }

        /// <summary>
        /// Parses legacy stringlist format to proper string dictionary
        /// </summary>
        /// <returns>the settings dictionary</returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FormatException"></exception>
        public IDictionary<string, string> ReadSettingsDictionary()
        {
            // A JSON "null" text deserializes to null, so this falls back to an empty dictionary
            // rather than returning null.
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(ReadTextBlock())
                   ?? new Dictionary<string, string>();
        }
        #endregion

        #region Write Functions
        /// <summary>
        /// creates a new output file
        /// </summary>
        /// <param name="strFilename">string filename</param>
        public void CreateFile(string strFilename)
        {
            CloseFile();

            _writer = new TextStreamWriter();
            _writer.CreateFile(strFilename);
        }

        /// <summary>
        /// Writes just a string to the specified file
        /// </summary>
        /// <param name="strString">the string to write</param>
        public void WriteText(string strString)
        {
            _writer.WriteText(strString);
        }

        /// <summary>
        /// Writes an empty line to the specified file
        /// </summary>
        /// <param name="lNumBlankLines">the integer number of blank lines</param>
        public void WriteBlankLines(int lNumBlankLines)
        {
            for (int i = 0; i < lNumBlankLines; i++)
            {
                _writer.WriteBlankLines(1);
            }
        }

        /// <summary>
        /// writes a line with just a string to the specified file
        /// </summary>
        public void WriteLine(string strString)
        {
            // Embedded line breaks would split one value across several lines and shift every
            // later read, so they are flattened to spaces.
            strString = strString.Replace("\r", " ");
            strString = strString.Replace("\n", " ");
            _writer.WriteLine(strString);
        }


        /// <summary>
        /// writes a line with just a boolean to the specified file
        /// </summary>
        public void WriteLine(bool bValue)
        {
            this.WriteLine(bValue ? "True" : "False");
        }

        /// <summary>
        /// puts a double in file X.smy and skips to a new line
        /// </summary>
        public void WriteLine(double dValue)
        {
            // Doubles are written with 15 significant digits so the value survives a round trip
            // through ReadLineDouble.
            this.WriteLine(dValue.ToFriendlyString(15, null));
        }

        /// <summary>
        /// puts an array of doubles in file X.dat and skips to a new line
        /// </summary>
        public void WriteLineDoubleArray(double[] adValues, int lNumValues)
        {
            if (lNumValues > 0)
            {
                // Only the first lNumValues entries are written, and lNumValues must not exceed
                // the array length; the trailing blank line ends the row.
                this.WriteText(adValues[0].ToFriendlyString(15, null));
                for (int i = 1; i < lNumValues; i++)
                {
                    this.WriteText("," + adValues[i].ToFriendlyString(15, null));
                }
            }
            this.WriteBlankLines(1);
        }

        /// <summary>
        /// writes a Liststring object (or List string with the right encapsulation in the int) to a file
        /// </summary>
        /// <param name="oValue">List of strings</param>
        public void WriteLineList<T>(List<T> oValue)
        {
            this.WriteLine(oValue.Count);
            foreach (T x in oValue)
            {
                this.WriteLine(x.ToString());
            }
        }

        /// <summary>
        /// puts an int in file X.dat and skips to a new line
        /// </summary>
        public void WriteLine(int lValue)
        {
            this.WriteLine(lValue.ToString());
        }

        /// <summary>
        /// puts a long in file X.dat and skips to a new line
        /// </summary>
        public void WriteLine(long lValue)
        {
            this.WriteLine(lValue.ToString());
        }

        /// <summary>
        /// puts an array of ints in file X.dat and skips to a new line
        /// </summary>
        public void WriteLineInt32Array(int[] alValues)
        {
            // A null or empty array writes just a line break, which ReadLineInt32Array reads back
            // as an empty array.
            if (!((alValues == null) || (alValues.Length == 0)))
            {
                this.WriteText(string.Join(",", alValues));
            }
            this.WriteBlankLines(1);
        }
        /// <summary>
        /// puts a block of text in the required format in file X.dat and skips to a new line
        /// </summary>
        /// <param name="strTextBlock">string TextBlock</param>
        public void WriteTextBlock(string strTextBlock)
        {
            // "\r\n" is collapsed first so it becomes one break and not two, for example "a\r\nb"
            // gives two lines, not three.
            strTextBlock = strTextBlock.Replace(("\r\n"), "\r");
            strTextBlock = strTextBlock.Replace(("\n"), "\r");

            // Splitting never yields zero parts, so even an empty string writes a count of 1
            // followed by one empty line.
            string[] strLines = strTextBlock.Split(new string[] { "\r" }, StringSplitOptions.None);
            int lNumLines = strLines.Length;
            _writer.WriteLine(lNumLines.ToString());

            if (lNumLines > 0)
            {
                for (int i = 0; i <= lNumLines - 1; i++)
                {
                    _writer.WriteLine(strLines[i]);
                }
            }
        }

        /// <summary>
        /// Write a colors hex value
        /// </summary>
        public void WriteColor(Color? color)
        {
            _writer.WriteLine(color.NullableColorToHex(string.Empty));
        }

        /// <summary>
        /// Writes legacy formatted sting list on the <see cref="TextStream"/>.
        /// </summary>
        /// <remarks>
        /// This method is designed to be sparingly used.
        /// </remarks>
        /// <param name="settings">The settings to write</param>
        public void WriteSettingsDictionary(IDictionary<string, string> settings)
        {
            // Indented JSON spans several lines, so it is stored as a text block that
            // ReadSettingsDictionary reads back whole.
            WriteTextBlock(JsonConvert.SerializeObject(settings, Formatting.Indented));
        }
        #endregion

        internal TextStreamWriter _writer;
        internal TextStreamReader _reader;
    }
}
