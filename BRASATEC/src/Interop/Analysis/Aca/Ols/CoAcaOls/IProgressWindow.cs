/*
 * Declares a COM progress-window interface as an embedded interop type; every call goes to the
 * native object, and string arguments cross as BSTRs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.Analysis.Aca.Ols.CoAcaOls
{
	/// <summary>
	/// InterfaceIsIUnknown binds calls by vtable slot, so the members must stay in exactly this
	/// order; reordering or inserting one would invoke the wrong native method.
	/// </summary>
	[ComImport]
	[Guid("CBC00C0F-5205-11D1-A694-444553540000")]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IProgressWindow
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetParentWindow([In] int hWnd);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ShowProgress([In] [MarshalAs(UnmanagedType.BStr)] string bstrTitle);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddMessage([In] [MarshalAs(UnmanagedType.BStr)] string bstrText, [In] double dProgress);

		[MethodImpl(MethodImplOptions.InternalCall)]
		bool UserQuery([In] [MarshalAs(UnmanagedType.BStr)] string bstrText);

		[MethodImpl(MethodImplOptions.InternalCall)]
		bool PumpCheckIsCanceled();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void PumpUntilClose();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void HideProgress();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetFinalReport([In] [MarshalAs(UnmanagedType.BStr)] string bstrReport);
	}
}
