using System.Diagnostics.CodeAnalysis;

using System.Net;

namespace BRASATEC.Desktop.LocalServer.Perl.Extensions {
  [ExcludeFromCodeCoverage]
  public static class HttpStatusCodeExtensions {
    /// <summary>
    ///   From <a href="https://msdn.microsoft.com/en-us/library/system.net.httpresponsemessage.issuccessstatuscode(v=vs.118).aspx">
    ///     HttpResponseMessage.IsSuccessStatusCode Property</a><br />
    ///   <blockquote cite="https://msdn.microsoft.com/en-us/library/system.net.httpresponsemessage.issuccessstatuscode(v=vs.118).aspx">
    ///     Gets a value that indicates if the HTTP response was successful.
    ///   </blockquote>
    /// </summary>
    /// <param name="httpStatusCode"></param>
    /// <returns>
    ///   true if <see cref="HttpResponseMessage.StatusCode" /> was in the range 200-299; otherwise false.
    /// </returns>
    public static bool IsSuccessStatusCode(this HttpStatusCode httpStatusCode) {
      // Same 200-299 range that HttpResponseMessage uses for success.
      return (int)httpStatusCode >= 200 && (int)httpStatusCode <= 299;
    }
  }
}
