/*
 * Sets the MaxDiff item limit from the license size: 30 for "30 Items" or "Academic", 2000 for
 * "500 Items" or "Academic Research", and 20 when there is no license. The respondent limit comes
 * from the LicenseInfo constructor.
 */
namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    using Abstractions.Models;

    internal class MaxDiffLicenseInfo : LicenseInfo
    {
        private const int MaxDiffSizeDemo = 20;
        private const int MaxDiffSize30 = 30;
        private const int MaxDiffSize2000 = 2000;

        private const string LicenseSizeMaxDiffSize30Items = "30 Items";
        private const string LicenseSizeMaxDiffSize500Items = "500 Items";

        public MaxDiffLicenseInfo(License license)
            : base(license)
        {
            if (license != null)
            {
                // A present license with any other size keeps GeneralSize at 0; only a null
                // license gets the demo value of 20.
                switch (license.Size)
                {
                    case LicenseSizeMaxDiffSize30Items:
                    case "Academic":
                        this.GeneralSize = MaxDiffSize30;
                        break;

                    case LicenseSizeMaxDiffSize500Items:
                    case "Academic Research":
                        this.GeneralSize = MaxDiffSize2000;
                        break;
                }
            }
            else
            {
                this.GeneralSize = MaxDiffSizeDemo;
            }
        }
    }
}
