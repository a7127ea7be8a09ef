/*
 * Adds two helpers on License. IsCurrent compares the local clock with Expiration strictly, so a
 * license counts as expired at its exact expiration instant. The string helper formats Expiration
 * with the given culture's short date pattern.
 */
using BRASATEC.Desktop.Licensing.Abstractions.Models;
using System;
using System.Globalization;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>
    /// Internal utility methods for the BrasaTec.Desktop.Licensing.Sawtooth implementation of ILicense.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public static class PrideNexLicenseExtensions
    {
        public static bool IsCurrent(this License license)
        {
            return DateTime.Now < license.Expiration;
        }

        public static string GetLocalizedExpirationString(this License license, CultureInfo locale)
        {
            return license.Expiration.ToString("d", locale);
        }
    }
}
