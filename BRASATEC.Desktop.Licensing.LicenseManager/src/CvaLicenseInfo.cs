/*
 * Supplies CVA conjoint limits: a fixed limit of 15 levels, and an attribute limit that starts at
 * the demo value of 3 and is raised by the license size. Because the conjoint base reports
 * GeneralSize as the attribute size, the same number also serves as the general limit.
 */
namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    using Abstractions.Models;

    internal class CvaLicenseInfo : ConjointLicenseInfo
    {
        private const int CvaSizeAttributesDemo = 3;
        private const int CvaSizeAttributesLab = 10;
        private const int CvaSizeAttributes = 30;
        private const int CvaSizeLevels = 15;
        private const string LicenseSizeFull = "Full";

        public CvaLicenseInfo(License license)
            : base(license)
        {
            if (license != null)
            {
                // The constructor can assign the get-only AttributeSize override here. A null
                // license or an unmatched size keeps the demo value of 3, while "Academic" gives
                // 10.
                switch (license.Size)
                {
                    case "Academic":
                        this.AttributeSize = CvaSizeAttributesLab;
                        break;

                    case LicenseSizeFull:
                    case "Academic Research":
                        this.AttributeSize = CvaSizeAttributes;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the size for the attributes component.
        /// </summary>
        /// <remarks>
        /// Start as Demo size.
        /// </remarks>
        protected override int AttributeSize { get; } = CvaSizeAttributesDemo;

        /// <summary>
        /// Stays 15 for every license size, including the demo case.
        /// </summary>
        protected override int LevelSize { get; } = CvaSizeLevels;
    }
}
