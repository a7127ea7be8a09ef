/*
 * Route pieces for the license API: a version prefix and the licenses path posted to.
 */
namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public static class LicenseApiConstants
    {
        public const string LicenseApiBaseEndpoint = "v1";
        public const string GetLicensesEndpoint = "Licenses";
    }
}
