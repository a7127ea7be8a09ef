/*
 * Reads a MaxDiff design CSV in which each data row gives a version, a set and the items shown in
 * that set. It checks every row against the expected version and set order and the item range,
 * then groups the rows into one result per version. ReadDesignFileAsync resets the shared counters
 * and checks the header, ReadRecordCore checks one row and advances the counters, and ProcessSets
 * groups rows and checks the total row count. ProcessSets is a lazy async iterator, so rows are
 * read only while Designs is enumerated. The stream must stay open until then, and the reader must
 * not start another file first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Files.Design.Binary;
using BRASATEC.Files.Readers.Core;
using BRASATEC.Files.Readers.Core.Csv;

namespace Files.Readers.MaxDiff.Design.Csv
{
    public class MaxDiffDesignCsvFileReader : CsvFileReader<MaxDiffDesignFileReadResult, MaxDiffDesignSetWithVersionReadModel>, IMaxDiffDesignCsvFileReader
    {
        /// <summary>
        /// Next version and set that the rows must carry. ReadRecordCore advances them, and
        /// ReadDesignFileAsync resets them to 1 for every file.
        /// </summary>
        private int _expectedVersion = 1;
        private int _expectedSet = 1;
        private int _itemCount;
        private int _versionCount;
        private int _setCount;

        private const string FileDescription = "design";

        private readonly ICsvFileReaderConfigurationService _csvFileReaderConfigurationService;

        public MaxDiffDesignCsvFileReader(ICsvFileReaderConfigurationService csvFileReaderConfigurationService)
        {
            _csvFileReaderConfigurationService = csvFileReaderConfigurationService ?? throw new System.ArgumentNullException(nameof(csvFileReaderConfigurationService));
        }

        public async Task<MaxDiffDesignFileReadResult> ReadDesignFileAsync(Stream stream, MaxDiffDesignReaderProjectSettings readerSettings, int versionCount, CancellationToken cancellationToken)
        {
            // Both casts throw InvalidCastException unless DesignFileInfo is a
            // MaxDiffExerciseInfo.
            _itemCount = ((MaxDiffExerciseInfo)readerSettings.DesignFileInfo).IncludedItems.Count;
            _setCount = ((MaxDiffExerciseInfo)readerSettings.DesignFileInfo).SetCount;
            _versionCount = versionCount;
            _expectedVersion = 1;
            _expectedSet = 1;

            cancellationToken.ThrowIfCancellationRequested();

            CsvReader = _csvFileReaderConfigurationService.CreateCsvReader(stream, readerSettings.CultureInfo);
            // The first record is a header, which is checked below before any data row is read.
            CsvReader.Configuration.HasHeaderRecord = true;

            var badHeaderResult = await CreateErrorResultIfBadHeaderAsync()
                .ConfigureAwait(false);

            if (badHeaderResult is not null)
            {
                return badHeaderResult;
            }

            // No row is read here. ProcessSets runs only when the caller enumerates Designs, so
            // Successful true means only that the header passed.
            var designs = ProcessSets(ReadDataRowsAsync(cancellationToken));
            return new MaxDiffDesignFileReadResult
            {
                Successful = true,
                Designs = designs
            };
        }

        /// <summary>
        /// Checks the current row and returns a failed model with a message at the first bad field.
        /// Column numbers in the messages are one-based.
        /// </summary>
        protected override MaxDiffDesignSetWithVersionReadModel ReadRecordCore(int numColumns)
        {
            var csvReaderRow = CsvReader.Context.Row;

            if (!CsvReader.TryGetField(0, out int version))
            {
                return new MaxDiffDesignSetWithVersionReadModel
                {
                    Successful = false,
                    Error = string.Format(CsvFileReaderMessages.FileDataNotInteger, csvReaderRow, FileDescription, 1)
                };
            }

            // Rows must come in version-major order with no gaps, so the version must equal the
            // counter exactly.
            if (version != _expectedVersion)
            {
                return new MaxDiffDesignSetWithVersionReadModel
                {
                    Successful = false,
                    Error = $"Row {csvReaderRow} in the {FileDescription} file expected version {_expectedVersion} but found {version}."
                };
            }

            if (!CsvReader.TryGetField(1, out int set))
            {
                return new MaxDiffDesignSetWithVersionReadModel
                {
                    Successful = false,
                    Error = string.Format(CsvFileReaderMessages.FileDataNotInteger, csvReaderRow, FileDescription, 2)
                };
            }

            if (set != _expectedSet)
            {
                return new MaxDiffDesignSetWithVersionReadModel
                {
                    Successful = false,
                    Error = $"Row {csvReaderRow} in the {FileDescription} file expected set {_expectedSet} but found {set}."
                };
            }

            // The counters advance only after both checks pass. With _setCount 3 the expected
            // pairs run (1,1), (1,2), (1,3), (2,1).
            if (++_expectedSet > _setCount)
            {
                _expectedSet = 1;
                _expectedVersion++;
            }

            var items = new List<int>(numColumns);
            // Columns from the third onward hold item numbers.
            for (int iColumn = 2; iColumn < numColumns; iColumn++)
            {
                if (!CsvReader.TryGetField(iColumn, out int responseValue))
                {
                    return new MaxDiffDesignSetWithVersionReadModel
                    {
                        Successful = false,
                        Error = string.Format(CsvFileReaderMessages.FileDataNotInteger, csvReaderRow, FileDescription, iColumn + 1)
                    };
                }

                if (responseValue < 1 || responseValue > _itemCount)
                {
                    return new MaxDiffDesignSetWithVersionReadModel
                    {
                        Successful = false,
                        Error = $"Row {csvReaderRow} in the {FileDescription} file expected items between 1 and {_itemCount} but found {responseValue}.",
                    };
                }
                // Items are one-based in the file but stored zero-based, so item 5 of 10 is kept
                // as 4.
                items.Add(responseValue - 1);
            }
            return new MaxDiffDesignSetWithVersionReadModel
            {
                Successful = true,
                Version = version,
                Set = set,
                Items = items
            };
        }

        /// <summary>
        /// Groups each run of _setCount rows into one version result and stops at the first failed
        /// row. With versionCount 2 and _setCount 3, six rows give two results, and a seventh row
        /// yields both results followed by a too-many-rows error.
        /// </summary>
        async private IAsyncEnumerable<MaxDiffDesignReadModel> ProcessSets(IAsyncEnumerable<MaxDiffDesignSetWithVersionReadModel> sets)
        {
            var versionSets = new List<MaxDiffDesignSetWithVersionReadModel>();
            int totalExpectedDataRows = _versionCount * _setCount;
            int dataRowCount = 0;

            await foreach (var set in sets)
            {
                if (!set.Successful)
                {
                    yield return new MaxDiffDesignReadModel {Successful = false, Error = set.Error};
                    yield break;
                }

                versionSets.Add(set);
                if (versionSets.Count == _setCount)
                {
                    yield return new MaxDiffDesignReadModel { Successful = true, Version = set.Version, Sets = versionSets };
                    versionSets = new List<MaxDiffDesignSetWithVersionReadModel>();
                }

                // The count is checked after grouping, so an extra row has already started a new
                // group that is never yielded.
                if (++dataRowCount > totalExpectedDataRows)
                {
                    yield return new MaxDiffDesignReadModel
                    {
                        Successful = false,
                        Error = $"The {FileDescription} file had too many rows.  Expected {totalExpectedDataRows} data rows."
                    };
                    yield break;
                }
            }

            // A trailing partial group is dropped, and this error is yielded in its place.
            if (dataRowCount < totalExpectedDataRows)
            {
                yield return new MaxDiffDesignReadModel
                {
                    Successful = false,
                    Error = $"The {FileDescription} file had too few rows.  Expected {totalExpectedDataRows} data rows."
                };
            }
        }
    }

    public class MaxDiffDesignFileReadResult : ReadResult
    {
        /// <summary>
        /// Lazy sequence whose enumeration drives the actual row reading.
        /// </summary>
        public IAsyncEnumerable<MaxDiffDesignReadModel> Designs { get; set; }
    }

    public interface IMaxDiffDesignCsvFileReader
    {
        Task<MaxDiffDesignFileReadResult> ReadDesignFileAsync(Stream stream, MaxDiffDesignReaderProjectSettings readerSettings, int versionCount, CancellationToken cancellationToken);
    }
}
