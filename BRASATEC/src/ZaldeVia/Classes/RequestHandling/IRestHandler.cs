/*
 * HTTP contract with four calls. The JSON post is constrained to ApiRequest and ApiResponse
 * subclasses. The HTML post returns raw text. There is also a status probe and a lower-level post
 * that takes ready-made HttpContent.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.RequestHandling
{
    public interface IRestHandler
    {
        Task<HttpStatusCode> GetUrlStatusCode(string url);

        Task<TResponse> PostJsonApiCall<TRequest, TResponse>(string url, TRequest postBody)
            where TRequest : ApiRequest
            where TResponse : ApiResponse;

        Task<string> PostHtmlApiCall<TRequest>(string url, TRequest postBody, bool ensureHtmlContentType)
            where TRequest : ApiRequest;

        /// <summary>
        /// postBodyForErrorsOnly is a string kept apart from httpContent. The content-type check
        /// and the success check are both bool switches.
        /// </summary>
        Task<TResponse> PostApiCall<TResponse>(string url, HttpContent httpContent, string postBodyForErrorsOnly,
            bool ensureJsonContentType, bool bCheckIsSuccess);
    }
}
