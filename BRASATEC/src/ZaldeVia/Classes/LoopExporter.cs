/*
 * Base for CSV loop exporters. A caller opens a file named from a base path plus the subclass's
 * FileExt, writes one header, writes any number of records, then closes the file. WriteHeader and
 * WriteRecord run the subclass overrides through Write, so any failure closes the shared Writer
 * before rethrowing. FormatAns turns one symbol into its CSV cell text for the subclasses.
 */
using System;
using System.Collections.Generic;
using System.IO;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public abstract class LoopExporter
    {
        #region Members
        /// <summary>
        /// Null until Open succeeds and again after Close. Subclasses write through it, so their
        /// writes fail if called before Open.
        /// </summary>
        protected StreamWriter Writer;
        #endregion

        #region Methods
        protected abstract string FileExt { get; }

        protected abstract void WriteLoopHeader(IList<ExportSymbol> oSymbolTable, IProgress<ProgressUpdate> progress);

        protected abstract void WriteLoopRecord(IList<ExportSymbol> oSymbolTable);

        public virtual void Open(string strFileName, ILighthouseProject lighthouseProject)
        {
            // The overwrite check runs before anything is closed. A refusal throws with the
            // manager's message and leaves any open file untouched.
            if (!lighthouseProject.ExportManager.ShouldOverwriteFile(strFileName + FileExt, out var errorString))
            {
                throw new Exception(errorString);
            }

            // Closing first lets the same exporter be reopened without leaving the earlier stream
            // open.
            Close();
            Writer = new StreamWriter(strFileName + FileExt);
        }

        public virtual void WriteHeader(IList<ExportSymbol> oSymbolTable, IProgress<ProgressUpdate> progress)
        {
            Write(() => WriteLoopHeader(oSymbolTable, progress));
        }

        public virtual void WriteRecord(IList<ExportSymbol> oSymbolTable)
        {
            Write(() => WriteLoopRecord(oSymbolTable));
        }

        public virtual void Close()
        {
            if (Writer != null)
            {
                Writer.Close();
                Writer = null;
            }
        }
        #endregion

        #region Utility functions
        protected static string FormatAns(ExportSymbol oSymbol)
        {
            // Missing data yields an empty cell whatever the export type.
            if (oSymbol.MissingData)
            {
                return "";
            }

            switch (oSymbol.ExportType)
            {
                case ExportFieldType.String:
                    return FormatCsvValueHelpers.FormatCsvString(oSymbol.Data);
                case ExportFieldType.Numeric:
                    return FormatCsvValueHelpers.FormatCsvNumber(oSymbol.Data, oSymbol.NumDecimalPlaces);
                case ExportFieldType.DateTime:
                    return FormatCsvValueHelpers.FormatCsvDateTime(oSymbol.Data);
                // List items are written by their numeric value, the same way as Numeric. Unlisted
                // types give an empty cell.
                case ExportFieldType.ListItem:
                    return FormatCsvValueHelpers.FormatCsvNumber(oSymbol.Data, oSymbol.NumDecimalPlaces);
                default:
                    return "";
            }
        }
        #endregion

        /// <summary>
        /// Closes the file and rethrows the exception in the event of an error
        /// </summary>
        /// <param name="oWriteCmd">Command to be invoked that performs a write operation</param>
        private void Write(Action oWriteCmd)
        {
            // Close does nothing when Writer is already null, and the bare throw keeps the
            // original stack trace.
            try
            {
                oWriteCmd.Invoke();
            }
            catch (Exception)
            {
                Close();
                throw;
            }
        }
    }
}
