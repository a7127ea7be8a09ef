/*
 * Sets the data-field limit for a general interviewing license from its size label. The respondent
 * limit is left to the LicenseInfo constructor. "Academic" shares the 500-field tier and "Academic
 * Research" shares the unlimited tier, while no license at all gives 50 fields.
 */
namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    using Abstractions.Models;

    internal class GeneralInterviewingLicenseInfo : LicenseInfo
    {
        private const int CiwSize50 = 50;
        private const int CiwSize100 = 100;
        private const int CiwSize500 = 500;
        private const int CiwSize1000 = 1000;
        /// <summary>
        /// Represented as int.MaxValue, so any int count stays within the limit.
        /// </summary>
        private const int CiwSizeUnlimited = int.MaxValue;
        private const string LicenseSizeCiwSize100 = "100 Data Fields";
        private const string LicenseSizeCiwSize500 = "500 Data Fields";
        private const string LicenseSizeCiwSize1000 = "1000 Data Fields";
        private const string LicenseSizeCiwSizeUnlimited = "Unlimited";

        public GeneralInterviewingLicenseInfo(License license)
            : base(license)
        {
            // Only a missing license gets the 50-field default. A present license whose size
            // matches no case keeps GeneralSize at 0, below that default.
            if (license != null)
            {
                switch (license.Size)
                {
                    case LicenseSizeCiwSize100:
                        this.GeneralSize = CiwSize100;
                        break;

                    case LicenseSizeCiwSize500:
                    case "Academic":
                        this.GeneralSize = CiwSize500;
                        break;

                    case LicenseSizeCiwSize1000:
                        this.GeneralSize = CiwSize1000;
                        break;

                    // Both labels map to int.MaxValue.
                    case LicenseSizeCiwSizeUnlimited:
                    case "Academic Research":
                        this.GeneralSize = CiwSizeUnlimited;
                        break;
                }
            }
            else
            {
                this.GeneralSize = CiwSize50;
            }
        }
    }
}
