/*
 * Middleware that wraps the rest of the pipeline. Any exception from later handlers is logged to
 * Trace with the request URI string, every header and whatever body can still be read, and is then
 * rethrown.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using BRASATEC.Desktop.LocalServer.Perl.Extensions;


namespace BRASATEC.Desktop.LocalServer.Perl.Middleware {
  [ExcludeFromCodeCoverage]
  public class ErrorHandlerMiddleware {
    private readonly RequestDelegate _next;


    public ErrorHandlerMiddleware(RequestDelegate next) { _next = next; }


    public async Task Invoke(HttpContext httpContext) {
      try {
        await _next(httpContext).ConfigureAwait(false);
      } catch (Exception ex) {
        var body = "";
        try {
          // leaveOpen is true so disposing the reader keeps the request body stream open. Any
          // failure while reading is swallowed and leaves body empty, so the log is still written.
          using (var reader = new StreamReader(httpContext.Request.Body, Encoding.UTF8, false, 4096, true)) {
            body = await reader.ReadToEndAsync().ConfigureAwait(false);
          }
        } catch { }


        Trace.WriteLine(
          $"Kestrel server failure. Request URL: {httpContext.Request.FullUriString()} with headers\n{string.Join("\n", httpContext.Request.Headers.Select(h => h.Key + " - " + string.Join(", ", h.Value)))}\nwith body {body}\n\n{ex}");
        // A bare throw rethrows the original exception with its stack trace intact.
        throw;
      }
    }
  }
}
