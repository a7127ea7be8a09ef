using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Security;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Csv;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Exports survey data to a CSV file, optionally with a labels file
    /// </summary>
    public class CsvExportFile : BRASATEC.ZaldeVia.Interfaces.IExportFile, IDisposable
    {
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// The writer that creates the file
        /// </summary>
        private CsvFileWriter _csvWriter = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvExportFile"/> class.
        /// </summary>
        /// <param name="lighthouseProject">The lighthouse project.</param>
        /// <param name="exportLabelsFile">if set to <c>true</c> [export labels file].</param>
        public CsvExportFile(ILighthouseProject lighthouseProject, bool exportLabelsFile = false)
        {
            _lighthouseProject = lighthouseProject;
            Filename = string.Empty;
            UsesValueLabels = exportLabelsFile;
        }

        #region IExportFile Members

        /// <summary>
        /// Gets a value indicating whether [open ends were truncated].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [open ends were truncated]; otherwise, <c>false</c>.
        /// </value>
        public bool OpenEndsWereTruncated => false;

        /// <summary>
        /// Gets a value indicating whether [uses value labels].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [uses value labels]; otherwise, <c>false</c>.
        /// </value>
        public bool UsesValueLabels { get; private set; } = false;

        /// <summary>
        /// Gets a value indicating whether [wants width].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [wants width]; otherwise, <c>false</c>.
        /// </value>
        public bool WantsWidth => false; // csv export not interested in Export 'Width' property for each symbol.

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string Filename { get; private set; } = string.Empty;

        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <exception cref="System.Exception">
        /// </exception>
        public void OpenFile(string filename)
        {
            // The requested extension is always replaced with .csv, so a caller passing
            // "results.txt" writes "results.csv"; the labels file name is later derived from this
            // value.
            Filename = Path.ChangeExtension(filename, ".csv");

            string strError;
            // The overwrite check runs before the writer is created, so a refused overwrite leaves
            // no writer open and nothing to close.
            if (!_lighthouseProject.ExportManager.ShouldOverwriteFile(Filename, out strError))
            {
                throw (new Exception(strError));
            }

            try
            {
                _csvWriter = new CsvFileWriter(Filename);
            }
            catch (Exception exc)
            {
                // Make sure the file gets closed
                CloseFile();

                // If I was unable to open the file for writing, throw an exception.
                throw new Exception(exc.Message + "\nCan't write to the file:\n" + Filename + "\nMake sure that no other programs have this file open and that the file is not read only.");
            }
        }

        /// <summary>
        /// Preps for export.
        /// </summary>
        /// <param name="exportSymbols">The export symbols.</param>
        /// <param name="progress">The progress.</param>
        public void PrepForExport(IList<ExportSymbol> exportSymbols, IProgress<BRASATEC.Shared.Progress.Abstractions.ProgressUpdate> progress)
        {
            // The labels file is written before the CSV header so it exists even if writing data
            // rows later fails; it depends on Filename set by OpenFile.
            if (UsesValueLabels)
                WriteLabelsFile(exportSymbols, progress);

            var headers = new List<object>();
            int symbolIndex;

            // create the header
            for (symbolIndex = 0; symbolIndex < exportSymbols.Count; symbolIndex++)
            {
                // Header order follows the export symbol order, and each record written later must
                // use the same list in the same order for columns to line up.
                headers.Add(exportSymbols[symbolIndex].Name);
                // Progress reaches 100 only on the last symbol; for 4 symbols it reports 25, 50,
                // 75, 100.
                progress?.Report(new BRASATEC.Shared.Progress.Abstractions.ProgressUpdate(
                                                NumericHelpers.ToPercentage(symbolIndex + 1, exportSymbols.Count, 100),
                                                "Writing CSV Header"));
            }
            //write out the header
            _csvWriter.WriteRecord(headers);
        }

        /// <summary>
        /// Writes the record.
        /// <ASSUMPTION>Records are written sequentially to the file.</ASSUMPTION>
        /// </summary>
        /// <param name="exportSymbols">The export symbols.</param>
        /// <exception cref="System.Exception">
        /// </exception>
        public void WriteRecord(IList<ExportSymbol> exportSymbols)
        {
            // Declared outside the try so the catch can name the symbol that was being formatted
            // when the failure happened.
            ExportSymbol symbol = null;
            try
            {

                var rowValues = new List<object>();
                // Write out the rest of this row
                for (int i = 0; i < exportSymbols.Count; i++)
                {
                    symbol = exportSymbols[i];
                    // Missing data is written as an empty cell rather than whatever the symbol's
                    // Data holds.
                    string data = symbol.MissingData ? string.Empty : symbol.Data;
                    rowValues.Add(FormatAns(data, symbol.ExportType, symbol.NumDecimalPlaces));
                }
                _csvWriter.WriteRecord(rowValues);
            }
            catch (Exception ex)
            {
                // An exception raised before the first symbol is assigned, such as with an empty
                // symbol list, is swallowed here and the row is silently not written.
                if (symbol != null)
                {
                    throw (new Exception("An error occurred while writing symbol '" + symbol.Name + "': " + ex.Message));
                }

            }
        }

        /// <summary>
        /// Closes the file.
        /// </summary>
        public void CloseFile()
        {
            _csvWriter?.Close();
            _csvWriter = null;
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            CloseFile();
        }

        /// <summary>
        /// Formats the ALT.
        /// </summary>
        /// <param name="strAns">The STR ANS.</param>
        /// <param name="enumExportType">Type of the enum export.</param>
        /// <param name="lMaxDecimals">The maximum decimals.</param>
        /// <returns></returns>
        private string FormatAns(string strAns, ExportFieldType enumExportType, int lMaxDecimals)
        {
            // An empty answer returns early, so the formatting helpers never see an empty string.
            // A null answer throws here instead.
            if (strAns.Length == 0)
           {
             return string.Empty;
            }
            string strPrefix = "";
            string strFinalStr;

            switch (enumExportType)
            {
                case ExportFieldType.String:
                    {
                        strFinalStr = strAns;
                        break;
                    }

                case ExportFieldType.Numeric:
                    {
                        strFinalStr = FormatCsvValueHelpers.FormatCsvNumber(strAns, lMaxDecimals);
                        break;
                    }

                case ExportFieldType.DateTime:
                    {
                        strFinalStr = FormatCsvValueHelpers.FormatCsvDateTime(strAns);
                        break;
                    }

                // List items are written as numbers, the same way as numeric fields, even though
                // the labels file declares them as text.
                case ExportFieldType.ListItem:
                    {
                        strFinalStr = FormatCsvValueHelpers.FormatCsvNumber(strAns, lMaxDecimals);
                        break;
                    }

                default:
                    {
                        // Unknown field types produce an empty cell rather than an error.
                        strFinalStr = "";

                        break;
                    }
            }
            return strPrefix + strFinalStr;
        }

        /// <summary>
        /// Writes the labels file.
        /// </summary>
        /// <param name="oExportSymbolTable">The o export symbol table.</param>
        /// <param name="progress">The progress.</param>
        /// <exception cref="System.AccessViolationException"></exception>
        /// <exception cref="System.Exception">
        /// </exception>
        private void WriteLabelsFile(IList<ExportSymbol> oExportSymbolTable, IProgress<BRASATEC.Shared.Progress.Abstractions.ProgressUpdate> progress)
        {
            string strLabelsFile = "";
            StreamWriter writer = null;
            try
            {
                progress?.Report(new BRASATEC.Shared.Progress.Abstractions.ProgressUpdate(
                                     Double.NaN,
                                     "Writing Labels File"));
                // The labels file sits beside the CSV with the same base name, so
                // "C:\out\results.csv" gives "C:\out\results.labels".
                strLabelsFile = Path.GetDirectoryName(Filename) + "\\" + Path.GetFileNameWithoutExtension(Filename) + ".labels";

                // The writer is opened with overwrite, not append, so any existing labels file is
                // replaced.
                writer = new StreamWriter(strLabelsFile, false, Encoding.UTF8);

                // The XML is built by hand as one unbroken line; every element opened below must
                // be closed in the same order for the file to stay well formed.
                writer.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                writer.Write("<sawtoothSoftwareLayout creator=\"Lighthouse Studio " + LighthouseApplicationSingleton.Instance.Version.FormatAsString('.', true, false, false) + "\">");
                writer.Write("<segmentationVariables>");

                for (int lIndex = 0; lIndex < oExportSymbolTable.Count; lIndex++)
                {
                    ExportSymbol oSymbol = oExportSymbolTable[lIndex];
                    progress?.Report(new BRASATEC.Shared.Progress.Abstractions.ProgressUpdate(NumericHelpers.ToPercentage(lIndex + 1, oExportSymbolTable.Count, 100d),
                                                                      "Writing to labels file"));

                    writer.Write("<variable column=\"" + (lIndex + 1).ToString() + "\"");
                    // The first exported column is always marked as the respondent id, so callers
                    // must put the id symbol first.
                    if (lIndex == 0)
                    {
                        writer.Write(" isRespondentId=\"true\"");
                    }

                    // Type and type-specific data formats
                    switch (oExportSymbolTable[lIndex].ExportType)
                    {
                        case ExportFieldType.Numeric:
                            {
                                // A numeric symbol with value labels is declared coded, and only
                                // coded columns get valueLabel entries below.
                                writer.Write(oExportSymbolTable[lIndex].HasValueLabels ? " variableType=\"coded\"" : " variableType=\"number\"");
                                break;
                            }
                        case ExportFieldType.String:
                        case ExportFieldType.DateTime:
                        case ExportFieldType.ListItem:
                            {
                                writer.Write(" variableType=\"text\"");
                                break;
                            }
                        default:
                            {
                                // Other types get no variableType attribute at all.
                                break;
                            }
                    }

                    writer.Write(">");

                    // XElement escapes the symbol name, so names containing XML characters such as
                    // '<' or '&' still produce valid markup.
                    writer.Write(new XElement("variableLabel", oExportSymbolTable[lIndex].Name).ToString());

                    if (oExportSymbolTable[lIndex].ExportType == ExportFieldType.Numeric && oExportSymbolTable[lIndex].HasValueLabels)
                    {
                        foreach (ExportSymbol.ValueLabel valLabelItem in oExportSymbolTable[lIndex].ValueLabels)
                        {
                            writer.Write("<valueLabel>");
                            // A null value writes an empty integerValue element rather than
                            // throwing.
                            writer.Write("<integerValue>" + valLabelItem.Value?.ToString() + "</integerValue>");
                            // Label text is escaped by hand here because it is concatenated into
                            // the markup rather than built with XElement.
                            writer.Write("<label>" + SecurityElement.Escape(valLabelItem.Label) + "</label>");
                            writer.Write("</valueLabel>");
                        }
                    }

                    writer.Write("</variable>");
                }

                writer.Write("</segmentationVariables>");

                writer.Write("</sawtoothSoftwareLayout>");
            }
            catch (AccessViolationException exc)
            {
                throw (new Exception(exc.Message + "\n\nCan't write to the file:\n\n" + strLabelsFile + "\n\nMake sure that no other programs have this file open and that the file is not read only."));
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on every exit path, so a failed write still releases the file handle, but
                // it leaves a partial labels file on disk.
                writer?.Close();
            }
        }

        #endregion
    }
}
