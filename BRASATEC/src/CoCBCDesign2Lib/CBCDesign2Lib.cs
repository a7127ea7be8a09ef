/*
 * Provides a progress-window COM interface and this library's copy of the none-option enum. The
 * interface derives only from IUnknown, so every call goes through its vtable. The member order
 * below is the slot order the COM object expects, and adding or reordering methods would call the
 * wrong slot.
 */
namespace CoCBCDesign2Lib {
	using System.Runtime.CompilerServices;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// Differs from CoCBCBuildLib.ENUM_NONE_OPTION despite identical members, because the type
	/// identifiers differ.
	/// </summary>
	[TypeIdentifier("CBC00600-5205-11D1-A694-444553540000", "CoCBCDesign2Lib.ENUM_NONE_OPTION")]
	public enum ENUM_NONE_OPTION {
		
		NO_NOT_PRESENT = 0,
		
		NO_PRESENT = 1,
		
		NO_DUAL_RESPONSE_PRESENT = 2,
	}
	
	[Guid("cbc00c0f-5205-11d1-a694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport()]
	[TypeIdentifier()]
	public interface IProgressWindow {
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void SetParentWindow([In] int hWnd);

		/// <summary>
		/// The interop layer marshals each string argument on this interface as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ShowProgress([In] [MarshalAs(UnmanagedType.BStr)] string bstrTitle);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void AddMessage([In] [MarshalAs(UnmanagedType.BStr)] string bstrText, [In] double dProgress);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		bool UserQuery([In] [MarshalAs(UnmanagedType.BStr)] string bstrText);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		bool PumpCheckIsCanceled();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void PumpUntilClose();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void HideProgress();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void SetFinalReport([In] [MarshalAs(UnmanagedType.BStr)] string bstrReport);
	}
}
