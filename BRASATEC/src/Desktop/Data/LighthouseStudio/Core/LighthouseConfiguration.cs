/*
 * Reads the EnableBetaFeatures app setting as a flag. A missing key counts as "False", and any
 * value that bool.Parse rejects also gives false instead of throwing.
 */
using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.LighthouseStudio.Core
{
    [ExcludeFromCodeCoverage]
    internal static class LighthouseConfiguration
    {
        public static bool AreBetaFeaturesEnabled
        {
            get
            {
                try
                {
                    return bool.Parse(ConfigurationManager.AppSettings["EnableBetaFeatures"] ?? "False");
                }
                catch
                {
                    return false;
                }
            }
        }
    }
}
