/*
 * Builds CsvHelper readers over a stream. Each reader gets a culture-specific configuration with
 * UTF-8 encoding, a 4 KB buffer and field trimming. The stream is wrapped in a text reader from
 * the inherited CreateStreamReader.
 */
using System.Globalization;
using System.IO;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;

namespace BRASATEC.Files.Readers.Core.Csv
{
    public class DefaultCsvFileReaderConfigurationService
        : DefaultFileReaderConfigurationService,
          ICsvFileReaderConfigurationService
    {
        public CsvReader CreateCsvReader(Stream stream, CultureInfo cultureInfo)
        {
            var configuration = DefaultConfiguration(cultureInfo);
            return CreateCsvReader(stream, configuration);
        }

        /// <summary>
        /// Specifies a default Configuration as per CsvHelper.
        /// </summary>
        /// <returns>Returns CsvConfiguration object</returns>
        CsvConfiguration DefaultConfiguration(CultureInfo cultureInfo)
        {
            // Whitespace is trimmed around fields and inside quotes. A null MissingFieldFound
            // means no callback runs when a requested field is missing.
            return new(cultureInfo)
            {
                Encoding = Encoding.UTF8,
                BufferSize = 4 * 1024, // 4K
                TrimOptions = TrimOptions.Trim | TrimOptions.InsideQuotes,
                MissingFieldFound = null
            };
        }

        CsvReader CreateCsvReader(Stream stream, CsvConfiguration configuration)
        {
            // The configuration's encoding and buffer size are passed through to the inherited
            // stream reader factory.
            var steamReader = CreateStreamReader(stream, configuration.Encoding, configuration.BufferSize);
            return new CsvReader(steamReader, configuration);
        }
    }
}
