namespace BRASATEC.Desktop.Licensing.LicenseManager {
    using System;
    using Abstractions.Models;
    using PrideNex;

    /// <summary>
    /// This is the base size info for a license, which may be null. It supplies the General and
    /// Respondents limits.
    /// </summary>
    internal class LicenseInfo
    {
        public LicenseInfo(License license)
        {
            License = license;
            // A null license compares as null, not true, so it falls to the 50-respondent limit.
            if (License?.IsCurrent() == true)
            {
                MaxRespondents = int.MaxValue;
            } else {
                MaxRespondents = 50;
            }

            // This runs after the current/expired check and overrides it. An Academic license
            // always gets 250 respondents, even if it is current or expired.
            if (license?.Size == "Academic") {
                MaxRespondents = 250;
            }
        }

        /// <summary>
        /// Gets the license. Can be null.
        /// </summary>
        public License License { get; }

        /// <summary>
        /// Gets the general license size. Is not used on all surveys.
        /// </summary>
        protected virtual int GeneralSize { get; set; }

        /// <summary>
        /// Gets the maximum count of the respondents.
        /// </summary>
        protected virtual int MaxRespondents { get; set; }

        /// <summary>
        /// Gets the size for the given <paramref name="licenseComponent"/>.
        /// </summary>
        /// <param name="licenseComponent">The component.</param>
        public virtual int GetSize(LicenseComponent licenseComponent)
        {
            switch (licenseComponent)
            {
                case LicenseComponent.General:
                    return this.GeneralSize;
                case LicenseComponent.Respondents:
                    return this.MaxRespondents;
                default:
                    throw new ArgumentOutOfRangeException(nameof(licenseComponent), licenseComponent, null);
            }
        }
    }
}
