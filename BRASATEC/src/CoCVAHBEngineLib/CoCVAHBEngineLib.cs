/*
 * Declares two COM interfaces that are imported by GUID and called through IUnknown vtables, not
 * IDispatch. TypeIdentifier lets them match equivalent embedded types in other assemblies.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CoCVAHBEngineLib
{
	[ComImport]
	[Guid("CBC00533-5205-11D1-A694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeIdentifier]
	public interface ICVAHBUtilities
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Reset();
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetNumRespondents();
		/// <summary>
		/// The SafeArray of VT_R8 comes back as double[]. All three arguments are ref, so the call
		/// can replace any of them. The result comes back as a bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetNextRespondent([In, Out] ref int plRespNum, [In, Out] ref double pdRSq, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] ref double[] psadUtils);
	}

	/// <summary>
	/// Type information for the interface 'IUtilityGraph2'
	/// </summary>
	[ComImport]
	[Guid("CBC00C03-5205-11D1-A694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeIdentifier]
	public interface IUtilityGraph2 : BRASATEC.Analysis.LegacyHb.IUtilityGraph
	{
	  [MethodImpl(MethodImplOptions.InternalCall)]
	  void SetParentWindow([In] int hWnd);
	}

}
