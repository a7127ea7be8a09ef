/*
 * Base for conjoint licenses, whose limits come as an attribute count and a level count that each
 * subclass supplies. GeneralSize simply returns the attribute count. GetSize answers General,
 * Attributes and Levels.
 */
namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    using System;
    using Abstractions.Models;

    internal abstract class ConjointLicenseInfo : LicenseInfo
    {
        protected ConjointLicenseInfo(License license)
            : base(license)
        {
        }

        /// <summary>
        /// Each subclass sets its own attribute limit, and GeneralSize reads this value.
        /// </summary>
        protected abstract int AttributeSize { get; }

        /// <summary>
        /// Each subclass sets its own limit on levels.
        /// </summary>
        protected abstract int LevelSize { get; }

        /// <inheritdoc />
        protected override int GeneralSize => this.AttributeSize;

        /// <inheritdoc />
        public override int GetSize(LicenseComponent licenseComponent)
        {
            switch (licenseComponent)
            {
                case LicenseComponent.General:
                    return this.GeneralSize;
                case LicenseComponent.Attributes:
                    return this.AttributeSize;
                case LicenseComponent.Levels:
                    return this.LevelSize;
                default:
                    // Respondents also ends up here, because this override does not fall back to
                    // the base GetSize.
                    throw new ArgumentOutOfRangeException(nameof(licenseComponent), licenseComponent, null);
            }
        }
    }
}
