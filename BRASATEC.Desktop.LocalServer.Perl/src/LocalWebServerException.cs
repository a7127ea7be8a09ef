/*
 * Exception type with no extra state that offers the three usual constructors: none, a message, or
 * a message with an inner cause.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.LocalServer.Perl {
  [ExcludeFromCodeCoverage]
  public class LocalWebServerException : Exception {
    #region Public Constructors

    public LocalWebServerException() { }

    public LocalWebServerException(string message) : base(message) { }

    public LocalWebServerException(string message, Exception inner) : base(message, inner) { }

    #endregion
  }
}
