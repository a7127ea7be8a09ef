/*
 * Three license-info types turn a license's size text into numeric limits. AcbcLicenseInfo sets
 * attribute and level limits on its conjoint base, CbcHbLicenseInfo sets a respondent limit, and
 * CbcLicenseInfo sets general, attribute and level limits and reports them through GetSize. The
 * Acbc and Cbc constructors start from demo values and change them only on an exact size match.
 * CbcHbLicenseInfo decides first on whether the license is current.
 */
using System;
using BRASATEC.Desktop.Licensing.Abstractions.Models;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    // Acbc license info
    internal class AcbcLicenseInfo : ConjointLicenseInfo
    {
        private const int AcbcSizeAttributesDemo = 10;
        private const int AcbcSizeAttributesLab = 12;
        private const int AcbcSizeAttributes = 100;
        private const int AcbcSizeLevelsDemo = 15;
        private const int AcbcSizeLevelsLab = 30;
        private const int AcbcSizeLevels = 250;
        private const string LicenseSizeFull = "Full";

        protected override int AttributeSize { get; } = AcbcSizeAttributesDemo;
        protected override int LevelSize { get; } = AcbcSizeLevelsDemo;

        public AcbcLicenseInfo(License license) : base(license)
        {
            // A null license or any size other than the three matched strings keeps the demo
            // limits of 10 attributes and 15 levels. "Full" and "Academic Research" share the top
            // tier of 100 attributes and 250 levels.
            switch (license?.Size)
            {
                case "Academic":
                    AttributeSize = AcbcSizeAttributesLab;
                    LevelSize = AcbcSizeLevelsLab;
                    break;
                case LicenseSizeFull:
                case "Academic Research":
                    AttributeSize = AcbcSizeAttributes;
                    LevelSize = AcbcSizeLevels;
                    break;
            }
        }
    }

    /// <summary>
    /// Limits respondents instead of attributes or levels. GetSize answers only for General and
    /// Respondents, and any other component throws.
    /// </summary>
    internal class CbcHbLicenseInfo : LicenseInfo
    {
        private const int MaxDemoRespondents = 5;

        public CbcHbLicenseInfo(License license) : base(license)
        {
            // A current license lifts the respondent limit to int.MaxValue, otherwise the limit is
            // 5. A null License fails the == true test and also gets 5.
            MaxRespondents = License?.IsCurrent() == true ? int.MaxValue : MaxDemoRespondents;
            // This runs after the current check, so an "Academic" license is capped at 250 whether
            // or not it is current. For example, a current Academic license goes from int.MaxValue
            // to 250.
            if (license?.Size == "Academic")
                MaxRespondents = 250;
        }
        
        public override int GetSize(LicenseComponent licenseComponent)
        {
            switch (licenseComponent)
            {
                case LicenseComponent.General:
                    return GeneralSize;
                case LicenseComponent.Respondents:
                    return MaxRespondents;
                default:
                    throw new ArgumentOutOfRangeException(nameof(licenseComponent), licenseComponent, null);
            }
        }
    }

    // Cbc license info
    internal class CbcLicenseInfo : LicenseInfo
    {
        private const int CbcSizeAttributesDemo = 3;
        private const int CbcSizeAttributes10 = 10;
        private const int CbcSizeAttributesAdm = 250;
        private const int CbcSizeLevels = 15;
        private const int CbcSizeLevelsAdm = 250;
        private const string LicenseSizeCbcSize10Attributes = "10 Attributes";
        private const string LicenseSizeCbcSize250AttributeAdm = "250 Attributes / ADM";
        /// <summary>
        /// These two back the Attributes and Levels components of GetSize and start at the demo
        /// values of 3 and 15.
        /// </summary>
        protected int AttributeSize { get; } = CbcSizeAttributesDemo;
        protected int LevelSize { get; } = CbcSizeLevels;

        public CbcLicenseInfo(License license) : base(license)
        {
            // With no license only GeneralSize is set, to the demo value 3, and the attribute and
            // level limits keep 3 and 15.
            if (license == null)
            {
                GeneralSize = CbcSizeAttributesDemo;
                return;
            }
            // An unmatched size leaves GeneralSize untouched here and the attribute and level
            // limits at 3 and 15.
            switch (license.Size)
            {
                case LicenseSizeCbcSize10Attributes:
                    GeneralSize = CbcSizeAttributes10;
                    AttributeSize = CbcSizeAttributes10;
                    LevelSize = CbcSizeLevels;
                    break;
                // Academic mixes tiers: the general limit is 250, but attributes and levels stay
                // at 10 and 15, the same as the "10 Attributes" size apart from GeneralSize.
                case "Academic":
                    GeneralSize = CbcSizeAttributesAdm;
                    AttributeSize = CbcSizeAttributes10;
                    LevelSize = CbcSizeLevels;
                    break;
                case LicenseSizeCbcSize250AttributeAdm:
                case "Academic Research":
                    GeneralSize = CbcSizeAttributesAdm;
                    AttributeSize = CbcSizeAttributesAdm;
                    LevelSize = CbcSizeLevelsAdm;
                    break;
            }
        }

        /// <summary>
        /// Maps each supported component to its limit. Any other value, such as Respondents, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override int GetSize(LicenseComponent licenseComponent)
        {
            switch (licenseComponent)
            {
                case LicenseComponent.General:
                    return GeneralSize;
                case LicenseComponent.Attributes:
                    return AttributeSize;
                case LicenseComponent.Levels:
                    return LevelSize;
                default:
                    throw new ArgumentOutOfRangeException(nameof(licenseComponent), licenseComponent, null);
            }
                        
        }
    }
}
