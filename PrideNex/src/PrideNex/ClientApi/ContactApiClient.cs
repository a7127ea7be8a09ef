/*
 * Client for the contact API. It takes its base URI from the OpenID settings, uses the "v1"
 * endpoint and defaults to a one-minute timeout. Each lookup builds a single query parameter and
 * calls the base GET helper.
 */
using PrideNex.Configuration;
using PrideNex.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace PrideNex.ClientApi
{
    public class ContactApiClient : ApiClientBase, IContactApiClient
    {
        /// <summary>
        /// Static, so every ContactApiClient shares it. The first instance to send a request
        /// creates it with that instance's timeout and base address; later instances reuse those
        /// settings and only swap the bearer token.
        /// </summary>
        private static HttpClient _httpClient;

        public ContactApiClient(OpenIdSettings openIdSettings, string accessToken)
            : this(openIdSettings, accessToken, TimeSpan.FromMinutes(1))
        { }

        public ContactApiClient(OpenIdSettings openIdSettings, string accessToken, TimeSpan timeout)
            : base(openIdSettings.ContactApiBaseUri, timeout, accessToken, "v1")
        { }

        protected override HttpClient GetHttpClientInstance()
        {
            if (_httpClient == null)
            {
                _httpClient = CreateHttpClient();
            }

            return _httpClient;
        }

        /// <summary>
        /// e.g. contactId "c1" requests "Licenses?contactId=c1" under the v1 base address.
        /// </summary>
        public Task<IEnumerable<GetLicensesResultModel>> GetLicensesAsync(string contactId)
        {
            var queryParams = new Dictionary<string, string>
            {
                { "contactId", contactId }
            };

            return GetWebRequestAsync<IEnumerable<GetLicensesResultModel>>("Licenses", queryParams);
        }

        public Task<GetContactIdByEmailResultModel> GetContactIdByEmailAsync(string email)
        {
            var queryParams = new Dictionary<string, string>
            {
                { "email", email }
            };

            return GetWebRequestAsync<GetContactIdByEmailResultModel>("GetContactByEmail", queryParams);
        }

        public Task<GetEmailByContactIdResultModel> GetEmailByContactIdAsync(string contactId)
        {
            var queryParams = new Dictionary<string, string>
            {
                { "contactId", contactId }
            };

            return GetWebRequestAsync<GetEmailByContactIdResultModel>("GetEmailByContactId", queryParams);
        }
    }
}
