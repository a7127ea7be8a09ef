/*
 * Keeps a cached, per-product view of the user's licenses and exposes feature limits (attribute,
 * level, item and data-field counts) for the selected licensing mode, while forwarding sign-in and
 * account calls to a wrapped ILicensing service. UpdateLicenses asks that service for licenses of
 * every ProductCode, sorts the current ones into commercial, academic and academic-research
 * dictionaries, and works out which licensing modes are available. Setting CurrentLicensingMode
 * points the shared _currentLicenseSet at one of those dictionaries, or at a fresh one for Demo.
 * It then fills every missing product with a placeholder built from a null license, so the
 * per-product properties always find an entry, and publishes LicensingModeChanged. Nested
 * LighthouseLicenseInfo subclasses turn a license's Size string into numeric limits and fall back
 * to per-class default limits when the license is null or its size is not recognised.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using License = BRASATEC.Desktop.Licensing.Abstractions.Models.License;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Licensing.Abstractions;

namespace ZalmeRex.Core
{
    /// <summary>
    /// Implements ILicenseManager over an injected ILicensing. The per-product properties below
    /// index _currentLicenseSet directly, so they expect the CurrentLicensingMode setter to have
    /// run at least once to fill an entry for every product code.
    /// </summary>
    public class LicenseManager : ILicenseManager
    {
        /// <summary>
        /// Size strings that route a current license into the academic buckets in UpdateLicenses
        /// instead of the commercial one. The nested info classes compare against the same literal
        /// values for their own limits.
        /// </summary>
        private const string AcademicLabSize = "Academic";
        private const string AcademicResearchSize = "Academic Research";

        /// <summary>
        /// Description strings of every ProductCode value. These strings are what the service is
        /// queried with, and EnumerationExtensions.FromDescription maps them back to enum values.
        /// </summary>
        private readonly string[] _licensesWeCareAbout;
        private readonly ILicensing _licensing;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The dictionary every per-product property reads. It is the same object as
        /// _commercialLicenses, _academicLicenses or _academicResearchLicenses for those modes, so
        /// placeholders that UpdateLicenseSizes adds here also land in that mode's dictionary.
        /// </summary>
        private Dictionary<ProductCode, LighthouseLicenseInfo> _currentLicenseSet = new Dictionary<ProductCode, LighthouseLicenseInfo>();
        private Dictionary<ProductCode, LighthouseLicenseInfo> _commercialLicenses = new Dictionary<ProductCode, LighthouseLicenseInfo>();
        private Dictionary<ProductCode, LighthouseLicenseInfo> _academicLicenses = new Dictionary<ProductCode, LighthouseLicenseInfo>();
        private Dictionary<ProductCode, LighthouseLicenseInfo> _academicResearchLicenses = new Dictionary<ProductCode, LighthouseLicenseInfo>();
        /// <summary>
        /// The field initializer does not run the CurrentLicensingMode setter, so
        /// _currentLicenseSet stays empty until the setter is first called by UpdateLicenses or
        /// ClearCachedLicenses.
        /// </summary>
        private LicensingMode _currentLicensingMode = LicensingMode.Demo;

        /// <summary>
        /// Enum.GetValues lists the values in ascending order of their underlying values. Every
        /// value here must have a case in LicenseInfoFromProductCode, because UpdateLicenseSizes
        /// builds a placeholder for each one.
        /// </summary>
        private readonly ProductCode[] _productCodesWeCareAbout = Enum.GetValues(typeof(ProductCode)).Cast<ProductCode>().ToArray();

        public LicenseManager(ILicensing licensing,
                              IEventAggregator eventAggregator)
        {
            _licensing = licensing;
            _eventAggregator = eventAggregator;
            _licensesWeCareAbout = _productCodesWeCareAbout.Select(e => e.ToDescription()).ToArray();
        }

        /// <summary>
        /// Refreshes the cached dictionaries and the available modes from the wrapped service, then
        /// reselects a mode through the property setter so the placeholders are rebuilt and
        /// LicensingModeChanged is raised.
        /// </summary>
        public async Task UpdateLicenses()
        {
            try
            {
                // The mode is captured before anything is replaced so the user's choice can
                // survive the refresh when that mode is still available.
                var previousLicensingMode = CurrentLicensingMode;
                var licenses = await _licensing.GetLicenseInfoAsync(_licensesWeCareAbout);

                // A null result changes nothing: the dictionaries, LicensingModes and the current
                // mode keep their earlier values and no event is published.
                if (licenses != null)
                {
                    var currentAcademicLicenses = new Dictionary<ProductCode, LighthouseLicenseInfo>();
                    var currentAcademicResearchLicenses = new Dictionary<ProductCode, LighthouseLicenseInfo>();
                    var currentCommercialLicenses = new Dictionary<ProductCode, LighthouseLicenseInfo>();

                    // A set, so several licenses of the same kind add their mode only once.
                    ISet<LicensingMode> possibleLicensingModes = new HashSet<LicensingMode>();

                    foreach (var license in licenses)
                    {
                        // Only licenses whose IsCurrent() returns true are kept; the rest are
                        // skipped without affecting any mode.
                        if (license.IsCurrent())
                        {
                            // Converts the license's ProductID back to a ProductCode. If this step
                            // or the factory below throws, control jumps to the catch block before
                            // any field is replaced.
                            var currentProductCode = EnumerationExtensions.FromDescription<ProductCode>(license.ProductID);
                            var licenseInfo = LicenseInfoFromProductCode(currentProductCode, license);
                            // Academic and academic-research licenses are matched on the exact
                            // Size string. For a repeated product, the later license in the
                            // service's list overwrites the earlier one.
                            if (license.Size == AcademicLabSize)
                            {
                                currentAcademicLicenses[currentProductCode] = licenseInfo;
                                possibleLicensingModes.Add(LicensingMode.AcademicLab);
                            }
                            else if (license.Size == AcademicResearchSize)
                            {
                                currentAcademicResearchLicenses[currentProductCode] = licenseInfo;
                                possibleLicensingModes.Add(LicensingMode.AcademicResearch);
                            }
                            else
                            {
                                // For commercial licenses of one product, the license with the
                                // larger General size wins. For example, CIW licenses of "100 Data
                                // Fields" then "1000 Data Fields" give 100 and then 1000; since
                                // 1000 > 100 the second replaces the first. For conjoint products,
                                // General is the attribute count, so for CBC "250 Attributes /
                                // ADM" (250) beats "10 Attributes" (10).
                                if (!currentCommercialLicenses.TryGetValue(currentProductCode, out var existingLicenseInfo) ||
                                    licenseInfo.GetSize(LicenseSizeComponent.General) > existingLicenseInfo.GetSize(LicenseSizeComponent.General))
                                {
                                    currentCommercialLicenses[currentProductCode] = licenseInfo;
                                    possibleLicensingModes.Add(LicensingMode.Standard);
                                }
                            }
                        }
                    }

                    // All four fields are swapped only after classification has finished, so a
                    // failure earlier in the loop leaves the previous state whole. The setter
                    // below reassigns _currentLicenseSet in any case.
                    _currentLicenseSet = new Dictionary<ProductCode, LighthouseLicenseInfo>();
                    _academicLicenses = currentAcademicLicenses.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    _academicResearchLicenses = currentAcademicResearchLicenses.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    _commercialLicenses = currentCommercialLicenses.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                    // With no current license of any kind, Demo becomes the only mode, which keeps
                    // LicensingModes non-empty for the First() call below.
                    if (possibleLicensingModes.Count == 0)
                    {
                        possibleLicensingModes.Add(LicensingMode.Demo);
                    }

                    // Sorting uses the enum's underlying values, so First() below picks the
                    // lowest-valued available mode.
                    var sortedModes = possibleLicensingModes.ToList();
                    sortedModes.Sort();
                    LicensingModes = sortedModes;

                    // The setter always runs here, even when the mode is unchanged, so
                    // UpdateLicenseSizes refills placeholders in the new dictionaries and
                    // LicensingModeChanged is published on every successful refresh.
                    CurrentLicensingMode = LicensingModes.Contains(previousLicensingMode) ? previousLicensingMode : LicensingModes.First();
                }
            }
            catch (Exception ex)
            {
                // Any exception is only traced with its message; it is not rethrown, so callers
                // awaiting this method see it complete normally.
                Trace.WriteLine($"{DateTime.Now} - Unable to update licenses: {ex.Message}");
            }
        }

        /// <summary>
        /// Returns a new list of the raw License objects for a mode. Placeholders added by
        /// UpdateLicenseSizes carry a null LicenseInfo and are filtered out, so only licenses that
        /// came from the service are listed. Demo always yields an empty list, and an undefined
        /// enum value throws.
        /// </summary>
        public IList<License> GetLicensesForMode(LicensingMode licensingMode)
        {
            switch (licensingMode)
            {
                case LicensingMode.Demo:
                    return new List<License>();
                case LicensingMode.Standard:
                    return _commercialLicenses.Values.Where(l => l.LicenseInfo != null).Select(l => l.LicenseInfo).ToList();
                case LicensingMode.AcademicLab:
                    return _academicLicenses.Values.Where(l => l.LicenseInfo != null).Select(l => l.LicenseInfo).ToList();
                case LicensingMode.AcademicResearch:
                    return _academicResearchLicenses.Values.Where(l => l.LicenseInfo != null).Select(l => l.LicenseInfo).ToList();
                default:
                    throw new ArgumentOutOfRangeException(nameof(licensingMode), licensingMode, null);
            }
        }

        /// <summary>
        /// Drops all cached license data without calling the service, for example after sign-out,
        /// because SignOutAsync does not touch these dictionaries.
        /// </summary>
        public void ClearCachedLicenses()
        {
            Trace.WriteLine($"{DateTime.Now} - Clearing cached licenses.");

            // LicensingModes is null until UpdateLicenses first succeeds, hence the
            // null-conditional. The list is cleared in place, so any caller holding a reference to
            // it sees it empty.
            LicensingModes?.Clear();
            // _currentLicenseSet may be the same object as one of the mode dictionaries, so
            // clearing it and then that dictionary is harmless.
            _currentLicenseSet.Clear();
            _commercialLicenses.Clear();
            _academicLicenses.Clear();
            _academicResearchLicenses.Clear();
            // Going through the setter gives Demo a fresh placeholder-filled set, so the
            // per-product properties still find entries, and it publishes LicensingModeChanged.
            CurrentLicensingMode = LicensingMode.Demo;
        }

        /// <summary>
        /// Ascending by enum value after UpdateLicenses and never empty after a successful refresh.
        /// It stays null before the first successful refresh and becomes empty after
        /// ClearCachedLicenses.
        /// </summary>
        public IList<LicensingMode> LicensingModes { get; private set; }

        public LicensingMode CurrentLicensingMode
        {
            get => _currentLicensingMode;
            set
            {
                // Assigned first so that the switch below and any LicensingModeChanged subscriber
                // reading CurrentLicensingMode see the new value.
                _currentLicensingMode = value;
                switch (_currentLicensingMode)
                {
                    case LicensingMode.Standard:
                        _currentLicenseSet = _commercialLicenses;
                        break;
                    case LicensingMode.Demo:
                        // Demo always gets a new, empty dictionary, so UpdateLicenseSizes fills it
                        // entirely with null-license placeholders and every limit takes its class
                        // default, for example MaxAcaAttributes 5 and MaxCbcAttributes 3.
                        _currentLicenseSet = new Dictionary<ProductCode, LighthouseLicenseInfo>();
                        break;
                    case LicensingMode.AcademicLab:
                        _currentLicenseSet = _academicLicenses;
                        break;
                    case LicensingMode.AcademicResearch:
                        _currentLicenseSet = _academicResearchLicenses;
                        break;
                    default:
                        // Assigning an undefined enum value throws after _currentLicensingMode has
                        // already been stored.
                        throw new ArgumentOutOfRangeException();
                }

                // Must run before the event is published so subscribers reading any per-product
                // property find an entry for every product code.
                UpdateLicenseSizes();

                // Published on every assignment, including one that sets the same mode again.
                _eventAggregator.GetEvent<LicensingModeChanged>().Publish();
            }
        }

        public bool IsAcademic => CurrentLicensingMode == LicensingMode.AcademicLab;

        public bool IsResearch => CurrentLicensingMode == LicensingMode.AcademicResearch;

        /// <summary>
        /// True for every non-Demo mode, including both academic modes.
        /// </summary>
        public bool IsLicensed => !IsDemo;

        public bool IsDemo => CurrentLicensingMode == LicensingMode.Demo;

        /// <summary>
        /// Maps a product code to its size-interpreting info class. A null license is allowed and
        /// yields that class's default limits. An enum value with no case here throws, which would
        /// break both UpdateLicenses and UpdateLicenseSizes.
        /// </summary>
        private LighthouseLicenseInfo LicenseInfoFromProductCode(ProductCode productCode, License license)
        {
            switch (productCode)
            {
                case ProductCode.Aca:
                    return new AcaLicenseInfo(license);
                case ProductCode.Acbc:
                    return new AcbcLicenseInfo(license);
                case ProductCode.Cbc:
                    return new CbcLicenseInfo(license);
                case ProductCode.Cva:
                    return new CvaLicenseInfo(license);
                case ProductCode.CvaHb:
                    return new CvaHbLicenseInfo(license);
                case ProductCode.MaxDiff:
                    return new MaxDiffLicenseInfo(license);
                case ProductCode.Ciw:
                    return new GeneralInterviewingLicenseInfo(license);
                case ProductCode.AcaHb:
                case ProductCode.CbcHb:
                case ProductCode.CbcLatentClass:
                    return new NoSpecialLighthouseLicensingRequiredLicenseInfo(license);
                case ProductCode.ChoiceSimulator:
                case ProductCode.ChoiceSimulatorClientSim:
                    return new ChoiceSimulatorLicenseInfo(license);
                default:
                    throw new ArgumentOutOfRangeException(nameof(productCode), productCode, null);
            }
        }

        /// <summary>
        /// If there is no license information for the current set, convert the ProductCode into its LighthouseLicenseInfo form.
        /// Will need to add cases here as we start programs for which there are no special updates in
        /// <see cref="LicenseInfoFromProductCode(ProductCode, License)"/>
        /// </summary>
        private void UpdateLicenseSizes()
        {
            // Product codes that already have an entry keep the real license info. Only missing
            // ones get a placeholder, and because _currentLicenseSet is shared with the mode
            // dictionary, that dictionary gains the placeholder too. For example, in Standard mode
            // with only a CBC license, every other product gets a null-license entry in
            // _commercialLicenses.
            foreach (var productCodeString in _licensesWeCareAbout)
            {
                var productCode = EnumerationExtensions.FromDescription<ProductCode>(productCodeString);
                if (!_currentLicenseSet.ContainsKey(productCode))
                {
                    _currentLicenseSet[productCode] = LicenseInfoFromProductCode(productCode, null);
                }
            }
        }

        #region ACA

        /// <summary>
        /// Reads the raw License rather than the limits: a placeholder has a null LicenseInfo and
        /// gives false. IsCurrent is checked again at read time instead of relying only on the
        /// check made in UpdateLicenses.
        /// </summary>
        public bool IsAcaLicensed
        {
            get
            {
                var license = _currentLicenseSet[ProductCode.Aca].LicenseInfo;
                return license != null && license.IsCurrent();
            }
        }

        /// <summary>
        /// Attribute limit from AcaLicenseInfo: for example 30 for "30 Attributes" or "Academic
        /// Research", 10 for "10 Attributes" or "Academic", and 5 with no license.
        /// </summary>
        public int MaxAcaAttributes => _currentLicenseSet[ProductCode.Aca].GetSize(LicenseSizeComponent.Attributes);

        /// <summary>
        /// AcaLicenseInfo never changes its level limit, so this is 15 whatever the license size.
        /// </summary>
        public int MaxAcaLevels => _currentLicenseSet[ProductCode.Aca].GetSize(LicenseSizeComponent.Levels);

        #endregion ACA

        #region ACA/HB, CBC/HB, CBC/LatentClass

        /// <summary>
        /// AcaHb uses NoSpecialLighthouseLicensingRequiredLicenseInfo, so only license presence and
        /// currency matter, never a size.
        /// </summary>
        public bool IsAcaHbLicensed
        {
            get
            {
                var license = _currentLicenseSet[ProductCode.AcaHb].LicenseInfo;
                return license != null && license.IsCurrent();
            }
        }

        #endregion ACA/HB, CBC/HB, CBC/LatentClass

        #region ACBC

        public bool IsAcbcLicensed
        {
            get
            {
                var license = _currentLicenseSet[ProductCode.Acbc].LicenseInfo;
                return license != null && license.IsCurrent();
            }
        }

        /// <summary>
        /// From AcbcLicenseInfo: 100 for "Full" or "Academic Research", 12 for "Academic", and 10
        /// by default.
        /// </summary>
        public int MaxAcbcAttributes => _currentLicenseSet[ProductCode.Acbc].GetSize(LicenseSizeComponent.Attributes);

        /// <summary>
        /// From AcbcLicenseInfo: 250 for "Full" or "Academic Research", 30 for "Academic", and 15
        /// by default.
        /// </summary>
        public int MaxAcbcLevels => _currentLicenseSet[ProductCode.Acbc].GetSize(LicenseSizeComponent.Levels);

        #endregion ACBC

        #region CBC

        public bool IsCbcLicensed
        {
            get
            {
                var license = _currentLicenseSet[ProductCode.Cbc].LicenseInfo;
                return license != null && license.IsCurrent();
            }
        }

        /// <summary>
        /// From CbcLicenseInfo: 250 for "250 Attributes / ADM" or "Academic Research", 10 for "10
        /// Attributes" or "Academic", and 3 by default.
        /// </summary>
        public int MaxCbcAttributes => _currentLicenseSet[ProductCode.Cbc].GetSize(LicenseSizeComponent.Attributes);

        /// <summary>
        /// From CbcLicenseInfo: 250 with the ADM or research sizes, otherwise 15.
        /// </summary>
        public int MaxCbcLevels => _currentLicenseSet[ProductCode.Cbc].GetSize(LicenseSizeComponent.Levels);

        #endregion CBC

        #region CBC/LC

        /// <summary>
        /// Same presence-and-currency test as the other products, on the CbcLatentClass entry.
        /// </summary>
        public bool IsCbcLcLicensed
        {
            get
            {
                var license = _currentLicenseSet[ProductCode.CbcLatentClass].LicenseInfo;
                return license != null && license.IsCurrent();
            }
        }

        #endregion CBC/LC

        #region CBC/HB

        /// <summary>
        /// Same presence-and-currency test, on the CbcHb entry.
        /// </summary>
        public bool IsCbcHbLicensed
        {
            get
            {
                var license = _currentLicenseSet[ProductCode.CbcHb].LicenseInfo;
                return license != null && license.IsCurrent();
            }
        }

        #endregion CBC/HB

        #region CBC/C

        /// <summary>
        /// The factory always builds a CbcLicenseInfo for ProductCode.Cbc, so this cast matches the
        /// stored type. HasAdm is false for a placeholder, true for "Academic", research and the
        /// ADM size, and false for "10 Attributes".
        /// </summary>
        public bool IsCbcAdm => ((CbcLicenseInfo)_currentLicenseSet[ProductCode.Cbc]).HasAdm;

        #endregion CBC/C

        #region Data Access and Interviewing

        /// <summary>
        /// Data-field limit from GeneralInterviewingLicenseInfo: 50 by default, 100, 500 (also
        /// "Academic"), 1000, or int.MaxValue for "Unlimited" and "Academic Research".
        /// </summary>
        public int CiwSize => _currentLicenseSet[ProductCode.Ciw].GetSize(LicenseSizeComponent.General);

        /// <summary>
        /// True only when the size resolved to int.MaxValue; the cast matches because the factory
        /// builds a GeneralInterviewingLicenseInfo for Ciw.
        /// </summary>
        public bool IsCiWUnlimited => ((GeneralInterviewingLicenseInfo)_currentLicenseSet[ProductCode.Ciw]).IsUnlimited;

        /// <summary>
        /// Passes IsLicensed, so in Demo mode the current size (50 for a placeholder) is returned
        /// unchanged, while in any licensed mode the next tier up is returned.
        /// </summary>
        public int NextCiwSize => ((GeneralInterviewingLicenseInfo)_currentLicenseSet[ProductCode.Ciw]).GetNextCiwSize(IsLicensed);

        #endregion Data Access and Interviewing

        #region CVA

        public bool IsCvaLicensed
        {
            get
            {
                var license = _currentLicenseSet[ProductCode.Cva].LicenseInfo;
                return license != null && license.IsCurrent();
            }
        }

        /// <summary>
        /// From CvaLicenseInfo: 30 for "Full" or "Academic Research", 10 for "Academic", and 3 by
        /// default.
        /// </summary>
        public int MaxCvaAttributes => _currentLicenseSet[ProductCode.Cva].GetSize(LicenseSizeComponent.Attributes);

        /// <summary>
        /// CvaLicenseInfo keeps 15 levels for every size.
        /// </summary>
        public int MaxCvaLevels => _currentLicenseSet[ProductCode.Cva].GetSize(LicenseSizeComponent.Levels);

        #endregion CVA

        #region CVA HB

        /// <summary>
        /// From CvaHbLicenseInfo: 30 for "Full" or research, 10 for "Academic", and 0 when there is
        /// no license or the size is unrecognised.
        /// </summary>
        public int CvaHbSize => _currentLicenseSet[ProductCode.CvaHb].GetSize(LicenseSizeComponent.General);

        /// <summary>
        /// Same presence-and-currency test, on the CvaHb entry.
        /// </summary>
        public bool IsCvaHbLicensed
        {
            get
            {
                var license = _currentLicenseSet[ProductCode.CvaHb].LicenseInfo;
                return license != null && license.IsCurrent();
            }
        }

        #endregion CVA HB

        #region MaxDiff

        /// <summary>
        /// Same presence-and-currency test, on the MaxDiff entry.
        /// </summary>
        public bool IsMaxDiffLicensed
        {
            get
            {
                var license = _currentLicenseSet[ProductCode.MaxDiff].LicenseInfo;
                return license != null && license.IsCurrent();
            }
        }

        /// <summary>
        /// From MaxDiffLicenseInfo: 20 by default, 30 for "Academic" or "30 Items", and
        /// MaxDiffSize2000 for research or "500 Items".
        /// </summary>
        public int MaxDiffSize => _currentLicenseSet[ProductCode.MaxDiff].GetSize(LicenseSizeComponent.General);

        #endregion MaxDiff

        /// <summary>
        /// Base of the per-product limit types. It holds the raw License, which is null for
        /// placeholders, and answers limit queries by component.
        /// </summary>
        private abstract class LighthouseLicenseInfo
        {
            protected LighthouseLicenseInfo(License licenseInfo)
            {
                LicenseInfo = licenseInfo;
            }

            public License LicenseInfo { get; }

            /// <summary>
            /// Only the General component is defined here; asking a non-conjoint product for
            /// Attributes or Levels throws ArgumentOutOfRangeException.
            /// </summary>
            public virtual int GetSize(LicenseSizeComponent licenseSizeComponent)
            {
                switch (licenseSizeComponent)
                {
                    case LicenseSizeComponent.General:
                        return GeneralSize;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(licenseSizeComponent), licenseSizeComponent, null);
                }
            }

            protected abstract int GeneralSize { get; }
        }

        private class NoSpecialLighthouseLicensingRequiredLicenseInfo : LighthouseLicenseInfo
        {
            public NoSpecialLighthouseLicensingRequiredLicenseInfo(License licenseInfo) : base(licenseInfo)
            {
            }

            protected override int GeneralSize { get; } = 0; // We don't care about the general "size" for any of the base license infos.
        }

        /// <summary>
        /// Ranks choice simulator editions as 1 or 2 so that the General-size comparison in
        /// UpdateLicenses prefers the higher edition when there are several commercial licenses.
        /// </summary>
        private class ChoiceSimulatorLicenseInfo : LighthouseLicenseInfo
        {
            private const string Standard = "Standard";
            private const string Advanced = "Advanced";

            public ChoiceSimulatorLicenseInfo(License licenseInfo) : base(licenseInfo)
            {
                if (licenseInfo != null)
                {
                    switch (licenseInfo.Size)
                    {
                        case Standard:
                            GeneralSize = 1;
                            break;
                        case Advanced:
                            GeneralSize = 2;
                            break;
                        default:
                            GeneralSize = 0;
                            break;
                    }
                }
            }

            /// <summary>
            /// No initializer, so a null license or any unrecognised size leaves the rank at 0.
            /// </summary>
            protected override int GeneralSize { get; }
        }

        /// <summary>
        /// Adds attribute and level limits for conjoint products. Its General size is the attribute
        /// count, which is what UpdateLicenses compares when choosing among commercial licenses.
        /// </summary>
        private abstract class ConjointLicenseInfo : LighthouseLicenseInfo
        {
            protected ConjointLicenseInfo(License licenseInfo) : base(licenseInfo)
            {
            }

            protected override int GeneralSize => AttributeSize;

            /// <summary>
            /// Extends the base switch with Attributes and Levels; any other component still
            /// throws.
            /// </summary>
            public override int GetSize(LicenseSizeComponent licenseSizeComponent)
            {
                switch (licenseSizeComponent)
                {
                    case LicenseSizeComponent.General:
                        return GeneralSize;
                    case LicenseSizeComponent.Attributes:
                        return AttributeSize;
                    case LicenseSizeComponent.Levels:
                        return LevelSize;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(licenseSizeComponent), licenseSizeComponent, null);
                }
            }

            protected abstract int AttributeSize { get; }

            protected abstract int LevelSize { get; }
        }

        /// <summary>
        /// Without a license, or with an unrecognised size, the initializers give 3 attributes, 15
        /// levels and no ADM. Property initializers run before the constructor body, so the switch
        /// only overwrites them for known sizes.
        /// </summary>
        private class CbcLicenseInfo : ConjointLicenseInfo
        {
            private const int CbcSizeAttributesDemo = 3;
            private const int CbcSizeAttributes10 = 10;
            private const int CbcSizeAttributesAdm = 250;
            private const int CbcSizeLevels = 15;
            private const int CbcSizeLevelsAdm = 250;
            private const string LicenseSizeAcademic = "Academic";
            private const string LicenseSizeResearch = "Academic Research";
            private const string LicenseSizeCbcSize10Attributes = "10 Attributes";
            private const string LicenseSizeCbcSize250AttributeAdm = "250 Attributes / ADM";

            public CbcLicenseInfo(License licenseInfo) : base(licenseInfo)
            {
                if (licenseInfo != null)
                {
                    switch (licenseInfo.Size)
                    {
                        case LicenseSizeCbcSize10Attributes:
                            AttributeSize = CbcSizeAttributes10;
                            LevelSize = CbcSizeLevels;
                            HasAdm = false;
                            break;
                        // An academic license keeps the 10-attribute, 15-level limits but still
                        // turns ADM on.
                        case LicenseSizeAcademic:
                            AttributeSize = CbcSizeAttributes10;
                            LevelSize = CbcSizeLevels;
                            HasAdm = true;
                            break;
                        case LicenseSizeResearch:
                        case LicenseSizeCbcSize250AttributeAdm:
                            AttributeSize = CbcSizeAttributesAdm;
                            LevelSize = CbcSizeLevelsAdm;
                            HasAdm = true;
                            break;
                    }
                }
            }

            protected override int AttributeSize { get; } = CbcSizeAttributesDemo;

            protected override int LevelSize { get; } = CbcSizeLevels;

            public bool HasAdm { get; }
        }

        /// <summary>
        /// Default limits are 10 attributes and 15 levels; known sizes overwrite them in the
        /// constructor.
        /// </summary>
        private class AcbcLicenseInfo : ConjointLicenseInfo
        {
            private const int AcbcSizeAttributesDemo = 10;
            private const int AcbcSizeAttributesLab = 12;
            private const int AcbcSizeAttributes = 100;
            private const int AcbcSizeLevelsDemo = 15;
            private const int AcbcSizeLevelsLab = 30;
            private const int AcbcSizeLevels = 250;
            private const string LicenseSizeAcademic = "Academic";
            private const string LicenseSizeResearch = "Academic Research";
            private const string LicenseSizeFull = "Full";

            public AcbcLicenseInfo(License licenseInfo) : base(licenseInfo)
            {
                if (licenseInfo != null)
                {
                    switch (licenseInfo.Size)
                    {
                        case LicenseSizeAcademic:
                            AttributeSize = AcbcSizeAttributesLab;
                            LevelSize = AcbcSizeLevelsLab;
                            break;
                        case LicenseSizeResearch:
                        case LicenseSizeFull:
                            AttributeSize = AcbcSizeAttributes;
                            LevelSize = AcbcSizeLevels;
                            break;
                    }
                }
            }

            protected override int AttributeSize { get; } = AcbcSizeAttributesDemo;

            protected override int LevelSize { get; } = AcbcSizeLevelsDemo;
        }

        /// <summary>
        /// Only the attribute limit depends on the size; the level limit stays at 15 for all
        /// licenses.
        /// </summary>
        private class AcaLicenseInfo : ConjointLicenseInfo
        {
            private const int AcaSizeAttributes10 = 10;
            private const int AcaSizeAttributes30 = 30;
            private const int AcaSizeAttributesDemo = 5;
            private const int AcaSizeLevels = 15;
            private const string LicenseSizeAcademic = "Academic";
            private const string LicenseSizeResearch = "Academic Research";
            private const string LicenseSizeAcaSize10Attributes = "10 Attributes";
            private const string LicenseSizeAcaSize30Attributes = "30 Attributes";

            public AcaLicenseInfo(License licenseInfo) : base(licenseInfo)
            {
                if (licenseInfo != null)
                {
                    switch (licenseInfo.Size)
                    {
                        case LicenseSizeAcaSize10Attributes:
                        case LicenseSizeAcademic:
                            AttributeSize = AcaSizeAttributes10;
                            break;
                        case LicenseSizeResearch:
                        case LicenseSizeAcaSize30Attributes:
                            AttributeSize = AcaSizeAttributes30;
                            break;
                    }
                }
            }

            protected override int AttributeSize { get; } = AcaSizeAttributesDemo;

            protected override int LevelSize { get; } = AcaSizeLevels;
        }

        /// <summary>
        /// Only the attribute limit varies: 3 by default, 10 for academic, and 30 for research or
        /// "Full".
        /// </summary>
        private class CvaLicenseInfo : ConjointLicenseInfo
        {
            private const int CvaSizeAttributesDemo = 3;
            private const int CvaSizeAttributesLab = 10;
            private const int CvaSizeAttributes = 30;
            private const int CvaSizeLevels = 15;
            private const string LicenseSizeAcademic = "Academic";
            private const string LicenseSizeResearch = "Academic Research";
            private const string LicenseSizeFull = "Full";

            public CvaLicenseInfo(License licenseInfo) : base(licenseInfo)
            {
                if (licenseInfo != null)
                {
                    switch (licenseInfo.Size)
                    {
                        case LicenseSizeAcademic:
                            AttributeSize = CvaSizeAttributesLab;
                            break;
                        case LicenseSizeResearch:
                        case LicenseSizeFull:
                            AttributeSize = CvaSizeAttributes;
                            break;
                    }
                }
            }

            protected override int AttributeSize { get; } = CvaSizeAttributesDemo;

            protected override int LevelSize { get; } = CvaSizeLevels;
        }

        /// <summary>
        /// Uses only the General component, so asking for Attributes or Levels throws from the base
        /// GetSize.
        /// </summary>
        private class MaxDiffLicenseInfo : LighthouseLicenseInfo
        {
            private const int MaxDiffSizeDemo = 20;
            private const int MaxDiffSize30 = 30;
            private const int MaxDiffSize2000 = 2000;
            private const string LicenseSizeAcademic = "Academic";
            private const string LicenseSizeResearch = "Academic Research";
            private const string LicenseSizeMaxDiffSize30Items = "30 Items";
            private const string LicenseSizeMaxDiffSize500Items = "500 Items";

            public MaxDiffLicenseInfo(License licenseInfo) : base(licenseInfo)
            {
                if (licenseInfo != null)
                {
                    switch (licenseInfo.Size)
                    {
                        case LicenseSizeAcademic:
                        case LicenseSizeMaxDiffSize30Items:
                            GeneralSize = MaxDiffSize30;
                            break;
                        case LicenseSizeResearch:
                        case LicenseSizeMaxDiffSize500Items:
                            GeneralSize = MaxDiffSize2000;
                            break;
                    }
                }
            }

            /// <summary>
            /// 20 by default; it is replaced only for the four recognised size strings.
            /// </summary>
            protected override int GeneralSize { get; } = MaxDiffSizeDemo;
        }

        /// <summary>
        /// Data-field limits for interviewing, with int.MaxValue standing for unlimited so the
        /// General-size comparison in UpdateLicenses ranks it above every finite tier.
        /// </summary>
        private class GeneralInterviewingLicenseInfo : LighthouseLicenseInfo
        {
            private const int CiwSize50 = 50;
            private const int CiwSize100 = 100;
            private const int CiwSize500 = 500;
            private const int CiwSize1000 = 1000;
            private const int CiwSizeUnlimited = int.MaxValue;
            private const string LicenseSizeAcademic = "Academic";
            private const string LicenseSizeResearch = "Academic Research";
            private const string LicenseSizeCiwSize100 = "100 Data Fields";
            private const string LicenseSizeCiwSize500 = "500 Data Fields";
            private const string LicenseSizeCiwSize1000 = "1000 Data Fields";
            private const string LicenseSizeCiwSizeUnlimited = "Unlimited";

            public GeneralInterviewingLicenseInfo(License licenseInfo) : base(licenseInfo)
            {
                if (licenseInfo != null)
                {
                    switch (licenseInfo.Size)
                    {
                        case LicenseSizeCiwSize100:
                            GeneralSize = CiwSize100;
                            break;
                        case LicenseSizeCiwSize500:
                        case LicenseSizeAcademic:
                            GeneralSize = CiwSize500;
                            break;
                        case LicenseSizeCiwSize1000:
                            GeneralSize = CiwSize1000;
                            break;
                        case LicenseSizeResearch:
                        case LicenseSizeCiwSizeUnlimited:
                            GeneralSize = CiwSizeUnlimited;
                            break;
                    }
                }
            }

            /// <summary>
            /// 50 is the default for a null license and also for any size string not matched in the
            /// constructor.
            /// </summary>
            protected override int GeneralSize { get; } = CiwSize50;

            public bool IsUnlimited => GeneralSize == CiwSizeUnlimited;

            /// <summary>
            /// Steps one tier up the 50, 100, 500, 1000, unlimited ladder when the caller reports a
            /// licensed mode; unlimited stays unlimited. Any value outside the ladder maps to 50.
            /// For example, an "Academic" license gives 500 and then 1000. With false, the current
            /// size is returned as is.
            /// </summary>
            public int GetNextCiwSize(bool hasAtLeastOneOtherLicense)
            {
                var currentLicenseSize = GeneralSize;
                if (hasAtLeastOneOtherLicense)
                {
                    switch (currentLicenseSize)
                    {
                        case CiwSize50:
                            return CiwSize100;
                        case CiwSize100:
                            return CiwSize500;
                        case CiwSize500:
                            return CiwSize1000;
                        case CiwSize1000:
                            return CiwSizeUnlimited;
                        case CiwSizeUnlimited:
                            return CiwSizeUnlimited;
                        default:
                            return CiwSize50;
                    }
                }
                return currentLicenseSize;
            }
        }

        /// <summary>
        /// Only a General size is defined; a null license or unknown size string leaves it at 0
        /// because the property has no initializer.
        /// </summary>
        private class CvaHbLicenseInfo : LighthouseLicenseInfo
        {
            private const int CvaHbSizeLab = 10;
            private const int CvaHbSize = 30;
            private const string LicenseSizeAcademic = "Academic";
            private const string LicenseSizeResearch = "Academic Research";
            private const string LicenseSizeFull = "Full";

            public CvaHbLicenseInfo(License licenseInfo) : base(licenseInfo)
            {
                if (licenseInfo != null)
                {
                    switch (licenseInfo.Size)
                    {
                        case LicenseSizeAcademic:
                            GeneralSize = CvaHbSizeLab;
                            break;
                        case LicenseSizeResearch:
                        case LicenseSizeFull:
                            GeneralSize = CvaHbSize;
                            break;
                    }
                }
            }

            protected override int GeneralSize { get; }
        }

        #region ILicensing

        /// <summary>
        /// Performs cleanup when classes that implement this interface go out of scope.
        /// </summary>
        public void Dispose()
        {
            // Disposes the injected ILicensing, so this manager owns that instance once it has
            // been constructed and it must not be used elsewhere afterwards.
            _licensing.Dispose();
        }

        /// <summary>
        /// Performs operations needed to make a user signed in. This could be launching a browser dialog or opening the Account Manager.
        /// Call <see cref="ILicensing.GetLicenseInfoAsync"/> after this has completed to receive updated license information.
        /// </summary>
        public Task SignInAsync(IRequestSignInWindow signInWindow)
        {
            // Only forwards to the wrapped service; the cached dictionaries and mode change only
            // when UpdateLicenses runs afterwards.
            return _licensing.SignInAsync(signInWindow);
        }

        /// <summary>
        /// Performs operations needed to log the user out this object is managing.
        /// </summary>
        public Task SignOutAsync()
        {
            // Forwards to the wrapped service and leaves cached licenses and the current mode
            // untouched; ClearCachedLicenses resets those separately.
            return _licensing.SignOutAsync();
        }

        /// <summary>
        /// Returns license information for the services that have a valid license.  Pass licenseServiceId values to specify services of interest.
        /// </summary>
        public Task<IEnumerable<License>> GetLicenseInfoAsync(params string[] productIds)
        {
            // Served from memory, not from the service, and limited to the current mode's set.
            // Placeholders have a null LicenseInfo, so their ProductID is null and they are
            // excluded unless a null id is passed. The query is deferred: it is evaluated when the
            // caller enumerates it, over the dictionary object that was current when this method
            // was called.
            return Task.FromResult(_currentLicenseSet.Where(pair => productIds.Contains(pair.Value.LicenseInfo?.ProductID)).Select(pair => pair.Value.LicenseInfo));
        }

        /// <summary>
        /// If this object is managing an authenticated user, this will return the user's contact ID (unique identifier) from the authentication service.
        /// Otherwise, it will be an empty string.
        /// </summary>
        public string ContactId => _licensing.ContactId;

        /// <summary>
        /// Returns true if <see cref="SignInAsync"/> is called and indicates the multi-factor authentication was completed and the service has resolved a user name and contact id.
        /// </summary>
        public bool IsUserSignedIn => _licensing.IsUserSignedIn;

        /// <summary>
        /// Gets the culture info for this object. This is primarily used to determine the language of the SSL entitlements service.
        /// </summary>
        public CultureInfo Locale => _licensing.Locale;

        /// <summary>
        /// Returns the <see cref="DateTime?"/> that the users current sign in expires (or null if the user is not signed in).
        /// </summary>
        public DateTime? SignInExpiration => _licensing.SignInExpiration;

        /// <summary>
        /// If this object is managing an authenticated user, this will return the user's display name from the authentication service.
        /// Otherwise, this will return null.
        /// </summary>
        public string UserName => _licensing.UserName;

        /// <summary>
        /// Raised when the user is signing out; a handler may set Cancel to keep the user signed in.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler UserSigningOut
        {
            // Handlers are attached directly to the wrapped service's event, so this manager adds
            // no handling of its own.
            add => _licensing.UserSigningOut += value;
            remove => _licensing.UserSigningOut -= value;
        }

        /// <summary>
        /// These three members forward to the wrapped service without any caching here.
        /// </summary>
        public Task<string> GetAccessTokenAsync() => _licensing.GetAccessTokenAsync();

        public string GetClaimValue(string claimType) => _licensing.GetClaimValue(claimType);

        public Task<string> GetFreshHubSpotVisitorTokenAsync() => _licensing.GetFreshHubSpotVisitorTokenAsync();

        /// <summary>
        /// Returns an instance of an event aggregator to be used for raising application events.
        /// </summary>
        public IEventAggregator Events => _licensing.Events;

        #endregion ILicensing
    }
}
