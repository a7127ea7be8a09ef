// Stand-in for Curiosity.SPSS's SpssWriter (the library is not served here): writes an uncompressed SPSS system
// file (.sav): header, variable records (long names, very long strings), value labels, UTF-8 encoding record and
// the cases. Multiple-response sets are not written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Curiosity.SPSS.SpssDataset;

namespace Curiosity.SPSS.DataReader
{
    /// <summary>
    /// Only the file label is offered here. The library's options also cover other settings, such
    /// as whether the cases are compressed, and this writer has no such choice.
    /// </summary>
    public class SpssOptions
    {
        /// <summary>
        /// The file label (up to 64 bytes are stored).
        /// </summary>
        public string Label { get; set; }
    }

    public class SpssWriter : IDisposable
    {
        private const double SystemMissing = -double.MaxValue;
        private const int MaxShortStringWidth = 255;
        private const int VeryLongSegmentWidth = 252;

        private static readonly Encoding TextEncoding = new UTF8Encoding(false);

        private readonly Stream _output;
        private readonly BinaryWriter _writer;
        private readonly Variable[] _variables;
        private readonly List<int[]> _segmentWidths = new List<int[]>();
        private long _caseCountPosition;
        private int _caseCount;
        private bool _disposed;

        public SpssWriter(Stream output, IEnumerable<Variable> variables, IEnumerable<Mrset> mrsets, SpssOptions options)
        {
            _output = output;
            _writer = new BinaryWriter(output, TextEncoding, true);
            _variables = variables.ToArray();
            foreach (var variable in _variables)
            {
                _segmentWidths.Add(SegmentWidths(variable));
            }

            WriteDictionary(options ?? new SpssOptions());
        }

        /// <summary>
        /// An empty case: one value per variable, null meaning missing.
        /// </summary>
        public object[] CreateRecord() => new object[_variables.Length];

        public void WriteRecord(object[] record)
        {
            for (int i = 0; i < _variables.Length; i++)
            {
                var value = i < record.Length ? record[i] : null;
                if (_variables[i].Type == DataType.Numeric)
                {
                    _writer.Write(value == null ? SystemMissing : Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
                    continue;
                }

                var bytes = TextEncoding.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? "");
                var widths = _segmentWidths[i];
                for (int s = 0; s < widths.Length; s++)
                {
                    int start = widths.Length == 1 ? 0 : s * VeryLongSegmentWidth;
                    int chunk = widths.Length == 1 ? widths[0] : Math.Min(VeryLongSegmentWidth, widths[s]);
                    WritePadded(bytes, start, chunk, Slots(widths[s]) * 8);
                }
            }
            _caseCount++;
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _writer.Flush();
            if (_output.CanSeek)
            {
                var end = _output.Position;
                _output.Position = _caseCountPosition;
                _writer.Write(_caseCount);
                _writer.Flush();
                _output.Position = end;
            }
            _writer.Dispose();
        }

        private static int Slots(int width) => width == 0 ? 1 : (width + 7) / 8;

        /// <summary>
        /// The stored widths of the variable's segments: one 0 for a number, one width for a string up to 255
        /// bytes, else 255-wide segments of 252 bytes each with the rest in the last.
        /// </summary>
        private static int[] SegmentWidths(Variable variable)
        {
            if (variable.Type == DataType.Numeric)
            {
                return new[] { 0 };
            }

            int width = Math.Max(1, variable.TextWidth > 0 ? variable.TextWidth : variable.Width);
            if (width <= MaxShortStringWidth)
            {
                return new[] { width };
            }

            int count = (width + VeryLongSegmentWidth - 1) / VeryLongSegmentWidth;
            var widths = new int[count];
            for (int s = 0; s < count; s++)
            {
                widths[s] = s < count - 1 ? MaxShortStringWidth : width - VeryLongSegmentWidth * (count - 1);
            }
            return widths;
        }

        private void WriteDictionary(SpssOptions options)
        {
            var now = DateTime.Now;
            _writer.Write(Encoding.ASCII.GetBytes("$FL2"));
            WriteFixed("@(#) SPSS DATA FILE Curiosity.SPSS stand-in", 60);
            _writer.Write(2);                                   // layout code
            _writer.Write(_segmentWidths.Sum(w => w.Sum(Slots)));  // 8-byte slots per case
            _writer.Write(0);                                   // not compressed
            _writer.Write(0);                                   // no weight variable
            _caseCountPosition = _output.CanSeek ? _output.Position : 0;
            _writer.Write(-1);                                  // case count, set on Dispose
            _writer.Write(100.0);                               // compression bias
            WriteFixed(now.ToString("dd MMM yy", System.Globalization.CultureInfo.InvariantCulture), 9);
            WriteFixed(now.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), 8);
            WriteFixed(options.Label ?? "", 64);
            _writer.Write(new byte[3]);

