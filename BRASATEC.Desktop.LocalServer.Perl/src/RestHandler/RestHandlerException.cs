/*
 * Exception that can carry the request and response text of a failed call, appended to its
 * ToString output.
 */
using System;

using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.LocalServer.Perl.RestHandler {
  [ExcludeFromCodeCoverage]
  public class RestHandlerException : Exception {
    public RestHandlerException(string message, Exception inner = null) : base(message, inner) { }


    public string RequestContent { get; set; }

    public string ResponseContent { get; set; }


    /// <summary>
    /// Each part is added only when non-empty. Example: with only ResponseContent 'x', the result
    /// is the base text followed by a blank line, 'Response content:' and x.
    /// </summary>
    public override string ToString() {
      var sublevelReturn = base.ToString();

      if (!string.IsNullOrEmpty(RequestContent)) {
        sublevelReturn = sublevelReturn + "\n\nRequest content:\n" + RequestContent;
      }

      if (!string.IsNullOrEmpty(ResponseContent)) {
        sublevelReturn = sublevelReturn + "\n\nResponse content:\n" + ResponseContent;
      }

      return sublevelReturn;
    }
  }
}
