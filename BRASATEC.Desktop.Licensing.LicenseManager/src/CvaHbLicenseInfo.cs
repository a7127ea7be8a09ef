/*
 * Turns a CVA HB license size into a general limit: 10 for "Academic", and 30 for "Full" or
 * "Academic Research".
 */
namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    using Abstractions.Models;

    internal class CvaHbLicenseInfo : LicenseInfo
    {
        private const int CvaHbSizeLab = 10;
        private const int CvaHbSize = 30;
        private const string LicenseSizeFull = "Full";

        public CvaHbLicenseInfo(License license)
            : base(license)
        {
            if (license != null)
            {
                // A null license or any other size leaves GeneralSize at 0.
                switch (license.Size)
                {
                    case "Academic":
                        this.GeneralSize = CvaHbSizeLab;
                        break;

                    case LicenseSizeFull:
                    case "Academic Research":
                        this.GeneralSize = CvaHbSize;
                        break;
                }
            }
        }
    }
}
