using System.Configuration;

namespace PrideNex.Configuration
{
    /// <summary>
    /// Addresses and client data of the account (sign-in) server and its web APIs, read from the
    /// application settings under keys prefixed with the config file type, e.g.
    /// "PublicDesktopApp:AuthorityUri". A missing key keeps the default given here.
    /// </summary>
    public class OpenIdSettings
    {
        public OpenIdSettings(ConfigFileType configFileType)
        {
            string Read(string name, string defaultValue)
            {
                var value = ConfigurationManager.AppSettings[$"{configFileType}:{name}"];
                return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
            }

            AuthorityUri = Read(nameof(AuthorityUri), "https://account.vendor.example");
            LicenseApiBaseUri = Read(nameof(LicenseApiBaseUri), "https://licenseapi.vendor.example");
            ContactApiBaseUri = Read(nameof(ContactApiBaseUri), null);
            ClientId = Read(nameof(ClientId), "desktopclient");
            Scope = Read(nameof(Scope), "openid profile email offline_access");
            RedirectUri = Read(nameof(RedirectUri), "oob://desktopclient/prinorix/sign-in");
            ClientCredentialsClientId = Read(nameof(ClientCredentialsClientId), null);
            ClientCredentialsClientSecret = Read(nameof(ClientCredentialsClientSecret), null);
        }

        public string AuthorityUri { get; set; }

        public string LicenseApiBaseUri { get; set; }

        public string ContactApiBaseUri { get; set; }

        public string ClientId { get; set; }

        public string Scope { get; set; }

        public string RedirectUri { get; set; }

        public string ClientCredentialsClientId { get; set; }

        public string ClientCredentialsClientSecret { get; set; }
    }
}
