/*
 * Writes exported records into an SPSS .sav file through the Curiosity.SPSS SpssWriter. The calls
 * must come in a fixed order. OpenFile creates the output stream. PrepForExport turns the export
 * symbols into SPSS variable definitions and builds the writer over that stream. WriteRecord is
 * then called once per record with the same symbols in the same order, and each symbol's position
 * becomes its column. CloseFile, or Dispose, releases the writer and then the stream.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Curiosity.SPSS.DataReader;
using Curiosity.SPSS.SpssDataset;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Exports to SPSS, using value labels and field widths; the stream and writer fields carry
    /// state from one call to the next, so one instance handles one export.
    /// </summary>
    public class SpssExportFile : IExportFile, IDisposable
    {
        /// <summary>
        /// Int16.MaxValue is 32767, which caps both the width of a string variable and the number
        /// of UTF-8 bytes kept from a string value.
        /// </summary>
        private const int MaxStringLength = Int16.MaxValue; // 32K (defined by SPSS)
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Created by OpenFile and wrapped by the writer in PrepForExport; CloseFile disposes it
        /// and sets it to null.
        /// </summary>
        private FileStream _fileStream;
        /// <summary>
        /// Null until PrepForExport runs, so WriteRecord fails if it is called before
        /// PrepForExport.
        /// </summary>
        private SpssWriter _writer;

        public SpssExportFile(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
        }

        /// <summary>
        /// Set to true by WriteRecord the first time a string value is shortened, and never set
        /// back to false for this instance.
        /// </summary>
        public bool OpenEndsWereTruncated { get; private set; }

        public bool UsesValueLabels
        {
            get { return true; }
        }

        public bool WantsWidth
        {
            get { return true; }
        }

        public String Filename { get; private set; }

        public void OpenFile(string filename)
        {
            // Only the extension changes, so "out\\data.txt" becomes "out\\data.sav" in the same
            // folder.
            Filename = Path.ChangeExtension(filename, ".sav");
            string strErrorMsg;
            // The export manager decides whether an existing file may be replaced; a refusal
            // throws its message before any file is created.
            if (!_lighthouseProject.ExportManager.ShouldOverwriteFile(Filename, out strErrorMsg))
                throw new Exception(strErrorMsg);

            // FileMode.Create truncates a file that already exists, so this line only runs after
            // the overwrite check has passed.
            _fileStream = new FileStream(Filename, FileMode.Create, FileAccess.Write);
        }

        /// <summary>
        /// Builds one SPSS variable for each export symbol, reporting progress per symbol, then
        /// creates the writer over the stream that OpenFile opened.
        /// </summary>
        public void PrepForExport(IList<ExportSymbol> exportSymbols, IProgress<ProgressUpdate> progress)
        {
            // Keeps the order of exportSymbols, so variable i describes the value that WriteRecord
            // later puts in record[i].
            IList<Variable> ExportSymbolsToSpssVariables()
            {
                var spssVariables = new List<Variable>();
                // One manager serves the whole loop, so variable names are made unique across all
                // symbols of this export.
                var uniqueVarLabelManager = new UniqueLabelManager(null, false, false, "{0}");

                for (var i = 0; i < exportSymbols.Count; i++)
                {
                    var symbol = exportSymbols[i];
                    // An empty or null name stops the whole header build before the writer exists.
                    if (string.IsNullOrEmpty(symbol.Name))
                        throw new ArgumentNullException("exportSymbol", "The name of the export symbol is null");

                    progress?.Report(new ProgressUpdate(i + 1, 0, exportSymbols.Count,
                        "Writing export symbol to SPSS header: " + symbol.Name));

                    // The SPSS-specific label is preferred over the symbol name; the second
                    // argument lets the manager record the name, so a later duplicate gets a
                    // different one.
                    var varName = uniqueVarLabelManager.Uniqueify(symbol.SPSSVariableLabel ?? symbol.Name, true);
                    // The variable label falls back to the unique name, so every variable has a
                    // label. Only String symbols become SPSS strings; every other type is numeric.
                    var spssVar = new Variable(varName)
                    {
                        Label = string.IsNullOrEmpty(symbol.VariableLabel) ? varName : symbol.VariableLabel,
                        Type = (symbol.ExportType == ExportFieldType.String ? DataType.String : DataType.Numeric),
                        Width = symbol.Width,
                        TextWidth = symbol.Width,
                        MissingValueType = MissingValueType.NoMissingValues
                    };

                    // DateTime symbols get the SPSS date-time format, and Numeric and ListItem get
                    // Float; everything else falls to AlphaNumeric and keeps the writer's default
                    // formats.
                    var format = symbol.ExportType switch
                    {
                        ExportFieldType.DateTime => FormatType.DateTime,
                        ExportFieldType.Numeric => FormatType.Float,
                        ExportFieldType.ListItem => FormatType.Float,
                        _ => FormatType.AlphaNumeric
                    };
                    if (format != FormatType.AlphaNumeric)
                    {
                        var decimals = symbol.NumDecimalPlaces;
                        // Decimals are pulled inside the width only when they exceed it: width 3
                        // with 5 decimals becomes 2, while 3 decimals in width 3 stays at 3.
                        if (decimals > 0 && decimals > symbol.Width)
                            decimals = symbol.Width - 1;
                        // Print and write formats are identical, so SPSS shows values with the
                        // same width and decimals that were exported.
                        spssVar.PrintFormat = new OutputFormat(format, symbol.Width, decimals);
                        spssVar.WriteFormat = new OutputFormat(format, symbol.Width, decimals);
                    }

                    // Keys are doubles because SPSS value labels attach to numeric values.
                    var valueLabels = new Dictionary<double, string>();
                    foreach (var pair in symbol.ValueLabels)
                    {
                        // Blank labels are skipped, so a value without a readable label gets no
                        // entry.
                        if (string.IsNullOrWhiteSpace(pair.Label)) continue;
                        var value = Convert.ToDouble(pair.Value);
                        // Dictionary.Add throws if two labelled pairs convert to the same double,
                        // for example "1" and "1.0".
                        valueLabels.Add(value, pair.Label);
                    }

                    spssVar.ValueLabels = valueLabels;
                    spssVariables.Add(spssVar);
                }

                return spssVariables;
            }

            var variables = ExportSymbolsToSpssVariables();

            // The file label carries the project label, so the .sav file records which project it
            // came from.
            var options = new SpssOptions
            {
                Label = $"Lighthouse [project = {_lighthouseProject.GetProjectLabel()}]"
            };

            // No multiple-response sets are written; the writer takes the stream that OpenFile
            // created.
            _writer = new SpssWriter(_fileStream, variables, Array.Empty<Mrset>(), options);
        }

        public void WriteRecord(IList<ExportSymbol> exportSymbols)
        {
            // Turns exported text into the double stored for a numeric variable, after rounding to
            // decimalPlaces and checking the width.
            double FormatSpssNumber(string numberAsString, int maxWidth, int decimalPlaces)
            {
                // Numbers in TAB/CSV export are normalized to a single standard format (always use '.' as the decimal place)
                // even if the survey uses ',' as the decimal point character.
                // For SPSS export, all numbers that are not integers need decimalPlaces set for them;
                // erroring if this has not been done in the project. This seems to be a sensible approach to match
                // what SPSS is doing elsewhere.
                if (string.IsNullOrWhiteSpace(numberAsString))
                    return 0;

                // ensure that decimals are converted if the float format is comma instead of dot "."
                if (_lighthouseProject.FormatSettings.AllowCommaAsDecimal && numberAsString.IndexOf(',') >= 0)
                    numberAsString = numberAsString.Replace(",", ".");

                // Invariant culture expects '.', so this parse relies on the comma replacement
                // above; AllowThousands also accepts a ',' that is still present when commas are
                // not decimal points.
                if (double.TryParse(numberAsString, NumberStyles.Float | NumberStyles.AllowThousands,
                        CultureInfo.InvariantCulture, out var number))
                {
                    // Math.Round rounds half to even by default, so "2.5" with 0 decimals becomes
                    // 2, and "1,5" with commas allowed becomes 1.5 and then 2.
                    number = Math.Round(number, decimalPlaces);
                    // The width is checked on the rounded value, so 12345.6 with 0 decimals
                    // becomes "12346", which passes a width of 5.
                    if (number.ToString().Length > maxWidth)
                        throw new Exception(
                            $"The following numeric value is too wide:\n\n{number}\n\n(The maximum width expected is {maxWidth} character(s).)");
                }

                return number;
            }

            // Kept outside the try block so the error handler can name the symbol that was being
            // written when the failure happened.
            ExportSymbol currentSymbol = null;
            try
            {
                // Values go in by symbol index, so the list must have the same order and count as
                // the one given to PrepForExport.
                var record = _writer.CreateRecord();
                for (var i = 0; i < exportSymbols.Count; i++)
                {
                    currentSymbol = exportSymbols[i];

                    // A symbol with missing data writes nothing, and its slot keeps whatever
                    // CreateRecord put there.
                    if (currentSymbol.ExportType == ExportFieldType.String)
                    {
                        if (!currentSymbol.MissingData)
                        {
                            var stringData = currentSymbol.Data;
                            var symbolWidth = currentSymbol.Width;
                            // The width is capped at 32767 before the byte check, so the byte
                            // limit never exceeds what SPSS accepts.
                            if (symbolWidth > MaxStringLength)
                                symbolWidth = MaxStringLength;

                            // Limit the string length to 32K (MaxStringLength)
                            while (Encoding.UTF8.GetByteCount(stringData) > symbolWidth)
                            {
                                // One character is removed per pass until the UTF-8 byte count
                                // fits: "héllo!" is 7 bytes, so width 5 gives "héll". The loop
                                // counts bytes because multi-byte characters take more than one
                                // byte each.
                                stringData = stringData.Substring(0, stringData.Length - 1);
                                OpenEndsWereTruncated = true;
                            }

                            record[i] = stringData;
                        }
                    } else if (!currentSymbol.MissingData)
                    {
                        if (currentSymbol.ExportType == ExportFieldType.DateTime)
                        {
                            // The data holds seconds after the Perl epoch, parsed as an Int32, and
                            // is converted into SPSS's numeric date value.
                            var date = DateTimeExtensions.PerlEpoch.AddSeconds(Convert.ToInt32(currentSymbol.Data));
                            record[i] = Variable.GetValueFromDate(date);
                        }
                        else
                        {
                            // Width and decimals come from the symbol, the same values
                            // PrepForExport used for the variable's format.
                            record[i] = FormatSpssNumber(currentSymbol.Data, currentSymbol.Width,
                                currentSymbol.NumDecimalPlaces);
                        }
                    }
                }

                // The record is handed to the writer only after every field has been filled, so a
                // failure part-way through writes no partial record.
                _writer.WriteRecord(record);
            }
            catch (Exception ex)
            {
                // The rethrown exception names the failing symbol and keeps the original message.
                if (currentSymbol != null)
                    throw new Exception($"An error occurred while writing symbol '{currentSymbol.Name}'.\n\n{ex.Message}");
            }
        }

        public void CloseFile()
        {
            // The writer is disposed first, while the stream it writes to is still open, and only
            // then is the stream disposed. Setting both fields to null makes a second call do
            // nothing.
            if (_writer != null)
            {
                _writer.Dispose();
                _writer = null;
            }

            if (_fileStream != null)
            {
                _fileStream.Dispose();
                _fileStream = null;
            }
        }

        public void Dispose()
        {
            // Dispose does the same work as CloseFile, so a using block closes the file even if
            // the export fails.
            CloseFile();
        }
    }
}
