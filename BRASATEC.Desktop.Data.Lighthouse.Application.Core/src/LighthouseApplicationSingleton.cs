/*
 * Holds the process-wide application object, which is built when this class is first used because
 * the static initializer reads the Lazy at once; Instance can be reassigned.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    [ExcludeFromCodeCoverage]
    public static class LighthouseApplicationSingleton
    {
        private static readonly System.Lazy<ILighthouseApplication> _application = new System.Lazy<ILighthouseApplication>(() =>
        {
            return new LighthouseApplication();
        });

        public static ILighthouseApplication Instance { get; set; } = _application.Value;
    }
}
