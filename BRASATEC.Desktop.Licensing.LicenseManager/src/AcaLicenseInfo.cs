/*
 * Sets the attribute limit of a conjoint license from the license's size text. The default is a
 * demo limit of 5 attributes. "10 Attributes" or "Academic" raise it to 10, and "30 Attributes" or
 * "Academic Research" raise it to 30. The level limit stays at 15 in every case.
 */
using BRASATEC.Desktop.Licensing.Abstractions.Models;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    internal class AcaLicenseInfo : ConjointLicenseInfo
    {
        private const int AcaSizeAttributes10 = 10;
        private const int AcaSizeAttributes30 = 30;
        private const int AcaSizeAttributesDemo = 5;
        private const int AcaSizeLevels = 15;
        private const string LicenseSizeAcaSize10Attributes = "10 Attributes";
        private const string LicenseSizeAcaSize30Attributes = "30 Attributes";

        protected override int AttributeSize { get; } = AcaSizeAttributesDemo;
        protected override int LevelSize { get; } = AcaSizeLevels;

        public AcaLicenseInfo(License license) : base(license)
        {
            // A null license or any other size keeps the demo limit of 5, because matching is by
            // exact, case-sensitive string.
            switch (license?.Size)
            {
                case LicenseSizeAcaSize10Attributes:
                case "Academic":
                    AttributeSize = AcaSizeAttributes10;
                    break;
                case LicenseSizeAcaSize30Attributes:
                case "Academic Research":
                    AttributeSize = AcaSizeAttributes30;
                    break;
            }
        }
    }
}
