/*
 * Exception that carries a URL. The two-argument form takes its message from the inner exception,
 * so inner must not be null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.LocalServer.Perl {
  [ExcludeFromCodeCoverage]
  public class HttpNotFoundException : Exception {
    #region Public Properties

    public string Url { get; }

    #endregion

    #region Public Constructors

    public HttpNotFoundException(string url) { Url = url; }

    public HttpNotFoundException(string url, Exception inner) : base(inner.Message, inner) { Url = url; }

    #endregion
  }
}
