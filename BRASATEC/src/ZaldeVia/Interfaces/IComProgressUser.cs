/*
 * Obsolete contract whose Start receives an IProgressWindow to report through.
 */
using System;
using Interop.Design.Cva.CoCvaDesign;

namespace BRASATEC.ZaldeVia.Interfaces
{
  [Obsolete]
  public interface IComProgressUser
  {
    void Start(IProgressWindow progress);
  }
}
