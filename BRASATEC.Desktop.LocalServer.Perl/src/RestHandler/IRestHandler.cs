/*
 * Contract for HTTP calls: reading a URL's status code, posting an ApiRequest for a typed
 * ApiResponse, or posting one for a string result. The two generic calls constrain their type
 * parameters to these models.
 */
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.LocalServer.Perl.Models;


namespace BRASATEC.Desktop.LocalServer.Perl.RestHandler {
  public interface IRestHandler {
    Task<HttpStatusCode> GetUrlStatusCode(string url);

    Task<TResponse> PostJsonApiCall<TRequest, TResponse>(string url, TRequest postBody, bool checkIsSuccess = true,
      CancellationToken cancellationToken = default) where TRequest : ApiRequest where TResponse : ApiResponse;

    Task<string> PostHtmlApiCall<TRequest>(string url, TRequest postBody, bool ensureHtmlContentType)
      where TRequest : ApiRequest;
  }
}
