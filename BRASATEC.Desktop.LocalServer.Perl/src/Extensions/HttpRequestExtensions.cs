/*
 * Builds a string from the request's scheme, path and query string for trace messages; no host
 * part is included.
 */
using System.Diagnostics.CodeAnalysis;

using Microsoft.AspNetCore.Http;

namespace BRASATEC.Desktop.LocalServer.Perl.Extensions {
  [ExcludeFromCodeCoverage]
  public static class HttpRequestExtensions {
    public static string FullUriString(this HttpRequest httpRequest) { return $"{httpRequest.Scheme}://{httpRequest.Path}{httpRequest.QueryString}"; }
  }
}