            var shortNames = new List<string>();
            var usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var dictionaryIndex = new int[_variables.Length];
            var longNames = new StringBuilder();
            var veryLongStrings = new StringBuilder();
            int slot = 1;
            for (int i = 0; i < _variables.Length; i++)
            {
                var variable = _variables[i];
                var widths = _segmentWidths[i];
                dictionaryIndex[i] = slot;
                for (int s = 0; s < widths.Length; s++)
                {
                    var shortName = ShortName(s == 0 ? variable.Name : variable.Name + s, usedNames);
                    if (s == 0)
                    {
                        shortNames.Add(shortName);
                        if (longNames.Length > 0)
                        {
                            longNames.Append('\t');
                        }
                        longNames.Append(shortName).Append('=').Append(variable.Name);
                        if (widths.Length > 1)
                        {
                            veryLongStrings.Append(shortName).Append('=').Append(variable.TextWidth.ToString("D5")).Append('\0').Append('\t');
                        }
                    }
                    WriteVariableRecord(variable, widths[s], shortName, s == 0 ? variable.Label : null);
                    slot += Slots(widths[s]);
                }
            }

            for (int i = 0; i < _variables.Length; i++)
            {
                var labels = _variables[i].ValueLabels;
                if (_variables[i].Type != DataType.Numeric || labels == null || labels.Count == 0)
                {
                    continue;
                }
                _writer.Write(3);
                _writer.Write(labels.Count);
                foreach (var pair in labels)
                {
                    _writer.Write(pair.Key);
                    var bytes = Truncate(TextEncoding.GetBytes(pair.Value ?? ""), 120);
                    _writer.Write((byte)bytes.Length);
                    _writer.Write(bytes);
                    int used = bytes.Length + 1;
                    _writer.Write(new byte[(8 - used % 8) % 8]);
                }
                _writer.Write(4);
                _writer.Write(1);
                _writer.Write(dictionaryIndex[i]);
            }

            WriteInfoRecord(13, longNames.ToString());
            if (veryLongStrings.Length > 0)
            {
                WriteInfoRecord(14, veryLongStrings.ToString());
            }
            WriteInfoRecord(20, "UTF-8");

            _writer.Write(999);
            _writer.Write(0);
        }

        private void WriteVariableRecord(Variable variable, int width, string shortName, string label)
        {
            int format = (variable.PrintFormat ?? DefaultFormat(variable, width)).ToInt32();
            int writeFormat = (variable.WriteFormat ?? DefaultFormat(variable, width)).ToInt32();
            var labelBytes = string.IsNullOrEmpty(label) ? null : Truncate(TextEncoding.GetBytes(label), 255);

            _writer.Write(2);
            _writer.Write(width);
            _writer.Write(labelBytes == null ? 0 : 1);
            _writer.Write(0);                                   // no missing values
            _writer.Write(format);
            _writer.Write(writeFormat);
            WriteFixed(shortName, 8);
            if (labelBytes != null)
            {
                _writer.Write(labelBytes.Length);
                _writer.Write(labelBytes);
                _writer.Write(new byte[(4 - labelBytes.Length % 4) % 4]);
            }

            // Each further 8 bytes of a string take a continuation record.
            for (int extra = 1; extra < Slots(width); extra++)
            {
                _writer.Write(2);
                _writer.Write(-1);
                _writer.Write(0);
                _writer.Write(0);
                _writer.Write(0);
                _writer.Write(0);
                WriteFixed("", 8);
            }
        }

        private static OutputFormat DefaultFormat(Variable variable, int width) =>
            width == 0
                ? new OutputFormat(FormatType.Float, variable.Width > 0 ? variable.Width : 8, 2)
                : new OutputFormat(FormatType.AlphaNumeric, width);

        private void WriteInfoRecord(int subtype, string text)
        {
            var bytes = TextEncoding.GetBytes(text);
            _writer.Write(7);
            _writer.Write(subtype);
            _writer.Write(1);
            _writer.Write(bytes.Length);
            _writer.Write(bytes);
        }

        /// <summary>
        /// A unique upper-case name of at most 8 bytes, starting with a letter.
        /// </summary>
        private static string ShortName(string name, HashSet<string> usedNames)
        {
            var cleaned = new string((name ?? "").ToUpperInvariant().Where(c => c < 128 && (char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$' || c == '.')).ToArray());
            if (cleaned.Length == 0 || !char.IsLetter(cleaned[0]))
            {
                cleaned = "V" + cleaned;
            }
            var candidate = cleaned.Length > 8 ? cleaned.Substring(0, 8) : cleaned;
            for (int n = 1; usedNames.Contains(candidate); n++)
            {
                var suffix = n.ToString();
                candidate = (cleaned.Length > 8 - suffix.Length ? cleaned.Substring(0, 8 - suffix.Length) : cleaned) + suffix;
            }
            usedNames.Add(candidate);
            return candidate;
        }

        private static byte[] Truncate(byte[] bytes, int max) => bytes.Length <= max ? bytes : bytes.Take(max).ToArray();

        private void WriteFixed(string text, int length)
        {
            var bytes = TextEncoding.GetBytes(text ?? "");
            WritePadded(bytes, 0, length, length);
        }

        private void WritePadded(byte[] bytes, int start, int take, int length)
        {
            int count = Math.Max(0, Math.Min(take, bytes.Length - start));
            if (count > 0)
            {
                _writer.Write(bytes, start, count);
            }
            for (int i = count; i < length; i++)
            {
                _writer.Write((byte)' ');
            }
        }
    }
}
