/*
 * COM interop enum matched to its type library by the Guid; values run 0, 1, 2.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.Design.Cva.CoCvaDesign
{
  [Guid("CBC00500-5205-11D1-A694-444553540000")]
  [CompilerGenerated]
  [TypeIdentifier]
  public enum ENUM_CVA_TASK_TYPE
  {
    CTT_INVALID,
    CTT_PAIRWISE,
    CTT_SINGLE_CONCEPT
  }
}
