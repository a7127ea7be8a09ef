/*
 * Keeps a cache of the user's current licenses, grouped by licensing mode, and answers per-product
 * questions from whichever group the current mode selects. Sign-in, token and identity members are
 * forwarded to the wrapped ILicensing. UpdateLicensesAsync fetches licenses for every ProductCode,
 * sorts the current ones into commercial, academic lab and academic research dictionaries, works
 * out the available modes and then sets CurrentLicensingMode. That setter points
 * _currentLicenseSet at the matching dictionary, pads it with placeholder entries for unlicensed
 * products and publishes LicensingModeChanged. SignOutAsync clears all caches and falls back to
 * Demo.
 */
using Prism.Events;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions.Models;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using License = BRASATEC.Desktop.Licensing.Abstractions.Models.License;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    public class LicenseManager : ILicenseManager, ILicensing, IDisposable
    {
        /// <summary>
        /// These are compared with License.Size to put a license in the academic lab or academic
        /// research group. Any other size, null included, counts as commercial.
        /// </summary>
        internal const string AcademicLabSize=  "Academic";
        internal const string AcademicResearchSize = "Academic Research";
        internal const int MaxDemoRespondents = 50;
        internal const int MaxAcademicRespondents = 250;
        internal const int MaxStandardRespondents = int.MaxValue;

        private readonly ILicensing _licensing;
        private readonly IEventAggregator _eventAggregator;
        private readonly ProductCode[] _productCodes;
        /// <summary>
        /// These are the descriptions of every ProductCode, sent as the product IDs when fetching
        /// licenses, in the same order as _productCodes.
        /// </summary>
        private readonly string[] _productCodeIdStrings;

        /// <summary>
        /// This starts as Demo without running the setter, so until the setter first runs
        /// _currentLicenseSet is empty and holds no placeholders.
        /// </summary>
        private LicensingMode _currentLicensingMode = LicensingMode.Demo;
        /// <summary>
        /// This is not a copy. In Standard, AcademicLab and AcademicResearch modes it is the same
        /// dictionary object as the matching per-mode field, so writes through it change that field
        /// too.
        /// </summary>
        private Dictionary<ProductCode, LicenseInfo> _currentLicenseSet = new Dictionary<ProductCode, LicenseInfo>();

        private Dictionary<ProductCode, LicenseInfo> _commercialLicenses = new Dictionary<ProductCode, LicenseInfo>();
        private Dictionary<ProductCode, LicenseInfo> _academicLicenses = new Dictionary<ProductCode, LicenseInfo>();
        private Dictionary<ProductCode, LicenseInfo> _academicResearchLicenses = new Dictionary<ProductCode, LicenseInfo>();

        public LicenseManager(ILicensing licensing, IEventAggregator eventAggregator)
        {
            _licensing = licensing;
            _eventAggregator = eventAggregator;
            // Every ProductCode value is captured once here. Both the license request and
            // GenerateDemoLicenseSizes go over this full list.
            _productCodes = EnumerationExtensions.GetValues<ProductCode>().ToArray();
            _productCodeIdStrings = _productCodes.Select(e=>e.ToDescription()).ToArray();
        }

        /// <summary>
        /// The new dictionaries are built in locals and assigned to the fields only after the loop.
        /// So an exception from the fetch or from parsing a product ID is caught and traced, and
        /// the previous caches and mode stay as they were. A null result also changes nothing and
        /// publishes no event.
        /// </summary>
        public async Task UpdateLicensesAsync()
        {
            try
            {
                var previousLicensingMode = CurrentLicensingMode;
                var licenses = await _licensing.GetLicenseInfoAsync(_productCodeIdStrings).ConfigureAwait(false);
                if (licenses != null)
                {
                    var academicLicenses = new Dictionary<ProductCode, LicenseInfo>();
                    var academicResearchLicenses = new Dictionary<ProductCode, LicenseInfo>();
                    var commercialLicenses = new Dictionary<ProductCode, LicenseInfo>();
                    ISet<LicensingMode> modeSet = new HashSet<LicensingMode>();
                    foreach (var license in licenses)
                    {
                        // Expired licenses are dropped here, so a product that has only expired
                        // licenses gets no entry and later receives a placeholder.
                        if (license.IsCurrent())
                        {
                            var productCode = EnumerationExtensions.FromDescription<ProductCode>(license.ProductID);
                            var licInfo = LicenseInfoFromProductCode(productCode, license);
                            // The academic groups keep the last matching license for each product,
                            // because the indexer overwrites earlier ones.
                            if (license.Size == AcademicLabSize)
                            {
                                academicLicenses[productCode] = licInfo;
                                modeSet.Add(LicensingMode.AcademicLab);
                            }
                            else if (license.Size == AcademicResearchSize)
                            {
                                academicResearchLicenses[productCode] = licInfo;
                                modeSet.Add(LicensingMode.AcademicResearch);
                            }
                            else // commercial mode
                            {
                                // if there are multiple licenses, prefer the one with a larger quota. 
                                if (!commercialLicenses.TryGetValue(productCode, out var previous) ||
                                    (licInfo.GetSize(LicenseComponent.General) > previous.GetSize(LicenseComponent.General)))
                                {
                                    // Example: two current commercial licenses for one product
                                    // with General sizes 100 and 500 keep the 500 one, in either
                                    // order. With equal sizes the first one seen stays, because
                                    // the comparison is strict.
                                    commercialLicenses[productCode] = licInfo;
                                    modeSet.Add(LicensingMode.Standard);
                                }
                            }
                        }
                    }
                    _currentLicenseSet = new Dictionary<ProductCode, LicenseInfo>();
                    _academicLicenses = academicLicenses.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    _academicResearchLicenses = academicResearchLicenses.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    _commercialLicenses = commercialLicenses.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                    // Add Demo Mode if no valid licenses are available
                    if (modeSet.Count == 0)
                    {
                        modeSet.Add(LicensingMode.Demo);
                    }
                    var licensingModes = modeSet.ToList();
                    // Sorting orders the modes by their enum values, so First() below picks the
                    // lowest-valued available mode.
                    licensingModes.Sort();

                    LicensingModes = licensingModes;
                    // The previous mode is kept when it is still offered. Setting the property,
                    // even to the same value, points _currentLicenseSet at the newly built
                    // dictionary and publishes LicensingModeChanged.
                    CurrentLicensingMode = LicensingModes.Contains(previousLicensingMode) ? previousLicensingMode : LicensingModes.First();
                    // LicenseCacheUpdated goes through the wrapped ILicensing's aggregator, while
                    // LicensingModeChanged uses the injected one. The mode change is published
                    // first.
                    _licensing.Events.GetEvent<LicenseCacheUpdated>().Publish();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine($"{DateTime.Now} - Unable to update licenses: {e.Message}");
            }
        }

        /// <summary>
        /// This is null until the first successful update and is emptied on sign-out. It holds only
        /// Demo when no current license exists.
        /// </summary>
        public IList<LicensingMode> LicensingModes  { get; private set; }

        public LicensingMode CurrentLicensingMode
        {
            get => _currentLicensingMode;
            set
            {
                // The value is stored before the switch, so an unhandled mode throws after
                // _currentLicensingMode has already changed and before any event is published.
                _currentLicensingMode = value;
                switch (_currentLicensingMode)
                {
                    case LicensingMode.Standard:
                        _currentLicenseSet = _commercialLicenses;
                        break;
                    case LicensingMode.Demo:
                        _currentLicenseSet = new Dictionary<ProductCode, LicenseInfo>();
                        break;
                    case LicensingMode.AcademicLab:
                        _currentLicenseSet = _academicLicenses;
                        break;
                    case LicensingMode.AcademicResearch:
                        _currentLicenseSet = _academicResearchLicenses;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // This runs after the new set is chosen, so every ProductCode has an entry in it.
                // In non-Demo modes it also adds the placeholders to the per-mode dictionary that
                // the set points to.
                GenerateDemoLicenseSizes();
                // tell plugins that rely on this manager that they need to update
                _eventAggregator.GetEvent<LicensingModeChanged>().Publish();
            }
        }

        /// <summary>
        /// This reads the per-mode dictionaries directly, whatever the current mode is. The License
        /// != null filter drops placeholders that GenerateDemoLicenseSizes added while that
        /// dictionary was current.
        /// </summary>
        public IList<License> GetLicensesForMode(LicensingMode licensingMode)
        {
            switch (licensingMode)
            {
                case LicensingMode.Demo:
                    return new List<License>();
                case LicensingMode.Standard:
                    return _commercialLicenses.Values.Where(l=>l.License!=null).Select(l=>l.License).ToList();
                case LicensingMode.AcademicLab:
                    return _academicLicenses.Values.Where(l => l.License != null).Select(l => l.License).ToList();
                case LicensingMode.AcademicResearch:
                    return _academicResearchLicenses.Values.Where(l => l.License != null).Select(l => l.License).ToList();
                default:
                    throw new ArgumentOutOfRangeException(nameof(licensingMode), licensingMode, null);
            }
        }

        /// <summary>
        /// Placeholders have no License and report false. A real entry is checked against the clock
        /// again, so a license that expired after the last update reads as unlicensed.
        /// </summary>
        public bool IsProductLicensed(ProductCode productCode)
        {
            if (_currentLicenseSet.TryGetValue(productCode, out var license))
            {
                return license.License?.IsCurrent() ?? false;
            }
            return false;
        }

        /// <summary>
        /// Unknown products and placeholders both give an empty string.
        /// </summary>
        public string GetLicenseSize(ProductCode productCode)
        {
            if (_currentLicenseSet.TryGetValue(productCode, out var license))
            {
                return license.License?.Size ?? string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Once the mode setter has run, every ProductCode has an entry, so placeholders answer
        /// through their LicenseInfo subtype built with a null license. The throw is reached only
        /// before the setter first runs.
        /// </summary>
        public int GetLicenseLimit(ProductCode productCode, LicenseComponent component)
        {
            if (_currentLicenseSet.TryGetValue(productCode, out var license))
            {
                return license.GetSize(component);
            }
            throw new Exception("The list of licenses is empty.");
        }

        public Task SignInAsync(IRequestSignInWindow requestSignInWindow)
        {
            return _licensing.SignInAsync(requestSignInWindow);
        }

        /// <summary>
        /// If the wrapped sign-out throws, the caches are not cleared.
        /// </summary>
        public async Task SignOutAsync()
        {
            await _licensing.SignOutAsync();
            await ClearCachedLicensesAsync();
        }

        public string ContactId => _licensing.ContactId;

        public DateTime? SignInExpiration => _licensing.SignInExpiration;

        public Task<string> GetAccessTokenAsync()
        {
            return _licensing.GetAccessTokenAsync();
        }

        public string GetClaimValue(string claimType)
        {
            return _licensing.GetClaimValue(claimType);
        }

        public Task<string> GetFreshHubSpotVisitorTokenAsync()
        {
            return _licensing.GetFreshHubSpotVisitorTokenAsync();
        }

        public bool IsUserSignedIn => _licensing.IsUserSignedIn;

        public CultureInfo Locale => _licensing.Locale;

        public string UserName => _licensing.UserName;

        public event CancelEventHandler UserSigningOut
        {
            add => _licensing.UserSigningOut += value;
            remove => _licensing.UserSigningOut -= value;
        }

        /// <summary>
        /// This serves from the current cache, not the service. The query is deferred: it reads the
        /// dictionary that _currentLicenseSet pointed to at call time, with its contents as they
        /// are when the caller enumerates.
        /// </summary>
        public Task<IEnumerable<License>> GetLicenseInfoAsync(params string[] productIds)
        {
            return Task.FromResult(_currentLicenseSet.Where(pair => productIds.Contains(pair.Value.License?.ProductID))
                .Select(pair => pair.Value.License));
        }

        public IEventAggregator Events => _licensing.Events;

        /// <summary>
        /// Disposing the manager also disposes the ILicensing passed to its constructor.
        /// </summary>
        public void Dispose()
        {
            _licensing.Dispose();
        }

        #region Local implementation

        /// <summary>
        /// The dictionaries and LicensingModes are cleared in place, so lists handed out earlier
        /// become empty too. Setting Demo then builds a fresh set of placeholders and publishes
        /// LicensingModeChanged before LicenseCacheUpdated.
        /// </summary>
        private Task ClearCachedLicensesAsync()
        {
            Trace.WriteLine($"{DateTime.Now} - Clearing cached licenses.");
            LicensingModes?.Clear();
            _currentLicenseSet.Clear();
            _commercialLicenses.Clear();
            _academicLicenses.Clear();
            _academicResearchLicenses.Clear();
            CurrentLicensingMode = LicensingMode.Demo;
            _licensing.Events.GetEvent<LicenseCacheUpdated>().Publish();
            return Task.CompletedTask;
        }

        /// <summary>
        /// This picks the LicenseInfo subtype for a product. The license is null when building
        /// placeholders. Mbc and any code not listed get the base LicenseInfo.
        /// </summary>
        private LicenseInfo LicenseInfoFromProductCode(ProductCode productCode, License license)
        {
            switch (productCode)
            {
                case ProductCode.Aca:
                    return new AcaLicenseInfo(license);
                case ProductCode.Acbc:
                    return new AcbcLicenseInfo(license);
                case ProductCode.Cbc:
                    return new CbcLicenseInfo(license);
                case ProductCode.CbcHb:
                    return new CbcHbLicenseInfo(license);
                case ProductCode.Cva:
                    return new CvaLicenseInfo(license);
                case ProductCode.CvaHb:
                    return new CvaHbLicenseInfo(license);
                case ProductCode.MaxDiff:
                    return new MaxDiffLicenseInfo(license);
                case ProductCode.Ciw:
                    return new GeneralInterviewingLicenseInfo(license);
                case ProductCode.ChoiceSimulator:
                case ProductCode.ChoiceSimulatorClientSimBuilder:
                    return new ChoiceSimulatorLicenseInfo(license);
                case ProductCode.Mbc:
                default:
                    return new LicenseInfo(license);
            }
        }

        /// <summary>
        /// Each ProductCode missing from the current set gets a placeholder built from a null
        /// license, so the per-product lookups always find an entry. Real entries already there are
        /// left as they are.
        /// </summary>
        private void GenerateDemoLicenseSizes()
        {
            foreach (var code in _productCodes)
            {
                if (!_currentLicenseSet.ContainsKey(code))
                {
                    _currentLicenseSet[code] = LicenseInfoFromProductCode(code, null);
                }
            }
        }

        #endregion 
    }
}
