/*
 * Pairs a disposable server handle with a port number so both can be passed around together.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.LocalServer.Perl {
  [ExcludeFromCodeCoverage]
  public class LocalServerInfo {
    #region Public Properties

    public IDisposable Server { get; set; }

    public int PortNumber { get; set; }

    #endregion
  }
}
