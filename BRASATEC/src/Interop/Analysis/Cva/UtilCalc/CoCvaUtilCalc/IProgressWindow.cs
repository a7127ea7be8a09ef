/*
 * Declares a COM progress-window interface, matched by its GUID through type equivalence, whose
 * methods take a parent window handle, BSTR text and a double progress value. It is based on
 * IUnknown, so each method's position in the declaration fixes its vtable slot. Reordering,
 * inserting or removing a method would make calls land on the wrong native function.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.Analysis.Cva.UtilCalc.CoCvaUtilCalc
{
  [ComImport, Guid("CBC00C0F-5205-11D1-A694-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
  public interface IProgressWindow
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetParentWindow([In] int hWnd);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ShowProgress([In, MarshalAs(UnmanagedType.BStr)] string bstrTitle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void AddMessage([In, MarshalAs(UnmanagedType.BStr)] string bstrText, [In] double dProgress);

    /// <summary>
    /// The bool results here use the default marshaling for a 4-byte Win32 BOOL, so any nonzero
    /// native value reads as true.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    bool UserQuery([In, MarshalAs(UnmanagedType.BStr)] string bstrText);

    [MethodImpl(MethodImplOptions.InternalCall)]
    bool PumpCheckIsCanceled();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void PumpUntilClose();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void HideProgress();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFinalReport([In, MarshalAs(UnmanagedType.BStr)] string bstrReport);
  }
}
