/*
 * Writes each record as one CSV row with a column per export symbol: the header holds the
 * CSV-formatted symbol names and each record holds the FormatAns values in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class LoopExportAllOneLine : LoopExporter
    {
        #region Implementation of LoopExporter
        protected override string FileExt => "_alloneline.csv";

        protected override void WriteLoopHeader(IList<ExportSymbol> oSymbolTable, IProgress<ProgressUpdate> progress)
        {
            progress?.Report(new ProgressUpdate(double.NaN, "Writing Loop All One Line Header"));

            // Columns follow symbol table order, so records line up with the header only if every
            // call passes its symbols in that same order.
            Writer.WriteLine(string.Join(",", oSymbolTable.Select(s => FormatCsvValueHelpers.FormatCsvString(s.Name))));
        }

        protected override void WriteLoopRecord(IList<ExportSymbol> oSymbolTable)
        {
            Writer.WriteLine(string.Join(",", oSymbolTable.Select(FormatAns)));
        }
        #endregion
    }
}
