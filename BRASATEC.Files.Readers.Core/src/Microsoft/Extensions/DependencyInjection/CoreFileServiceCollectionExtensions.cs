/*
 * Registers DefaultFileReaderConfigurationService as the singleton IFileReaderConfigurationService
 * in a dependency injection container.
 */
using BRASATEC.Files.Readers.Core;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class CoreFileServiceCollectionExtensions
    {
        public static IServiceCollection AddDefaultFileReaderConfigurationService(this IServiceCollection services)
        {
            // TryAddSingleton keeps any registration of the interface made earlier.
            services.TryAddSingleton<IFileReaderConfigurationService, DefaultFileReaderConfigurationService>();
            return services;
        }
    }
}
