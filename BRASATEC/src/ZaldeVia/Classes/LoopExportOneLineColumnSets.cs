using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Exports Loops where only 1 loop instance is contained per line, and the cell or column
    /// is a set.
    /// </summary>
    /// <seealso cref="LoopExporter" />
    [ExcludeFromCodeCoverage]
    [Obsolete("The feature this was created for doesn't seem like it was ever finished, and users don't have it. Remove in v10")]
    public class LoopExportOneLineColumnSets : LoopExporter
    {
        #region Properties
        public string Loop { get; set; }

        public List<LoopColumnSet> LoopColumnSets { get; set; }
        #endregion

        #region Overrides
        protected override string FileExt => "_columnsets.csv";

        protected override void WriteLoopHeader(IList<ExportSymbol> oSymbolTable, IProgress<ProgressUpdate> progress)
        {
            // Both writers throw, so this exporter cannot produce a file.
            throw new NotSupportedException();
        }

        protected override void WriteLoopRecord(IList<ExportSymbol> oSymbolTable)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
