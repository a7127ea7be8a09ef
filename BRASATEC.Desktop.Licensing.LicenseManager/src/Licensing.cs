/*
 * Keeps the signed-in account and the licenses it holds for a desktop app. Sign-in state is a set
 * of claims held in memory as a ClaimsPrincipal and stored through an encrypted store under one
 * key, next to a cached license list and a per-install device id. The constructor reloads these
 * and watches the store's folder, so changes to the user entry not made by this instance's own
 * save are read back in. Every license or token request first validates the access token, saving
 * refreshed claims when there are any. Licenses come from the license API with the disk copy as
 * fallback, or disk first when web calls are minimized. Most failures reach callers as
 * LicensingErrorEvent on Events, not as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using Prism.Events;
using PrideNex;
using PrideNex.Configuration;
using PrideNex.Extensions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions.Models;
using BRASATEC.Desktop.Licensing.Core;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    [ExcludeFromCodeCoverage]
    public class Licensing : ILicensing, IDisposable
    {
        /// <summary>
        /// Keys into the encrypted store. The watcher below compares changed file names directly
        /// with PersistUserInfoKey.
        /// </summary>
        private const string PersistUserInfoKey = "sawtoothaccountuser";
        private const string PersistLicenseInfoKey = "userlicenses";
        private const string PersistDeviceIdKey = "device";
        private const string HubSpotVisitorTokenClaim = "hs_visitor_id_token";
        private const string ConnectivityMessageSuffix = "Make sure you are connected to the internet and your firewall is not blocking this site. See https://www.examplesoft.example/resources/knowledge-base/general-issues/what-is-an-examplesoft-account#problems for more information.\n\nThe software will now close.";
        /// <summary>
        /// Thread principal captured at construction. Sign-out and a failed load reset
        /// _userPrincipal to a wrapper around it.
        /// </summary>
        private readonly IPrincipal _genericPrincipal;
        private ClaimsPrincipal _userPrincipal;
        private readonly IPersistData _persistData;
        private readonly OpenIdSettings _openIdSettings;
        private readonly OidcDesktopClient _desktopClient;
        private readonly string _deviceid;
        /// <summary>
        /// True while this instance is writing the user entry itself, so the watcher does not
        /// reload what was just saved.
        /// </summary>
        private bool _usersigninevent;
        private readonly FileSystemWatcher _monitor;

        private readonly bool _minimizeWebCalls;

        /// <summary>
        /// Published through LicensingErrorEvent when the license API is unreachable and no
        /// licenses are available.
        /// </summary>
        public static readonly string CannotReachLicenseApiMessage = "Unable to reach http://licenseapi.examplesoft.example to validate your licenses. " + ConnectivityMessageSuffix;

        /// <summary>
        /// Published through LicensingErrorEvent by SignInAsync when the account site is
        /// unreachable.
        /// </summary>
        public static readonly string CannotReachAccountMessage = "Unable to reach http://account.examplesoft.example to sign in. " + ConnectivityMessageSuffix;

        public IEventAggregator Events { get; } = new EventAggregator();

        public Licensing(CultureInfo locale = null, bool minimizeWebCalls = false)
        {
            Locale = locale ?? CultureInfo.InvariantCulture;

            _minimizeWebCalls = minimizeWebCalls;

            _genericPrincipal = Thread.CurrentPrincipal;
            _userPrincipal = new ClaimsPrincipal(_genericPrincipal);
            _openIdSettings = new OpenIdSettings(ConfigFileType.PublicDesktopApp);
            _persistData = new PersistEncryptedJson(new DpApiDataProtector(), _openIdSettings.ClientId);
            _desktopClient = new OidcDesktopClient(_openIdSettings);
            // Any exception from loading the stored claims is handled the same way. Deleting both
            // keys makes IsUserSignedIn false and empties the license cache, so the app starts
            // signed out.
            try
            {
                GetUserInfoFromDisk();
            }
            catch
            {
                // Unable to decrypt the stored login, so wipe out user info and license info.
                _userPrincipal = new ClaimsPrincipal(_genericPrincipal);
                _persistData.Delete(PersistUserInfoKey);
                _persistData.Delete(PersistLicenseInfoKey);
            }

            try
            {
                // The device id is created once and then reused. GetLicensesFromServer sends it
                // with each license request.
                if (_persistData.Exists(PersistDeviceIdKey))
                {
                    _deviceid = _persistData.Retrieve<string>(PersistDeviceIdKey);
                }
                else
                {
                    _deviceid = Guid.NewGuid().ToString();
                    _persistData.Store(PersistDeviceIdKey, _deviceid);
                }
            }
            catch (Exception ex)
            {
                // If reading fails, a new id replaces the stored one. An exception from this Store
                // call is not caught and ends construction.
                Trace.WriteLine(string.Format("{0} - There was a problem finding or creating a device id. Message - {1}", DateTime.Now, ex.Message));
                _deviceid = Guid.NewGuid().ToString();
                _persistData.Store(PersistDeviceIdKey, _deviceid);
            }

            // Watches the store's base folder until Dispose.
            _monitor = new FileSystemWatcher(_persistData.BasePath);
            _monitor.Changed += (o, e) =>
            {
                // Claims are reloaded only when the entry still exists, so a change event here
                // never signs the user out.
                if (e.Name == PersistUserInfoKey && !_usersigninevent)
                {
                    GetUserInfoFromDisk();
                }
            };
            _monitor.EnableRaisingEvents = true;
        }

        /// <summary>
        /// The visitor token saved with the last sign-in or refresh, or an empty string when there
        /// is none.
        /// </summary>
        private string PersistedHubSpotVisitorToken
            => _userPrincipal?.FindFirst(HubSpotVisitorTokenClaim)?.Value ?? string.Empty;

        /// <inheritdoc />
        public async Task<string> GetFreshHubSpotVisitorTokenAsync()
        {
            if (!IsUserSignedIn)
            {
                return string.Empty;
            }

            try
            {
                // Fallback order: a token that cannot be validated, a missing access token, an
                // empty userinfo result or any exception all return the persisted claim. Only a
                // non-empty fresh value is returned as is.
                var validation = await ValidateAndPersistAccessTokenAsync().ConfigureAwait(false);
                if (validation.Result == AccessTokenValidationResult.Invalid ||
                    validation.Result == AccessTokenValidationResult.Error)
                {
                    Trace.WriteLine(string.Format("{0} - Could not refresh access token for HubSpot visitor token ({1}); using the persisted token.", DateTime.Now, validation.Result));
                    return PersistedHubSpotVisitorToken;
                }

                var accessToken = _userPrincipal.GetAccessToken();
                if (string.IsNullOrEmpty(accessToken))
                {
                    return PersistedHubSpotVisitorToken;
                }

                // Userinfo claims go into a separate identity, so the fresh token is neither added
                // to _userPrincipal nor saved, and the persisted claim keeps its old value.
                var claimsIdentity = new ClaimsIdentity();
                await claimsIdentity.SetUserInfoClaimsAsync(accessToken, _openIdSettings).ConfigureAwait(false);
                var token = claimsIdentity.FindFirst(HubSpotVisitorTokenClaim)?.Value;
                return string.IsNullOrEmpty(token) ? PersistedHubSpotVisitorToken : token;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("{0} - Unable to fetch a fresh HubSpot visitor token: {1}", DateTime.Now, ex.Message));
                return PersistedHubSpotVisitorToken;
            }
        }

        public event System.ComponentModel.CancelEventHandler UserSigningOut;

        public CultureInfo Locale { get; }

        /// <summary>
        /// Read from storage on each call, not from _userPrincipal, so it turns false as soon as
        /// the entry is deleted, even while claims remain in memory.
        /// </summary>
        public bool IsUserSignedIn
        {
            get { return _persistData.Exists(PersistUserInfoKey); }
        }

        public string UserName
        {
            get { return _userPrincipal.Identity.Name; }
        }

        public string ContactId
        {
            get { return _userPrincipal.GetContactId(); }
        }

        public DateTime? SignInExpiration
        {
            get { return _userPrincipal.GetRefreshTokenExpiresAt(); }
        }

        /// <summary>
        /// _usersigninevent stays true for the whole call so the watcher ignores the save. Outcomes
        /// are published as events: an error when the account site is unreachable or login reports
        /// an error, UserSignedIn on success, and SignInWindowClosed when login returns null. Only
        /// exceptions outside the inner handler are rethrown.
        /// </summary>
        public async Task SignInAsync(IRequestSignInWindow signInWindow)
        {
            try
            {
                _usersigninevent = true;
                if (!InternetServices.IsAccountWebsiteAvailable)
                {
                    Trace.WriteLine(string.Format("{0} Licensing error event called due to no connection to account.", DateTime.Now));
                    Events.GetEvent<LicensingErrorEvent>().Publish(CannotReachAccountMessage);
                    return;
                }

                Trace.WriteLine(string.Format("{0} About to sign in.", DateTime.Now));
                var logInResult = await _desktopClient.LoginAsync(signInWindow);
                Trace.WriteLine(string.Format("{0} Sign in succeeded.", DateTime.Now));
                if (logInResult != null)
                {
                    try
                    {
                        // A login error becomes an exception so the catch below publishes it as
                        // LicensingErrorEvent, and no claims are saved in that case.
                        if (!string.IsNullOrEmpty(logInResult.Error))
                        {
                            throw new Exception(logInResult.Error);
                        }

                        Trace.WriteLine(string.Format("{0} Validated Sign in -- no errors.", DateTime.Now));
                        SignInSuccessSaveUserInfo(logInResult.User.Claims);
                        Trace.WriteLine(string.Format("{0} Validating Sign in -- sending usersignedin event.", DateTime.Now));
                        Events.GetEvent<UserSignedInEvent>().Publish();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(string.Format("{0} Validating Sign in -- exception thrown {1}.", DateTime.Now, ex.Message));
                        Events.GetEvent<LicensingErrorEvent>().Publish(ex.Message);
                    }
                }
                else
                {
                    Trace.WriteLine(string.Format("{0} Send closing window event.", DateTime.Now));
                    Events.GetEvent<SignInWindowClosedEvent>().Publish();
                }
            }
            catch (Exception ex2)
            {
                Trace.WriteLine(string.Format("{0} Exception!!!!!! {1}", DateTime.Now, ex2));
                throw;
            }
            finally
            {
                // Reset on success, early return or rethrow, so later file changes are reloaded
                // again.
                _usersigninevent = false;
            }
        }

        public async Task SignOutAsync()
        {
            // Any UserSigningOut handler can cancel, and then nothing is logged out or deleted.
            var cancelArgs = new System.ComponentModel.CancelEventArgs();
            UserSigningOut?.Invoke(this, cancelArgs);
            if (cancelArgs.Cancel)
                return;
            // Remote logout runs before local state is cleared, so if it throws the user stays
            // signed in locally.
            await _desktopClient.LogoutAsync(_userPrincipal.Claims);

            _userPrincipal = new ClaimsPrincipal(_genericPrincipal);
            _persistData.Delete(PersistUserInfoKey);
            // The license cache is deleted together with the user entry, so GetLicensesFromDisk
            // cannot return the previous account's licenses.
            _persistData.Delete(PersistLicenseInfoKey);

            Events.GetEvent<UserSignedOutEvent>().Publish();
        }

        /// <summary>
        /// Gets all valid <see cref="License"/>s for any given <paramref name="productIds"/>.
        /// </summary>
        /// <returns><see cref="IEnumerable{License}"/></returns>
        public async Task<IEnumerable<License>> GetLicenseInfoAsync(params string[] productIds)
        {
            if (!IsUserSignedIn)
            {
                return Enumerable.Empty<License>();
            }

            // With null or empty productIds, every license that passes Verify is kept; otherwise
            // the product id must match as well. Evaluation is deferred, so Verify runs again each
            // time the result is enumerated.
            IEnumerable<License> FilterLicenses(IEnumerable<License> licenses)
            {
                return productIds?.Any() == true
                    ? licenses.Where(x => productIds.Contains(x.ProductID) && x.Verify().IsValid)
                    : licenses.Where(x => x.Verify().IsValid);
            }

            // Passes non-empty input through unchanged. On empty input it returns empty, first
            // publishing CannotReachLicenseApiMessage if the license API is unreachable.
            IEnumerable<License> GetLicensesFromInternet(IEnumerable<License> licenses)
            {
                if (licenses.Any())
                {
                    return licenses;
                }

                Trace.WriteLine(string.Format("{0} No licenses on disk.", DateTime.Now));
                if (!InternetServices.IsLicenseApiAvailable)
                {
                    Trace.WriteLine(string.Format("{0} Unable to download licenses because of no connectivity to licenseapi.examplesoft.example.", DateTime.Now));
                    Events.GetEvent<LicensingErrorEvent>().Publish(CannotReachLicenseApiMessage);
                }
                Trace.WriteLine(string.Format("{0} returning no licenses.", DateTime.Now));
                return Enumerable.Empty<License>();
            }

            // Returns filtered server licenses, or empty when the account site is unreachable or
            // the result is null. An UnauthorizedAccessException (expired sign-in) is always
            // published, a PrideNexException only for HTTP 401, and other exceptions go to the
            // outer catch.
            async Task<IEnumerable<License>> GetLicensesFromServerAsync()
            {
                try
                {
                    if (InternetServices.IsAccountWebsiteAvailable)
                    {
                        Trace.WriteLine(string.Format("{0} GetLicenses GetLicensesFromServer.", DateTime.Now));
                        var licenseResult = await GetLicensesFromServer().ConfigureAwait(false);
                        if (licenseResult != null)
                        {
                            Trace.WriteLine(string.Format("{0} Got licenses.", DateTime.Now));
                            var licensesfromserver = licenseResult.Licenses;
                            // A result not flagged as cached overwrites the disk copy even when it
                            // is empty, while a cached result overwrites it only when it has
                            // licenses. For example, a fresh empty list clears the disk, and a
                            // cached empty list keeps it.
                            if (!licenseResult.LicensesCameFromCache || licensesfromserver.Any())
                            {
                                WriteLicensesToDisk(licensesfromserver);
                            }

                            // Saved before filtering, so the disk copy also holds other products
                            // and licenses that fail Verify.
                            return FilterLicenses(licensesfromserver);
                        }
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    Trace.WriteLine(string.Format("{0} GetLicenses error unauthorized access exception: {1}", DateTime.Now, ex));
                    Events.GetEvent<LicensingErrorEvent>().Publish(ex.Message);
                }
                catch (PrideNexException ex)
                {
                    Trace.WriteLine($"{DateTime.Now} GetLicenses pridenex error: httpstatuscode = {ex.HttpStatusCode}, full: {ex}, json error = {ex.RawJson}");
                    if (ex.HttpStatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        Events.GetEvent<LicensingErrorEvent>().Publish(ex.Message);
                    }
                }
                return Enumerable.Empty<License>();
            }

            try
            {
                // With minimized web calls, valid licenses on disk win and the server is asked
                // only when none match. Otherwise the server is asked first and disk is the
                // fallback.
                if (_minimizeWebCalls)
                {
                    var licensesondisk = FilterLicenses(GetLicensesFromDisk());
                    if (licensesondisk.Any())
                    {
                        // No reason to reach out to the web
                        return licensesondisk;
                    }

                    var licensesfromserver = await GetLicensesFromServerAsync();
                    return GetLicensesFromInternet(licensesfromserver);
                }

                var licenses = await GetLicensesFromServerAsync();
                // For example, if the server yields no valid licenses or fails quietly, the
                // filtered disk licenses are used. If those are empty too, the connectivity error
                // may be published and an empty list returned.
                return licenses.Any()
                    ? licenses
                    : GetLicensesFromInternet(FilterLicenses(GetLicensesFromDisk()));
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{DateTime.Now} GetLicenses other error: {ex}");
                Events.GetEvent<LicensingErrorEvent>().Publish(ex.Message);
            }
            return Enumerable.Empty<License>();
        }

        /// <summary>
        /// Unlike GetFreshHubSpotVisitorTokenAsync, validation errors surface as exceptions here. A
        /// token that cannot be refreshed yields null, the same as being signed out.
        /// </summary>
        public async Task<string> GetAccessTokenAsync()
        {
            if (!IsUserSignedIn)
            {
                return null;
            }

            var validation = await ValidateAndPersistAccessTokenAsync().ConfigureAwait(false);
            switch (validation.Result)
            {
                case AccessTokenValidationResult.Refreshed:
                case AccessTokenValidationResult.Valid:
                    return _userPrincipal.GetAccessToken();

                case AccessTokenValidationResult.Invalid:
                    Trace.WriteLine($"{DateTime.Now} - The access token could not be refreshed; the user needs to sign in again.");
                    return null;

                case AccessTokenValidationResult.Error:
                    throw new InvalidOperationException(validation.ErrorMessage);

                default:
                    throw new InvalidOperationException($"'{validation.Result}' is an unhandled AccessTokenValidationResult!");
            }
        }

        #region Claims
        /// <summary>
        /// An empty claim type and a missing claim both give an empty string, never null.
        /// </summary>
        public string GetClaimValue(string claimType)
        {
            if (string.IsNullOrEmpty(claimType))
            {
                return string.Empty;
            }

            return _userPrincipal?.FindFirst(claimType)?.Value ?? string.Empty;
        }
        #endregion

        /// <summary>
        /// Signs nothing out, so the stored user and license entries stay for the next instance.
        /// </summary>
        public void Dispose()
        {
            _monitor.Dispose();
            _persistData.Dispose();
        }

        #region Private Methods
        /// <summary>
        /// Leaves _userPrincipal unchanged when no entry exists. Read or decryption failures
        /// propagate, and the constructor catches them.
        /// </summary>
        private void GetUserInfoFromDisk()
        {
            if (_persistData.Exists(PersistUserInfoKey))
            {
                var savedClaims = _persistData.Retrieve<IEnumerable<Tuple<string, string>>>(PersistUserInfoKey);
                var newClaims = savedClaims.ToClaims();
                CreatePrincipal(newClaims);
            }
        }

        private void SignInSuccessSaveUserInfo(IEnumerable<Claim> claims)
        {
            // Notify that we're in the middle of a user initiated sign in event to prevent
            // logging out when we see a file change event.
            var saveusersigninevent = _usersigninevent;
            _usersigninevent = true;
            // The in-memory principal is replaced before the save, so callers see the new claims
            // even if Store throws.
            CreatePrincipal(claims);

            // The flag is restored to its earlier value, not cleared, so inside SignInAsync it
            // stays true until that method's finally runs.
            _persistData.Store(PersistUserInfoKey, claims.ToTuples());
            _usersigninevent = saveusersigninevent;
        }

        private void CreatePrincipal(IEnumerable<Claim> claims)
        {
            // The "email" claim becomes Identity.Name, which UserName reads, and "role" is the
            // role claim type.
            var claimsIdentity = new ClaimsIdentity(claims, "AuthorizationCode", "email", "role");
            _userPrincipal = new ClaimsPrincipal(claimsIdentity);
        }

        private void WriteLicensesToDisk(IEnumerable<License> licensesfromserver)
        {
            Trace.WriteLine($"{DateTime.Now} Writing licenses to disk.");
            _persistData.Store(PersistLicenseInfoKey, licensesfromserver.ToArray());
            Trace.WriteLine($"{DateTime.Now} Wrote licenses to disk.");
        }

        private IEnumerable<License> GetLicensesFromDisk()
        {
            if (!_persistData.Exists(PersistLicenseInfoKey))
            {
                return Enumerable.Empty<License>();
            }

            // Returned unfiltered; callers apply FilterLicenses.
            IEnumerable<License> licensesondisk = _persistData.Retrieve<License[]>(PersistLicenseInfoKey);

            return licensesondisk;
        }

        private async Task<GetLicensesModel> GetLicensesFromServer()
        {
            var licenseapi = await GetLicenseApi().ConfigureAwait(false);
            if (licenseapi == null)
                return null;
            // Checked only after GetLicenseApi's token validation, which may already have
            // refreshed and saved claims.
            if (string.IsNullOrEmpty(_deviceid))
                throw new InvalidOperationException("_deviceid cannot be null when requesting licenses.");
            var clientId = GetProductTypeAndVersion();
            var licensesfromserver = await licenseapi.GetLicensesAsync(clientId, _deviceid).ConfigureAwait(false);
            Trace.WriteLine($"{DateTime.Now} - {licensesfromserver.Licenses.Count()} licenses were downloaded from the server");
            Trace.WriteLine($"Licenses came from cache = {licensesfromserver.LicensesCameFromCache}.");
            return licensesfromserver;

            // Identifies the caller to the license API as the entry assembly's name and version,
            // in the form "Name vVersion".
            string GetProductTypeAndVersion()
            {
                AssemblyName asmName = Assembly.GetEntryAssembly().GetName();
                return string.Format("{0} v{1}", asmName.Name, asmName.Version);
            }
        }

        /// <summary>
        /// GetFreshHubSpotVisitorTokenAsync, GetAccessTokenAsync and GetLicenseApi all validate the
        /// token here, so refreshed claims reach memory and disk together. A Refreshed result
        /// without claims is returned, but nothing is saved.
        /// </summary>
        private async Task<AccessTokenValidationInfo> ValidateAndPersistAccessTokenAsync()
        {
            var validationInfo = await _desktopClient.ValidateAccessTokenAsync(_userPrincipal.Claims).ConfigureAwait(false);
            if (validationInfo.Result == AccessTokenValidationResult.Refreshed && validationInfo.RefreshedClaims != null)
            {
                SignInSuccessSaveUserInfo(validationInfo.RefreshedClaims);
            }

            return validationInfo;
        }

        private async Task<ILicenseApiClient> GetLicenseApi()
        {
            const string invalidMessage = "Your sign in has expired.  Please sign in again.";
            var invalidToken = new UnauthorizedAccessException(invalidMessage);

            var validationInfo = await ValidateAndPersistAccessTokenAsync().ConfigureAwait(false);
            switch (validationInfo.Result)
            {
                case AccessTokenValidationResult.Refreshed:
                case AccessTokenValidationResult.Valid:
                    return new LicenseApiClient(_openIdSettings, _userPrincipal.GetAccessToken());

                case AccessTokenValidationResult.Invalid:
                    throw invalidToken;

                case AccessTokenValidationResult.Error:
                    // The prefix test is case-sensitive. Matching messages get the clock hint
                    // prepended, other messages are thrown unchanged as a plain Exception, and
                    // both reach the outer catch of GetLicenseInfoAsync.
                    if (validationInfo.ErrorMessage.StartsWith("Error validating token response"))
                    {
                        const string offsetMessage = "An error occurred communicating with the Examplesoft Account server. Your system clock may be off. More info:\n\n";
                        throw new Exception(offsetMessage + validationInfo.ErrorMessage);
                    }
                    throw new Exception(validationInfo.ErrorMessage);

                default:
                    throw new InvalidOperationException($"'{validationInfo.Result}' is an unhandled AccessTokenValidationResult!");
            }
        }
        #endregion
    }
}
