/*
 * Registers one DefaultCsvFileReaderConfigurationService as a singleton under both the
 * CSV-specific and the general file reader configuration interfaces.
 */
using Microsoft.Extensions.DependencyInjection.Extensions;
using BRASATEC.Files.Readers.Core;
using BRASATEC.Files.Readers.Core.Csv;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class CsvCoreFileServiceCollectionExtensions
    {
        public static IServiceCollection AddDefaultCsvFileReaderConfigurationService(
            this IServiceCollection services)
        {
            // Both registrations share this single instance. TryAdd keeps any earlier registration
            // of either interface in place.
            var fileReaderConfigurationService = new DefaultCsvFileReaderConfigurationService();
            services.TryAddSingleton<ICsvFileReaderConfigurationService>(fileReaderConfigurationService);
            services.TryAddSingleton<IFileReaderConfigurationService>(fileReaderConfigurationService);
            return services;
        }
    }
}
