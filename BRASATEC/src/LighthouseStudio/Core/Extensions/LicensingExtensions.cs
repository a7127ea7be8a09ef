/*
 * Turns license limits from an ILicenseManager into feature checks and an upgrade target. Each
 * method reads one numeric limit for a product component and compares it with fixed thresholds. A
 * limit of int.MaxValue is treated as unlimited CIW.
 */
using BRASATEC.Desktop.Licensing.Abstractions;

namespace LighthouseStudio.Core.Extensions
{
    /// <summary>
    /// Contains extensions to the ILicensingManager.
    /// </summary>
    public static class LicensingExtensions
    {
        /// <summary>
        /// A CPT_CbcAdaptiveMaxDiff limit at or above this value counts as having ADM, and any
        /// lower limit does not.
        /// </summary>
        private const int CbcAdmMaxAttributes = 250;

        /// <summary>
        /// These are the CIW tiers in ascending order, and GetNextCiwSize steps from one tier to
        /// the next.
        /// </summary>
        private const int CiwSize50 = 50;
        private const int CiwSize100 = 100;
        private const int CiwSize500 = 500;
        private const int CiwSize1000 = 1000;
        private const int CiwSizeUnlimited = int.MaxValue;

        /// <summary>
        /// Determines if the the license has ADM.
        /// </summary>
        public static bool HasCbcAdm(this ILicenseManager licenseManager)
        {
            var attributeLimit = licenseManager.GetLicenseLimit(ProductCode.CPT, LicenseComponent.CPT_CbcAdaptiveMaxDiff);
            return attributeLimit >= CbcAdmMaxAttributes;
        }

        /// <summary>
        /// Determines of the license has unlimited CIW.
        /// </summary>
        public static bool IsCiwUnlimited(this ILicenseManager licenseManager)
        {
            var attributeLimit = licenseManager.GetLicenseLimit(ProductCode.ADV_CIW, LicenseComponent.ADV_CIW_Count);
            return attributeLimit == CiwSizeUnlimited;
        }

        /// <summary>
        /// Gets the next CIW size above the current license.
        /// </summary>
        public static int GetNextCiwSize(this ILicenseManager licenseManager)
        {
            // Private mode skips the license lookup and always offers the smallest tier.
            if (licenseManager.CurrentLicensingMode == LicensingMode.Private)
            {
                return CiwSize50;
            }

            var attributeLimit = licenseManager.GetLicenseLimit(ProductCode.ADV_CIW, LicenseComponent.ADV_CIW_Count);
            // Each tier maps to the one above it, so 100 gives 500, and unlimited stays unlimited.
            // A limit that matches no tier exactly, such as 0 or 200, falls back to 50.
            return attributeLimit == CiwSize50 ? CiwSize100 :
                   attributeLimit == CiwSize100 ? CiwSize500 :
                   attributeLimit == CiwSize500 ? CiwSize1000 :
                   attributeLimit == CiwSize1000 ? CiwSizeUnlimited :
                   attributeLimit == CiwSizeUnlimited ? CiwSizeUnlimited : CiwSize50;
        }
    }
}
