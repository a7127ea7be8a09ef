/*
 * Declares a COM interface matched to its native counterpart by GUID, with an IUnknown-only
 * vtable; each of its two methods takes an int array by reference and returns a bool.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WellaDex
{
    #region IUnlockModule Interface
    [Guid("CBC00A0F-5205-11D1-A694-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    public interface IUnlockModule
    {
            
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool UnlockA([In, Out]ref int[] psalKey);

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool UnlockB([In, Out]ref int[] psalKey);
    }
    #endregion
}
