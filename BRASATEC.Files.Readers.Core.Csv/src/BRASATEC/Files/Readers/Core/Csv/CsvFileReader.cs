/*
 * Base class for CSV readers that turn a stream into typed records. A derived class assigns
 * CsvReader and then calls CreateErrorResultIfBadHeaderAsync before anything else, because
 * ReadDataRowsAsync sizes every row check from the header that call reads. ReadDataRowsAsync then
 * streams one record per non-blank row. Each row is checked for field count before ReadRecordCore
 * parses it. Enumeration ends at the end of the data or just after the first failed record.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using CsvHelper;

namespace BRASATEC.Files.Readers.Core.Csv
{
    public abstract class CsvFileReader<TResult, TRecord> : IDisposable
        where TResult : ReadResult, new()
        where TRecord : ReadResult, new()
    {
        /// <summary>
        /// The null-conditional call means disposing before CsvReader is assigned does nothing.
        /// </summary>
        public void Dispose()
        {
            CsvReader?.Dispose();
        }

        /// <summary>
        /// Only runs on a current row that holds some non-whitespace field and exactly numColumns
        /// fields.
        /// </summary>
        protected abstract TRecord ReadRecordCore(int numColumns);

        protected CsvReader CsvReader { get; set; }

        protected async Task<TResult> CreateErrorResultIfBadHeaderAsync()
        {
            try
            {
                // The first row read is taken as the header, so an empty stream ends up returning
                // the FileMustHaveData error.
                if (!await CsvReader.ReadAsync().ConfigureAwait(false) || !CsvReader.ReadHeader())
                {
                    return new TResult
                    {
                        Successful = false,
                        Error = FileReaderMessages.FileMustHaveData
                    };
                }
                // Null signals that the header was read and data rows can follow.
                return null;
            }
            catch (BadDataException exception)
            {
                return new TResult
                {
                    Successful = false,
                    Error = string.Format(CsvFileReaderMessages.BadDataMessage, exception.ReadingContext.Row)
                };
            }
        }

        protected async IAsyncEnumerable<TRecord> ReadDataRowsAsync([EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // The header must already have been read, or HeaderRecord has no length to give.
            var numColumns = CsvReader.Context.HeaderRecord.Length;
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var record = await TryReadRecordAsync(numColumns).ConfigureAwait(false);
                if (record is null)
                {
                    break;
                }

                // A failed record is still yielded, so the caller receives the error before the
                // loop stops.
                yield return record!;

                if (record.Successful is false)
                {
                    break;
                }
            }
        }

        async Task<TRecord> TryReadRecordAsync(int numColumns)
        {
            try
            {
                var hasMoreRows = false;
                // Rows whose fields are all empty or whitespace are skipped; for example, a row of
                // ", ," is passed over and the next row is read.
                while ((hasMoreRows = await CsvReader.ReadAsync().ConfigureAwait(false)) is true)
                {
                    if (RecordHasData())
                    {
                        break;
                    }
                }

                // The stream ran out without a non-blank row, and the null return ends the
                // enumeration.
                if (hasMoreRows is false)
                {
                    return null;
                }

                var errorRecord = CreateErrorRecordIfNotRectangle(numColumns);
                if (errorRecord is not null)
                {
                    return errorRecord;
                }

                return ReadRecordCore(numColumns);
            }
            catch (BadDataException exception)
            {
                return new TRecord
                {
                    Successful = false,
                    Error = string.Format(CsvFileReaderMessages.BadDataMessage, exception.ReadingContext.Row)
                };
            }
        }

        bool RecordHasData()
        {
            foreach (var column in CsvReader.Context.Record)
            {
                if (string.IsNullOrWhiteSpace(column) is false)
                {
                    return true;
                }
            }
            return false;
        }

        TRecord? CreateErrorRecordIfNotRectangle(int numColumns)
        {
            // For example, a four-column header and a row with three fields give an error with
            // that row number, 3 and 4.
            var numFields = CsvReader.Context.Record.Length;
            if (numFields != numColumns)
            {
                return new TRecord
                {
                    Successful = false,
                    Error = string.Format(
                        CsvFileReaderMessages.FileNotRectangular,
                        CsvReader.Context.Row,
                        numFields,
                        numColumns)
                };
            }
            return null;
        }
    }
}
