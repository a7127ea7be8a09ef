/*
 * Imports a COM interface by GUID with the same three-member shape as ICVAHBUtilities but its own
 * identity. Declaration order sets the vtable slots, so members must not be reordered.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CoCVAUtilCalcLib
{
	[ComImport]
	[Guid("CBC00525-5205-11D1-A694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeIdentifier]
	public interface ICVAUtilities
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Reset();
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetNumRespondents();
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetNextRespondent([In, Out] ref int plRespNum, [In, Out] ref double pdRSq, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] ref double[] psadUtils);
	}
}
