/*
 * Writes a fixed-width text export to two files. The ".tab" file holds one line per record, with
 * each field padded to the symbol's width and fields separated by one space. The ".lay" file lists
 * each field's label, starting column and width. OpenFile opens both files, PrepForExport writes
 * the layout, WriteRecord is called once per record, and CloseFile closes both.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Does not use value labels but needs field widths, because every value is padded or cut to a
    /// fixed width.
    /// </summary>
    public class TabExportFile : IExportFile, IDisposable
    {
        private readonly ILighthouseProject _lighthouseProject;
        private StreamWriter _layFile;

        /// <summary>
        /// Shares the base name of the .tab file and is only set by OpenFile.
        /// </summary>
        private string _layFileName;
        private StreamWriter _tabFile;

        public TabExportFile(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            Name = "";
            _layFileName = "";
        }

        public string Name { get; set; }

        /// <summary>
        /// Set to true when a string is cut to its width, and never set back to false for this
        /// instance.
        /// </summary>
        public bool OpenEndsWereTruncated { get; private set; }

        public bool UsesValueLabels
        {
            get { return false; }
        }

        public bool WantsWidth
        {
            get { return true; }
        }

        public string Filename
        {
            get { return Name; }
        }

        /// <summary>
        /// Both paths are checked for overwrite before either file is opened, so a refusal leaves
        /// both files untouched.
        /// </summary>
        public void OpenFile(string filename)
        {
            Name = Path.ChangeExtension(filename, ".tab");
            _layFileName = Path.ChangeExtension(filename, ".lay");
            string strErrorMsg;

            if (!_lighthouseProject.ExportManager.ShouldOverwriteFile(Name, out strErrorMsg))
                throw new Exception(strErrorMsg);
            if (!_lighthouseProject.ExportManager.ShouldOverwriteFile(_layFileName, out strErrorMsg))
                throw new Exception(strErrorMsg);
            try
            {
                _tabFile = new StreamWriter(Name, false, Encoding.UTF8);
                // UTF-8 without append, so existing files are replaced.
                _layFile = new StreamWriter(_layFileName, false, Encoding.UTF8);
            }
            catch (AccessViolationException e)
            {
                throw new AccessViolationException(e.Message + "\n\nCan't write to the file:\n\n" + Name +
                                                   "\n\nMake sure that no other programs have this file open and that the file is not read-only.");
            }
            catch (Exception)
            {
                // Closes whichever of the two writers did open before rethrowing; the
                // access-violation branch only rethrows with more detail.
                CloseFile();
                throw;
            }
        }

        public void PrepForExport(IList<ExportSymbol> exportSymbols, IProgress<ProgressUpdate> progress)
        {
            // Writes only the layout file; the .tab file gets its lines from WriteRecord.
            WriteHeader(exportSymbols, progress);
        }

        public void WriteRecord(IList<ExportSymbol> exportSymbols)
        {
            for (var iExportSymbolIndex = 0; iExportSymbolIndex < exportSymbols.Count; iExportSymbolIndex++)
            {
                // A single space goes between fields, which is the +1 column the layout adds after
                // each width.
                if (iExportSymbolIndex > 0)
                    _tabFile.Write(" ");

                var x = exportSymbols[iExportSymbolIndex];
                // Missing data becomes an empty string, which each formatter turns into a blank
                // field of the full width.
                var strData = x.MissingData ? "" : x.Data;
                strData = FormatAns(strData, x.ExportType, x.Width, x.NumDecimalPlaces);
                _tabFile.Write(strData);
            }

            _tabFile.WriteLine();
        }

        public void CloseFile()
        {
            _tabFile?.Close();
            _tabFile = null;
            _layFile?.Close();
            _layFile = null;
        }

        public void Dispose()
        {
            CloseFile();
        }

        /// <summary>
        /// Chooses a formatter by export type, with ListItem handled like Numeric. Any other type
        /// gives an empty string and so adds no width.
        /// </summary>
        private string FormatAns(string strAns, ExportFieldType enumExportType, int lWidth,
            int lMaxDecimals)
        {
            var strData = "";
            switch (enumExportType)
            {
                case ExportFieldType.String:
                    strData = FormatTabString(strAns, lWidth);
                    break;
                case ExportFieldType.Numeric:
                    strData = FormatTabNumber(strAns, lWidth, lMaxDecimals);
                    break;
                case ExportFieldType.DateTime:
                    strData = FormatTabDateTime(strAns, lWidth);
                    break;
                case ExportFieldType.ListItem:
                    strData = FormatTabNumber(strAns, lWidth, lMaxDecimals);
                    break;
            }

            return strData;
        }

        private static string FormatTabDateTime(string strAns, int lWidth)
        {
            // Only an exactly empty string counts as missing here; any other text must parse as an
            // Int32 number of seconds.
            if (strAns == "")
                return new string(' ', lWidth);

            // Convert seconds since perl epoch into a DateTime object
            var tmp = DateTimeExtensions.PerlEpoch.AddSeconds(Convert.ToInt32(strAns));

            // Print the date and the time in the invariant short date and short time formats
            var strTemp = tmp.ToString(new DateTimeFormatInfo().ShortDatePattern) + " " +
                          tmp.ToString(new DateTimeFormatInfo().ShortTimePattern);
            if (strTemp.Length > lWidth)
                throw new Exception("A date/time conversion exceeded the width of the date/time data field.");

            strTemp = strTemp.Trim();
            // Throws if the text is longer than the width; otherwise pads right, so
            // "03/05/2024 14:30" in width 18 gets two trailing spaces.
            strTemp += new string(' ', lWidth - strTemp.Length);
            return strTemp;
        }

        private string FormatTabNumber(string valueAsString, int maxWidth, int decimalPlaces)
        {
            // Blank input becomes spaces, so a missing number still fills its column.
            if (string.IsNullOrWhiteSpace(valueAsString))
                return new string(' ', maxWidth);

            // ensure that decimals are converted if the float format is comma instead of dot "."
            if (_lighthouseProject.FormatSettings.AllowCommaAsDecimal && valueAsString.IndexOf(',') >= 0)
                valueAsString = valueAsString.Replace(",", ".");

            string formattedValue = valueAsString;
            // An unparsable value is kept as typed and only checked for width. A parsed value is
            // printed with exactly decimalPlaces digits in the current culture, so its decimal
            // separator follows the machine's settings.
            if (decimal.TryParse(valueAsString, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value))
            {
                formattedValue = value.ToString(
                    string.Format("F{0}", decimalPlaces),
                    System.Globalization.CultureInfo.CurrentCulture);
            }

            if (formattedValue.Length > maxWidth)
                throw new Exception("The following numeric value is too wide:\n\n" + formattedValue + "\n\n(The maximum width expected is " + maxWidth + " character(s).)");

            // Numbers are right-aligned: "3.14159" with 2 decimals in width 6 becomes "  3.14".
            return formattedValue.PadLeft(maxWidth);
        }

        private string FormatTabString(string strAns, int lWidth)
        {
            string strOutput;
            // Check to make sure the contents are size-valid
            var strTemp = strAns;
            // The length is counted in characters, not bytes, so "abcdefg" in width 5 becomes
            // "abcde".
            if (strTemp.Length > lWidth)
            {
                strOutput = strTemp.Substring(0, lWidth);
                // Record that at least one open end was truncated to fit the export width
                OpenEndsWereTruncated = true;
            }
            else
            {
                strOutput = strTemp;
            }

            // Strings are left-aligned and padded with spaces to exactly lWidth characters.
            strOutput += new string(' ', lWidth - strOutput.Length);

            return strOutput;
        }

        private void WriteHeader(IEnumerable<ExportSymbol> oExportSymbolTable, IProgress<ProgressUpdate> progress)
        {
            _layFile.WriteLine("Data file layout for " + Name);
            _layFile.WriteLine();
            _layFile.WriteLine();
            _layFile.WriteLine("    QUESTION                                             BEGIN COL      FIELD LENGTH");
            _layFile.WriteLine();

            // Columns count from 1, and each field takes its width plus one separator: widths 5
            // and 3 start at columns 1 and 7, and the next field starts at 11.
            var iBeginCol = 1;
            foreach (var x in oExportSymbolTable)
            {
                // The TAB-specific label is preferred, and the symbol name is used when it is
                // null.
                var export_label = x.TabLayVariableLabel ?? x.Name;
                if (progress != null)
                    progress.Report(new ProgressUpdate(double.NaN,
                        "Writing export symbol to TAB header: " + export_label));

                //Write out label
                _layFile.Write(new string(' ', 4));
                // Labels are padded to 52 characters, so the start column lines up under its
                // header.
                _layFile.Write(export_label + new string(' ', 52 - export_label.Length));

                //Write out position
                _layFile.Write(new string(' ', 6 - iBeginCol.ToString().Length) + iBeginCol.ToString());
                _layFile.Write(new string(' ', 10));

                //Write out length
                _layFile.WriteLine(new string(' ', 6 - x.Width.ToString().Length) + x.Width.ToString());

                //Calculate new starting position
                iBeginCol = iBeginCol + x.Width + 1;
            }
        }
    }
}
