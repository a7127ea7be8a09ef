/*
 * Writes exported respondent records to one or more .xlsx workbooks, splitting the data by column
 * into groups of up to 15,000 symbols and by row into blocks of up to 1,000,000 respondents, with
 * each group and block pair held in its own FpSpread. Callers set NumRespondents and
 * RespondentNumbering, then call OpenFile, which fixes the base file name and the number of row
 * blocks. PrepForExport then checks every output name and builds the spreads with headers and cell
 * types. WriteRecord is called once per respondent, placing each value in the current row block
 * and advancing a per-spread row counter. CloseFile, also reached through Dispose, saves each
 * spread as its own numbered file, and the first export symbol is always the respondent
 * identifier, kept in column 0.
 */
using FarPoint.Excel;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.Progress.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.Classes
{
    internal class ExcelExportFile : IExportFile
    {
        private const int MaxExcelColumns2007 = 15_000; // Max varies by Excel version. Buffer probably wouldn't hurt anyone.
        private const int MaxExcelRows2007 = 1_000_000; // The xlsx limit is 1,048,576 rows; keep a buffer like the columns.

        readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Indexed [column group, row block]; each element is a separate spread with one sheet,
        /// later saved as its own file.
        /// </summary>
        FpSpread[,] _fpSpreads;
        /// <summary>
        /// Next row to write in each spread, indexed like _fpSpreads; WriteRecord advances every
        /// column group of a block together, so group 0's counter stands for the whole block.
        /// </summary>
        int[,] _rowIdx;
        /// <summary>
        /// Number of row blocks, set by OpenFile from NumRespondents.
        /// </summary>
        int _copySheets = 0;
        /// <summary>
        /// Number of column groups, set by PrepForExport from the symbol count.
        /// </summary>
        int _numberOfSheets = 0;

        public ExcelExportFile(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            Filename = string.Empty;
        }

        #region IExportFile Members
        /// <summary>
        /// Read by OpenFile and PrepForExport, so it must be set before OpenFile is called.
        /// </summary>
        public int NumRespondents { get; set; } = 0;
        public string RespondentNumbering { get; set; }
        public bool OpenEndsWereTruncated => false;
        public bool UsesValueLabels => false;
        public bool WantsWidth => false;
        public string Filename { get; private set; }

        /// <summary>
        /// Any extension on the given name is replaced with .xlsx, so data.csv becomes data.xlsx.
        /// </summary>
        public void OpenFile(string filename)
        {
            Filename = Path.ChangeExtension(filename, ".xlsx");

            // The base name is checked here, although CloseFile writes only the numbered names
            // derived from it; a refusal throws with the export manager's message.
            if (!_lighthouseProject.ExportManager.ShouldOverwriteFile(Filename, out string errorMsg)) throw new Exception(errorMsg);

            // Row blocks needed, rounded up: 2,500,000 respondents gives 2.5, so 3 blocks.
            // Zero respondents gives zero blocks and no files.
            double numSheets = NumRespondents / (double)MaxExcelRows2007;
            _copySheets = (int)Math.Ceiling(numSheets);
        }

        /// <summary>
        /// Needs OpenFile first, since it uses Filename and _copySheets.
        /// </summary>
        public void PrepForExport(IList<ExportSymbol> exportSymbols, IProgress<ProgressUpdate> progress)
        {
            // The respondent symbol at index 0 counts toward this total; for example, 20,000
            // symbols gives 1.33, which rounds up to 2 column groups.
            double maxResponseSheets = exportSymbols.Count / (double)MaxExcelColumns2007;
            // Check the numbered files that CloseFile will actually write. This runs before any
            // spread is made, so a refusal leaves nothing for CloseFile to save.
            var strSaveDir = Path.Combine(Path.GetDirectoryName(Filename), Path.GetFileNameWithoutExtension(Filename));
            var strSaveExt = Path.GetExtension(Filename);
            for (int s = 0; s < Math.Ceiling(maxResponseSheets); s++)
            {
                for (int c = 0; c < _copySheets; c++)
                {
                    var saveFilename = string.Format("{0}_{1}-{2}{3}", strSaveDir, s + 1, c + 1, strSaveExt);
                    if (!_lighthouseProject.ExportManager.ShouldOverwriteFile(saveFilename, out string overwriteMsg)) throw new Exception(overwriteMsg);
                }
            }

            _numberOfSheets = (int)Math.Ceiling(maxResponseSheets);
            _fpSpreads = new FpSpread[_numberOfSheets, _copySheets];
            _rowIdx = new int[_numberOfSheets, _copySheets];

            // The first symbol's type decides the cell type of column 0 in every spread.
            var oRespSymbol = exportSymbols[0];

            int totalColumns = exportSymbols.Count;
            for (int s = 0; s < _numberOfSheets; s++)
            {
                // Reset for each column group, because every group has the same row blocks.
                int respondents = NumRespondents;

                // Each block takes up to 1,000,000 rows from the remaining count; with 2,500,000
                // respondents the blocks get 1,000,000, 1,000,000 and 500,000 rows.
                for (int c = 0; c < _copySheets; c++, respondents -= MaxExcelRows2007)
                {
                    var sheet = new SheetView();
                    _fpSpreads[s, c] = new FpSpread();
                    _fpSpreads[s, c].Sheets.Add(sheet);
                    sheet.AutoCalculation = false;
                    sheet.AutoUpdateNotes = false;
                    // One column more than the symbols in this group; totalColumns shrinks by
                    // 15,000 per group, so with 20,000 symbols group 0 gets 15,001 columns and
                    // group 1 gets 5,001.
                    sheet.ColumnCount = Math.Min(totalColumns, MaxExcelColumns2007) + 1;
                    sheet.RowCount = Math.Min(respondents, MaxExcelRows2007);
                    sheet.Protect = false;

                    sheet.Columns[0].Label = RespondentNumbering;
                    sheet.Columns[0].VerticalAlignment = CellVerticalAlignment.Bottom;
                    sheet.Columns[0].Width = RespondentNumbering.GetPreferredWidth();

                    // DateTime values are written as formatted text, so they get a text cell type;
                    // a type outside these four cases keeps the default cell type.
                    switch (oRespSymbol.ExportType)
                    {
                        case ExportFieldType.DateTime:
                            sheet.Columns[0].CellType = new TextCellType() { MaxLength = Int32.MaxValue, Multiline = true, WordWrap = false };
                            break;

                        case ExportFieldType.ListItem:
                            sheet.Columns[0].CellType = new NumberCellType() { DecimalPlaces = 0, ShowSeparator = false, LeadingZero = LeadingZero.UseCellLocale };
                            sheet.Columns[0].HorizontalAlignment = CellHorizontalAlignment.Right;
                            break;

                        case ExportFieldType.Numeric:
                            sheet.Columns[0].CellType = new CurrencyCellType() { DecimalPlaces = oRespSymbol.NumDecimalPlaces, LeadingZero = LeadingZero.UseCellLocale, ShowCurrencySymbol = false };
                            sheet.Columns[0].HorizontalAlignment = CellHorizontalAlignment.Right;
                            break;

                        case ExportFieldType.String:
                            sheet.Columns[0].CellType = new TextCellType() { MaxLength = Int32.MaxValue, Multiline = true, WordWrap = false };
                            break;
                    }
                }
                totalColumns -= MaxExcelColumns2007;
            }

            // Starts at 1 because symbol 0 was already set up as column 0.
            for (int i = 1; i < exportSymbols.Count; i++)
            {
                // Symbols past the first group shift right by one to leave column 0 for the
                // respondent number; symbol 14,999 lands in group 0, column 14,999, and symbol
                // 19,999 in group 1, column 5,000.
                int sheetIdx = i / MaxExcelColumns2007;
                var oSymbol = exportSymbols[i];

                progress?.Report(new ProgressUpdate(double.NaN, "Writing Excel Header " + oSymbol.Name));

                for (int c = 0; c < _copySheets; c++)
                {
                    int colIdx;
                    if (i >= MaxExcelColumns2007)
                        colIdx = (i % MaxExcelColumns2007) + 1;
                    else
                        colIdx = i % MaxExcelColumns2007;

                    var sheet = _fpSpreads[sheetIdx, c].Sheets[0];
                    sheet.Columns[colIdx].Label = oSymbol.Name;
                    sheet.Columns[colIdx].VerticalAlignment = CellVerticalAlignment.Top;
                    // Header width is capped at 500; WriteRecord may widen the column later, under
                    // the same cap.
                    sheet.Columns[colIdx].Width = Math.Min(oSymbol.Name.GetPreferredWidth(), 500);

                    switch (oSymbol.ExportType)
                    {
                        case ExportFieldType.DateTime:
                            sheet.Columns[colIdx].CellType = new TextCellType() { MaxLength = Int32.MaxValue, Multiline = true, WordWrap = false };
                            break;

                        case ExportFieldType.ListItem:
                            sheet.Columns[colIdx].CellType = new NumberCellType() { DecimalPlaces = 0, ShowSeparator = false, LeadingZero = LeadingZero.UseCellLocale };
                            sheet.Columns[colIdx].HorizontalAlignment = CellHorizontalAlignment.Right;
                            break;

                        case ExportFieldType.Numeric:
                            sheet.Columns[colIdx].CellType = new CurrencyCellType() { DecimalPlaces = oSymbol.NumDecimalPlaces, LeadingZero = LeadingZero.UseCellLocale, ShowCurrencySymbol = false };
                            sheet.Columns[colIdx].HorizontalAlignment = CellHorizontalAlignment.Right;
                            break;

                        case ExportFieldType.String:
                            sheet.Columns[colIdx].CellType = new TextCellType() { MaxLength = Int32.MaxValue, Multiline = true, WordWrap = false };
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Call once per respondent after PrepForExport; the symbols must be in the same order as
        /// there, since the index alone picks the sheet and column.
        /// </summary>
        public void WriteRecord(IList<ExportSymbol> exportSymbols)
        {
            // Picks the first row block whose group-0 counter is below 1,000,000; after 1,000,000
            // records this moves to block index 1.
            int iCopyIdx = 0;
            while (_rowIdx[0, iCopyIdx] == MaxExcelRows2007)
            {
                iCopyIdx++;
            }
            ExportSymbol oRespSymbol = exportSymbols[0];
            // Writes the respondent value into column 0 of every column group; each iteration
            // touches a different spread.
            Parallel.For(0, _numberOfSheets, i =>
            {
                string strAns = "";
                if (!oRespSymbol.MissingData)
                {
                    switch (oRespSymbol.ExportType)
                    {
                        case ExportFieldType.DateTime:
                            strAns = FormatXlsDateTime(oRespSymbol.Data);
                            break;
                        case ExportFieldType.ListItem:
                        case ExportFieldType.Numeric:
                            strAns = FormatXlsNumber(oRespSymbol.Data, oRespSymbol.NumDecimalPlaces);
                            break;
                        case ExportFieldType.String:
                            strAns = oRespSymbol.Data;
                            break;
                    }
                }

                // All column groups of a block share the same counter value, so this row lines up
                // with the row used for the symbol values below.
                int iRowIdx = _rowIdx[i, iCopyIdx];
                _fpSpreads[i, iCopyIdx].Sheets[0].Cells[iRowIdx, 0].Value = strAns;
            });

            for (int i = 1; i < exportSymbols.Count; i++)
            {
                int sheetIdx = i / MaxExcelColumns2007;
                var oSymbol = exportSymbols[i];
                // Missing data, or a type outside the four cases, leaves the cell as an empty
                // string.
                string strAns = "";
                if (!oSymbol.MissingData)
                {
                    switch (oSymbol.ExportType)
                    {
                        case ExportFieldType.DateTime:
                            strAns = FormatXlsDateTime(oSymbol.Data);
                            break;
                        case ExportFieldType.ListItem:
                        case ExportFieldType.Numeric:
                            strAns = FormatXlsNumber(oSymbol.Data, oSymbol.NumDecimalPlaces);
                            break;
                        case ExportFieldType.String:
                            strAns = oSymbol.Data;
                            break;
                    }
                }

                int colIdx;
                if (i >= MaxExcelColumns2007)
                    colIdx = (i % MaxExcelColumns2007) + 1;
                else
                    colIdx = i % MaxExcelColumns2007;

                int iRowIdx = _rowIdx[sheetIdx, iCopyIdx];

                // Update column width if this string is wider
                var strWidth = strAns.GetPreferredWidth();
                // Columns only grow: a shorter value never narrows a column, and growth stops at
                // 500.
                if (strWidth > _fpSpreads[sheetIdx, iCopyIdx].Sheets[0].Columns[colIdx].Width)
                {
                    _fpSpreads[sheetIdx, iCopyIdx].Sheets[0].Columns[colIdx].Width = Math.Min(strWidth, 500);
                }

                _fpSpreads[sheetIdx, iCopyIdx].Sheets[0].Cells[iRowIdx, colIdx].Value = strAns;
            }

            // Advances the row for every column group in the current block only after all cells
            // are written, so the next record starts on a new row in each group.
            Parallel.For(0, _numberOfSheets, i =>
            {
                _rowIdx[i, iCopyIdx]++;
            });
        }

        /// <summary>
        /// Saves every spread; with base name data.xlsx, column group 1 and row block 2 go to
        /// data_1-2.xlsx.
        /// </summary>
        public void CloseFile()
        {
            try
            {
                ExcelSaveFlags saveExcel = ExcelSaveFlags.UseOOXMLFormat | ExcelSaveFlags.SaveAsXLSX;

                // Directory plus the name without its extension, so the group and block suffix
                // goes before .xlsx.
                var strDir = Path.Combine(Path.GetDirectoryName(Filename), Path.GetFileNameWithoutExtension(Filename));
                var strExt = Path.GetExtension(Filename);
                for (int s = 0; s < _numberOfSheets; s++)
                {
                    for (int c = 0; c < _copySheets; c++)
                    {
                        var saveFilename = string.Format("{0}_{1}-{2}{3}", strDir, s + 1, c + 1, strExt);
                        _fpSpreads[s, c].SaveExcel(saveFilename, saveExcel);
                    }
                }
            }
            catch (AccessViolationException ex)
            {
                // Replaces the error with one that names the base file and asks the user to close
                // other programs and clear read-only.
                throw new Exception(ex.Message + ", Can't write to the file:\n\n" + Filename + "\n\nMake sure that no other programs have this file open and that the file is not read-only.");
            }
            catch (Exception ex)
            {
                // An inner exception's message is merged into a new exception; otherwise the
                // original is rethrown with its stack trace.
                if (ex.InnerException != null)
                {
                    throw new Exception(ex.Message + ":" + ex.InnerException.Message);
                }

                throw;
            }
        }
        #endregion

        static string FormatXlsDateTime(string strAns)
        {
            // Data must hold a whole number of seconds counted from DateTimeExtensions.PerlEpoch;
            // text that isn't an Int32 makes Convert throw.
            DateTime dt = DateTimeExtensions.PerlEpoch.AddSeconds(Convert.ToInt32(strAns));
            // The sortable "s" pattern gives yyyy-MM-ddTHH:mm:ss; the T is then swapped for a
            // space, giving yyyy-MM-dd HH:mm:ss.
            string strFormattede = dt.ToString("s");
            if (strFormattede.IndexOf('T') >= 0)
            {
                strFormattede = strFormattede.Replace('T', ' ');
            }
            return strFormattede;
        }

        static string FormatXlsNumber(string numberAsString, int decimalPlaces)
        {
            // Parses with the current culture and rounds to the symbol's decimal places, so
            // 3.14159 with 2 places gives 3.14 and with 0 places gives 3; unparsable text is
            // returned unchanged.
            if (decimal.TryParse(numberAsString, out var number))
            {
                return number.ToString($"F{decimalPlaces}", CultureInfo.CurrentCulture);
            }
            return numberAsString;
        }

        /// <summary>
        /// Disposing runs the full save through CloseFile, so any save exception also escapes from
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            CloseFile();
        }
    }
}
