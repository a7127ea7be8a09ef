/*
 * Contract for creating a CsvHelper reader over a stream for a given culture.
 */
using System.Globalization;
using System.IO;
using CsvHelper;

namespace BRASATEC.Files.Readers.Core.Csv
{
    public interface ICsvFileReaderConfigurationService
    {
        CsvReader CreateCsvReader(Stream stream, CultureInfo cultureInfo);
    }
}
