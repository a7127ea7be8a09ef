/*
 * Writes a MaxDiff design as CSV through a wrapped CsvFileWriter. The header row is "Version",
 * "Set" and then the item labels. After it comes one row per task: the 1-based version number, the
 * 1-based task number within that version, and that task's items as 1-based numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Files.Writers.MaxDiff.Design.Csv
{
    public class MaxDiffDesignCsvFileWriter
        : IDisposable
    {
        private readonly CsvFileWriter _writer;

        public MaxDiffDesignCsvFileWriter( string fileName, CultureInfo cultureInfo )
        {
            _writer = new CsvFileWriter( fileName, cultureInfo );
        }

        public void WriteDesign( MaxDiffDesign design, IList<string> itemLabels, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken )
        {
            progress?.Report( new ProgressUpdate( double.NaN, "Writing header..." ) );

            var records = new List<string>();

            records.AddRange( "Version", "Set" );
            records.AddRange( itemLabels );

            _writer.WriteRecord( records );
            cancellationToken.ThrowIfCancellationRequested();

            for( var xI = 0; xI < design.Versions.Length; ++xI )
            {
                progress?.Report( new ProgressUpdate( xI + 1, 0, design.Versions.Length, $"Writing version {xI + 1} of {design.Versions.Length}..." ) );

                for( var xJ = 0; xJ < design.Versions[ xI ].Tasks.Length; ++xJ )
                {
                    var taskRecords = new List<string>();
                    taskRecords.AddRange( string.Format( "{0}", xI + 1 ), string.Format( "{0}", xJ + 1 ) );
                    // Items are stored zero-based and written one-based, so items 0, 3 and 5
                    // become 1, 4 and 6.
                    taskRecords.AddRange( design.Versions[ xI ].Tasks[ xJ ].Items.Select( x => string.Format( "{0}", x + 1 ) ) );

                    _writer.WriteRecord( taskRecords );
                }

                // Cancellation is checked only after a whole version's rows, and once after the
                // header. A cancel therefore leaves every earlier row already written.
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Close and Dispose both forward to the wrapped writer.
        /// </summary>
        public void Close()
        {
            _writer.Close();
        }

        public void Dispose()
        {
            _writer?.Dispose();
        }
    }
}
