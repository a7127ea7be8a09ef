/*
 * Declares a COM interface, matched by its GUID through type equivalence, that exposes a reset, a
 * count, and a per-call fetch of one respondent's number, a double and a double array. Its methods
 * map to vtable slots in the order they are declared.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.Analysis.Cva.UtilCalc.CoCvaUtilCalc
{
  [ComImport, Guid("CBC00525-5205-11D1-A694-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
  public interface ICVAUtilities
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Reset();

    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetNumRespondents();

    /// <summary>
    /// All three arguments are filled in by the callee. The double array travels as a SAFEARRAY of
    /// VT_R8, so the callee can return an array of any length.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    bool GetNextRespondent([In, Out] ref int plRespNum, [In, Out] ref double pdRSq, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] ref double[] psadUtils);
  }
}
